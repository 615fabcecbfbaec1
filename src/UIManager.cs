/*
 * Drives the game's menu and in-game UI from values saved in PlayerPrefs: the volume mode, the
 * high score, the gem count and the chosen player look. Awake and Start load that saved state into
 * the buttons, the audio sources and the active mesh and particle children. Update then refreshes
 * the audio, the score texts, the high-score record, the death check and the ad pause on every
 * frame. Button handlers open and close the shop and help panels with timed coroutines, change the
 * Volume key, and buy or equip skins through ShopItem, which writes the same ShopMesh key that
 * Start reads after the next scene load. Score and death state come from static members of
 * PlayerMovement, and Time.timeScale is set to 0 on a loss or an ad pause and back to 1 by Restart
 * or resume.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Static handle to this component; it is assigned only when Start runs, not in Awake.
    /// </summary>
    public static UIManager Instance;

    public ParticleSystem _playerPart;
    public Text _scoreTxt;
    public Animator _stand;
    public PlayerMovement _playerMovScript;
    public GameObject _losePanel;
    public Text _highScoreTxt;
    public Text _currentScoreTxt;
    /// <summary>
    /// Set only when the current score beats the stored record; it starts at 0 in each new
    /// instance, and HighScore uses it to decide whether the new-score image shows.
    /// </summary>
    int _highScore;
    public Button _startUp;
    public Text _gemPointTxt;
    public Button _playerSkin;
    public Button _volumeOn;
    public Button _volumeOff;
    public Button _fb;
    public Button _help;
    public Image _gameName;

    public Animator _shopPanel;
    public Animator _gameNameBottomAnim;
    public Animator _helpPanel;
    /// <summary>
    /// Selection markers; ShopItem hides all of them before marking the chosen item, so at most one
    /// of them is shown.
    /// </summary>
    public Text[] _itemSelectedText;
    /// <summary>
    /// Material whose color is the player's plain skin; Start compares the skin swatches against it
    /// to mark the equipped one.
    /// </summary>
    public Material _playerMaterial;
    public AudioSource[] _sounds;

    public Image[] _skin;
    public GameObject _player;
    /// <summary>
    /// Indexes 0 to 2 are the three special looks, and _particles index 0 goes with the plain look.
    /// ShopMesh value n (1 to 3) activates _meshes[n-1] together with _particles[n], so _meshes
    /// needs at least 3 entries and _particles at least 4.
    /// </summary>
    public GameObject[] _meshes;
    public GameObject[] _particles;

    public Image[] _speacialSkin;
    public GameObject _resumePanel;
    public Image _newScore;
    public ParticleSystem _particlesystem;
    /// <summary>
    /// Counter checked by AdsTimer; once it is above 60 it triggers the pause and is reset to 0.
    /// </summary>
    public int _timer = 0;

    /// <summary>
    /// Maps the stored Volume key to the button pair and the audio. -1 means sound at 0.25 and 1
    /// means muted and stopped. Any other value, including the 0 that GetInt returns for a missing
    /// key, shows the on button and stores -1.
    /// </summary>
    private void Awake()
    {
        if (PlayerPrefs.GetInt("Volume") == -1)
        {
            _volumeOn.gameObject.SetActive(true);
            _volumeOff.gameObject.SetActive(false);
            foreach (AudioSource a in _sounds)
            {
                a.volume = .25f;
            }
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            _volumeOn.gameObject.SetActive(false);
            _volumeOff.gameObject.SetActive(true);
            foreach (AudioSource a in _sounds)
            {
                a.volume = 0;
                a.Stop();
            }
        }
        else
        {
            _volumeOn.gameObject.SetActive(true);
            _volumeOff.gameObject.SetActive(false);
            // No volumes are set on this path; Audio in the next Update applies 0.25 because the
            // key now reads -1.
            PlayerPrefs.SetInt("Volume", -1);
        }
    }


    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        _highScoreTxt.text = "HIGHSCORE:" + PlayerPrefs.GetInt("HighScore");
        _scoreTxt.gameObject.SetActive(false);
        _gameName.gameObject.SetActive(true);
        if (_volumeOn.gameObject.activeInHierarchy)
        {
            _volumeOn.gameObject.SetActive(true);
        }
        else
        {
            _volumeOff.gameObject.SetActive(true);
        }

        // Marks the swatch whose color equals the current material color by enabling the swatch's
        // first child.
        for (int i = 0; i < _skin.Length; i++)
        {
            if (_skin[i].color == _playerMaterial.color)
            {
                _skin[i].transform.GetChild(0).gameObject.SetActive(true);
            }
        }

        _gemPointTxt.text = string.Empty + PlayerPrefs.GetInt("GemScore");

        // Restores the special look saved by ShopItem. Value 1 keeps the base renderer visible and
        // adds mesh 0, while 2 and 3 hide the renderer and show mesh 1 or 2. A value of 0, or a
        // missing key, leaves the scene's own setup as it is.
        if (PlayerPrefs.GetInt("ShopMesh") == 1)
        {
            _player.GetComponent<MeshRenderer>().enabled = true;
            foreach (GameObject a in _meshes)
            {
                a.gameObject.SetActive(false);
            }
            foreach (GameObject a in _particles)
            {
                a.gameObject.SetActive(false);
            }
            _meshes[0].gameObject.SetActive(true);
            _particles[1].gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("ShopMesh") == 2)
        {
            _player.GetComponent<MeshRenderer>().enabled = false;
            foreach (GameObject a in _meshes)
            {
                a.gameObject.SetActive(false);
            }
            foreach (GameObject a in _particles)
            {
                a.gameObject.SetActive(false);
            }
            _meshes[1].gameObject.SetActive(true);
            _particles[2].gameObject.SetActive(true);
        }
        if (PlayerPrefs.GetInt("ShopMesh") == 3)
        {
            _player.GetComponent<MeshRenderer>().enabled = false;
            foreach (GameObject a in _meshes)
            {
                a.gameObject.SetActive(false);
            }
            foreach (GameObject a in _particles)
            {
                a.gameObject.SetActive(false);
            }
            _meshes[2].gameObject.SetActive(true);
            _particles[3].gameObject.SetActive(true);
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Every frame re-applies audio from the Volume key and refreshes the score texts, the
        // record, the death check and the ad pause.
        Audio();
        Score();
        Lose();
        CurrentScore();
        HighScore();
        AdsTimer();

        // Turns on the marker (the first child) of the special-skin image that matches each active
        // special mesh. Every pass of the loop runs the same three checks, so the number of passes
        // does not change the result.
        for (int i = 0; i < _meshes.Length; i++)
        {
            
            
            if(_meshes[0].gameObject.activeInHierarchy) 
            {
                _speacialSkin[0].transform.GetChild(0).gameObject.SetActive(true);
            }
            if (_meshes[1].gameObject.activeInHierarchy)
            {
                _speacialSkin[1].transform.GetChild(0).gameObject.SetActive(true);
            }
            if (_meshes[2].gameObject.activeInHierarchy)
            {
                _speacialSkin[2].transform.GetChild(0).gameObject.SetActive(true);
            }
        }

    }

    /// <summary>
    /// Because this runs every frame, a Volume change made by VolumeOn or VolumeOff takes effect on
    /// the next frame. While muted, Stop is repeated each frame, and any other key value leaves the
    /// volumes unchanged.
    /// </summary>
    public void Audio()
    {
        if (PlayerPrefs.GetInt("Volume") == -1)
        {
            foreach (AudioSource a in _sounds)
            {
                a.volume = .25f;
            }
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            foreach (AudioSource a in _sounds)
            {
                a.volume = 0;
                a.Stop();
            }
        }
    }
    public void Score()
    {
        _scoreTxt.text = string.Empty + PlayerMovement._score;
    }

    /// <summary>
    /// Starts a run: it enables movement, sets StandOn on the stand animator, shows the live score
    /// and hides the menu controls.
    /// </summary>
    public void StandAnim()
    {
        _playerMovScript.enabled = true;
        _stand.SetFloat("StandOn", 1);
        _scoreTxt.gameObject.SetActive(true);
        _startUp.gameObject.SetActive(false);
        _playerSkin.gameObject.SetActive(false);
        _fb.gameObject.SetActive(false);
        // In the menu only one of the two volume buttons is active, and only that one needs
        // hiding.
        if (_volumeOn.gameObject.activeInHierarchy)
        {
            _volumeOn.gameObject.SetActive(false);
        }
        else
        {
            _volumeOff.gameObject.SetActive(false);
        }
        _help.gameObject.SetActive(false);
        _gemPointTxt.gameObject.SetActive(false);
        _gameName.gameObject.SetActive(false);

    }

    /// <summary>
    /// Update calls this on every frame while the death flag stays set, so the lose panel is
    /// re-shown and a new lose coroutine is started on each of those frames.
    /// </summary>
    void Lose()
    {
        if (PlayerMovement._isPlayerDead == true)
        {
            _playerPart.Pause();
            _losePanel.SetActive(true);
            _scoreTxt.gameObject.SetActive(false);
            StartCoroutine(lose());
        }
    }
    IEnumerator lose()
    {
        // WaitForSeconds counts scaled time, so the game freezes 1.5 game-seconds after death is
        // first detected.
        yield return new WaitForSeconds(1.5f);
        Time.timeScale = 0;
    }
    void CurrentScore()
    {
        _currentScoreTxt.text = "SCORE:" + PlayerMovement._score;
    }
    /// <summary>
    /// Example: with 10 stored and a current score of 11, the key becomes 11, the text reads
    /// HIGHSCORE:11, and _highScore (now 11) shows the new-score image. A score that only ties the
    /// record changes nothing.
    /// </summary>
    void HighScore()
    {
        if (PlayerMovement._score > PlayerPrefs.GetInt("HighScore"))
        {
            _highScore = PlayerMovement._score;
            PlayerPrefs.SetInt("HighScore", _highScore);
            _highScoreTxt.text = "HIGHSCORE:" + PlayerPrefs.GetInt("HighScore");
        }
        if (_highScore > 0)
        {
            _newScore.gameObject.SetActive(true);
        }
        else
        {
            _newScore.gameObject.SetActive(false);
        }
    }

    public void Restart()
    {
        // Time.timeScale is global and survives a scene load, so it must be restored before scene
        // 0 reloads or the new scene would start frozen.
        Time.timeScale = 1;
        _losePanel.SetActive(false);
        SceneManager.LoadScene(0);

    }

    public void Shop()
    {
        StartCoroutine(shop());
    }
    /// <summary>
    /// The panel is activated at once, and the menu controls are hidden 0.3 seconds later.
    /// </summary>
    IEnumerator shop()
    {
        _shopPanel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        _gameName.gameObject.SetActive(false);
        _gemPointTxt.gameObject.SetActive(false);
        _playerSkin.gameObject.SetActive(false);
        _fb.gameObject.SetActive(false);
        // Only the volume button that is currently visible gets hidden; shopBack later picks the
        // correct one again from the Volume key.
        if (_volumeOn.gameObject.activeInHierarchy)
        {
            _volumeOn.gameObject.SetActive(false);
        }
        else
        {
            _volumeOff.gameObject.SetActive(false);
        }
        _help.gameObject.SetActive(false);
    }
    /// <summary>
    /// Sets the panel animator's On parameter and makes the game-name child image fully opaque
    /// white, then restores the menu on a delay.
    /// </summary>
    public void ShopBack()
    {
        _shopPanel.SetFloat("On", 1);
        _gameName.transform.GetChild(0).transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        StartCoroutine(shopBack());
    }
    IEnumerator shopBack()
    {
        yield return new WaitForSeconds(.5f);
        _gameName.gameObject.SetActive(true);
        _gemPointTxt.gameObject.SetActive(true);
        _playerSkin.gameObject.SetActive(true);
        _fb.gameObject.SetActive(true);
        _help.gameObject.SetActive(true);

        // Awake has already turned any other value into -1, so in practice exactly one of the two
        // volume buttons is shown again.
        if (PlayerPrefs.GetInt("Volume") == -1)
        {
            _volumeOn.gameObject.SetActive(true);
            _volumeOff.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            _volumeOn.gameObject.SetActive(false);
            _volumeOff.gameObject.SetActive(true);
        }


        // The panel stays active for another half second after BackTrans is set, and only then is
        // it deactivated.
        _gameNameBottomAnim.SetFloat("BackTrans", -1);
        yield return new WaitForSeconds(0.5f);
        _shopPanel.gameObject.SetActive(false);
    }
    public void VolumeOn()
    {
        // Stores 1, which Audio and Awake treat as muted, and shows the off button in place of the
        // on button.
        PlayerPrefs.SetInt("Volume", 1);
        _volumeOn.gameObject.SetActive(false);
        _volumeOff.gameObject.SetActive(true);

    }
    public void VolumeOff()
    {
        // Stores -1, which Audio treats as sound at 0.25.
        PlayerPrefs.SetInt("Volume", -1);
        _volumeOn.gameObject.SetActive(true);
        _volumeOff.gameObject.SetActive(false);
    }
    public void Help()
    {
        StartCoroutine(help());
    }
    /// <summary>
    /// Mirrors shop() for the help panel: the panel appears at once and the menu controls are
    /// hidden after 0.3 seconds.
    /// </summary>
    IEnumerator help()
    {
        _helpPanel.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        _gameName.gameObject.SetActive(false);
        _gemPointTxt.gameObject.SetActive(false);
        _playerSkin.gameObject.SetActive(false);
        _fb.gameObject.SetActive(false);
        if (_volumeOn.gameObject.activeInHierarchy)
        {
            _volumeOn.gameObject.SetActive(false);
        }
        else
        {
            _volumeOff.gameObject.SetActive(false);
        }
        _help.gameObject.SetActive(false);
    }
    /// <summary>
    /// Mirrors ShopBack: the help animator's On parameter is set, and the menu returns after 0.5
    /// seconds.
    /// </summary>
    public void HelpBack()
    {
        _helpPanel.SetFloat("On", 1);
        _gameName.transform.GetChild(0).transform.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        StartCoroutine(helpBack());
    }
    IEnumerator helpBack()
    {
        yield return new WaitForSeconds(.5f);
        _gameName.gameObject.SetActive(true);
        _gemPointTxt.gameObject.SetActive(true);
        _playerSkin.gameObject.SetActive(true);
        _fb.gameObject.SetActive(true);
        _help.gameObject.SetActive(true);

        if (PlayerPrefs.GetInt("Volume") == -1)
        {
            _volumeOn.gameObject.SetActive(true);
            _volumeOff.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            _volumeOn.gameObject.SetActive(false);
            _volumeOff.gameObject.SetActive(true);
        }
        _gameNameBottomAnim.SetFloat("BackTrans", -1);
        yield return new WaitForSeconds(0.5f);
        _helpPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles every shop and skin button; the tag on the pressed button picks one of four
    /// branches. _itemPrice must be no higher than the saved gems for any branch to run, including
    /// the two equip branches, which deduct nothing.
    /// </summary>
    public void ShopItem(int _itemPrice)
    {
        // The pressed button is read from the event system's current selection, so this must be
        // called from a UI button click.
        var button = EventSystem.current.currentSelectedGameObject.GetComponent<Button>();

        // Example: with 100 gems and a price of 30, either purchase branch stores 70 and shows it.
        if (PlayerPrefs.GetInt("GemScore") >= _itemPrice)
        {
            if (button.gameObject.CompareTag("ShopItem"))
            {
                PlayerPrefs.SetInt("GemScore", PlayerPrefs.GetInt("GemScore") - _itemPrice);
                _gemPointTxt.text = string.Empty + PlayerPrefs.GetInt("GemScore");

                // Layout expected on a purchase button: child 0 is an Image holding the item
                // color, with a selection marker as its own child 0, and child 1 is a Text that is
                // hidden once the item is bought.
                var _skinImg = button.transform.GetChild(0).gameObject.GetComponent<Image>();
                if (_skinImg.gameObject.activeInHierarchy == false)
                {
                    _skinImg.gameObject.SetActive(true);
                }
                var _skinTxt = button.transform.GetChild(1).transform.GetComponent<Text>();
                if (_skinTxt.gameObject.activeInHierarchy == true)
                {
                    _skinTxt.gameObject.SetActive(false);
                }

                foreach (var _itemSelected in _itemSelectedText)
                {
                    _itemSelected.gameObject.SetActive(false);
                }
                button.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);

                // The bought color becomes the player's material color, and the plain mesh is
                // shown with the default particles, saved as ShopMesh 0.
                _playerMaterial.color = _skinImg.color;

                _player.GetComponent<MeshRenderer>().enabled = true;
                foreach (GameObject a in _meshes)
                {
                    a.gameObject.SetActive(false);
                }
                foreach (GameObject a in _particles)
                {
                    a.gameObject.SetActive(false);
                }
                _particles[0].gameObject.SetActive(true);
                PlayerPrefs.SetInt("ShopMesh", 0);

                // Ownership is saved as 1 under the button's GameObject name.
                PlayerPrefs.SetInt(button.gameObject.name, 1);

            }
            else if (button.gameObject.CompareTag("ShopSpeacialItem"))
            {
                PlayerPrefs.SetInt("GemScore", PlayerPrefs.GetInt("GemScore") - _itemPrice);
                _gemPointTxt.text = string.Empty + PlayerPrefs.GetInt("GemScore");

                var _skinImg = button.transform.GetChild(0).gameObject.GetComponent<Image>();
                if (_skinImg.gameObject.activeInHierarchy == false)
                {
                    _skinImg.gameObject.SetActive(true);
                }
                var _skinTxt = button.transform.GetChild(1).transform.GetComponent<Text>();
                if (_skinTxt.gameObject.activeInHierarchy == true)
                {
                    _skinTxt.gameObject.SetActive(false);
                }

                foreach (var _itemSelected in _itemSelectedText)
                {
                    _itemSelected.gameObject.SetActive(false);
                }

                button.transform.GetChild(0).transform.GetChild(0).gameObject.SetActive(true);


                // Shopp switches the visible look by button name, and the matching ShopMesh value
                // is saved below so that Start restores it after a reload.
                Shopp(button);
                PlayerPrefs.SetInt(button.gameObject.name, 1);

                if (button.gameObject.name == "Shop HeadPhone")
                {
                    PlayerPrefs.SetInt("ShopMesh", 1);
                }
                if (button.gameObject.name == "Shop Car")
                {
                    PlayerPrefs.SetInt("ShopMesh", 2);
                }
                if (button.gameObject.name == "Shop Plane")
                {
                    PlayerPrefs.SetInt("ShopMesh", 3);
                }
            }
            else if (button.gameObject.CompareTag("Skin"))
            {
                // Skin tag: equips a color without charging gems; the button's own child 0 is its
                // marker and its Image color becomes the material color.
                foreach (var _itemSelected in _itemSelectedText)
                {
                    _itemSelected.gameObject.SetActive(false);
                }
                button.transform.GetChild(0).gameObject.SetActive(true);

                _playerMaterial.color = button.GetComponent<Image>().color;

                _player.GetComponent<MeshRenderer>().enabled = true;
                foreach (GameObject a in _meshes)
                {
                    a.gameObject.SetActive(false);
                }
                foreach (GameObject a in _particles)
                {
                    a.gameObject.SetActive(false);
                }
                _particles[0].gameObject.SetActive(true);
                PlayerPrefs.SetInt("ShopMesh", 0);
            }
            else if (button.gameObject.CompareTag("SkinSpeacial"))
            {
                // SkinSpeacial tag: equips an owned special look chosen by the button name, with
                // the same mesh, particle and ShopMesh mapping that Start uses.
                foreach (var _itemSelected in _itemSelectedText)
                {
                    _itemSelected.gameObject.SetActive(false);
                }
                button.transform.GetChild(0).gameObject.SetActive(true);

                if (button.gameObject.name == "HeadPhone Skin")
                {
                    _player.GetComponent<MeshRenderer>().enabled = true;
                    foreach (GameObject a in _meshes)
                    {
                        a.gameObject.SetActive(false);
                    }
                    foreach (GameObject a in _particles)
                    {
                        a.gameObject.SetActive(false);
                    }
                    _meshes[0].gameObject.SetActive(true);
                    _particles[1].gameObject.SetActive(true);

                    PlayerPrefs.SetInt("ShopMesh", 1);
                }
                if (button.gameObject.name == "Car Skin")
                {
                    _player.GetComponent<MeshRenderer>().enabled = false;
                    foreach (GameObject a in _meshes)
                    {
                        a.gameObject.SetActive(false);
                    }
                    foreach (GameObject a in _particles)
                    {
                        a.gameObject.SetActive(false);
                    }
                    _meshes[1].gameObject.SetActive(true);
                    _particles[2].gameObject.SetActive(true);

                    PlayerPrefs.SetInt("ShopMesh", 2);
                }
                if (button.gameObject.name == "Plane Skin")
                {
                    _player.GetComponent<MeshRenderer>().enabled = false;
                    foreach (GameObject a in _meshes)
                    {
                        a.gameObject.SetActive(false);
                    }
                    foreach (GameObject a in _particles)
                    {
                        a.gameObject.SetActive(false);
                    }
                    _meshes[2].gameObject.SetActive(true);
                    _particles[3].gameObject.SetActive(true);
                    PlayerPrefs.SetInt("ShopMesh", 3);
                }
            }
        }
    }

    /// <summary>
    /// Opens a fixed external web page through Application.OpenURL.
    /// </summary>
    public void FB()
    {
        Application.OpenURL("https://www.facebook.com/soltaria/");
    }

    /// <summary>
    /// Applies the special look for a purchase button by its name; a name that matches none of the
    /// three leaves the look unchanged.
    /// </summary>
    public void Shopp(Button button)
    {
        if (button.gameObject.name == "Shop HeadPhone")
        {
            _player.GetComponent<MeshRenderer>().enabled = true;
            foreach (GameObject a in _meshes)
            {
                a.gameObject.SetActive(false);
            }
            foreach (GameObject a in _particles)
            {
                a.gameObject.SetActive(false);
            }
            _meshes[0].gameObject.SetActive(true);
            _particles[1].gameObject.SetActive(true);
        }
        if (button.gameObject.name == "Shop Car")
        {
            _player.GetComponent<MeshRenderer>().enabled = false;
            foreach (GameObject a in _meshes)
            {
                a.gameObject.SetActive(false);
            }
            foreach (GameObject a in _particles)
            {
                a.gameObject.SetActive(false);
            }
            _meshes[1].gameObject.SetActive(true);
            _particles[2].gameObject.SetActive(true);
        }
        if (button.gameObject.name == "Shop Plane")
        {
            _player.GetComponent<MeshRenderer>().enabled = false;
            foreach (GameObject a in _meshes)
            {
                a.gameObject.SetActive(false);
            }
            foreach (GameObject a in _particles)
            {
                a.gameObject.SetActive(false);
            }
            _meshes[2].gameObject.SetActive(true);
            _particles[3].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// When _timer exceeds 60 (61 or more), shows the second player child's first child, stops
    /// player movement, opens the resume panel, calls AdManager.Inter, resets the counter and
    /// freezes time.
    /// </summary>
    public void AdsTimer()
    {
        if (_timer > 60)
        {
            _player.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(true);
            PlayerMovement.instance.enabled = false;
            _resumePanel.gameObject.SetActive(true);
            AdManager.Inter();
            _timer = 0;

            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Undoes the AdsTimer pause; time must run again before resu, because its WaitForSeconds
    /// counts scaled time and would not advance at timeScale 0.
    /// </summary>
    public void resume()
    {
        Time.timeScale = 1;
        _resumePanel.gameObject.SetActive(false);
        PlayerMovement.instance.enabled = true;
        StartCoroutine(resu());

    }
    /// <summary>
    /// Hides the object that AdsTimer showed on the player 0.3 seconds after play resumes.
    /// </summary>
    IEnumerator resu()
    {
        yield return new WaitForSeconds(0.3f);
        _player.transform.GetChild(2).transform.GetChild(0).gameObject.SetActive(false);
    }
}
