/*
 * Drives the player through a run. Each tap release or Space release rotates it 90 degrees, adds a
 * point and a second to UIManager's timer, and plays a turn sound whose pitch rises for quick
 * turns. After its first Ground contact it moves forward at a slowly rising speed capped at 15.
 * Gems add to a total kept in PlayerPrefs. Falling below y 0.4 ends the run: it shows an
 * interstitial, freezes the camera, stops the trail and disables this script.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    public static PlayerMovement instance = null;
    public GameObject _playerPre;
    public bool _isPlayerFacingLeft;
    public float _speed;
    public bool _isGrounded;
    bool _startUp;
    public CamFollow _camScipt;
    /// <summary>
    /// Static, so it is shared across instances and is not cleared by scene loads; Start sets it
    /// back to 0.
    /// </summary>
    public static int _score;
    public static bool _isPlayerDead;
    public Text _gemPointTxt;
    public static int _gemPoint;
    public AudioSource _lineSound;
    public AudioSource _gemSound;
    public AudioSource _looseSound;
    float _lineSoundPitch = 1;
    float _risingPitch = 1;
    public GameObject[] _particles;
    public ParticleSystem[] _part;
    bool _hasRunEnded;
    bool _isTrailPlaying;
    bool _hasRaisedPitch;
    int _randomSoundno;
    float _time;

    void Awake()
    {
        _isPlayerDead = false;
        // The component starts disabled, so Start and Update run only after something enables it.
        this.enabled = false;
    }

    // Use this for initialization
    void Start ()
    {
        instance = this;
        // GetInt returns 0 when no GemScore key exists, so a first run shows 0.
        _gemPointTxt.text = string.Empty + PlayerPrefs.GetInt("GemScore");
        _score = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {
        Turn();
        Speed();
        Line();
        DisablingCam();

        // _time counts down by 0.03 per frame rather than per second, and each turn resets it to
        // 1. LineSound reads it to judge how quickly one turn follows another.
        _time -= 0.03f;
        Debug.DrawRay(transform.position, transform.forward * 5, Color.green);
        // While airborne after at least one turn, StandAnim is called every frame.
        if (!_isGrounded && _score >=1)
        {
            UIManager.Instance.StandAnim();
        }
    }

    void Turn()
    {
        if (Input.touchCount > 0)
        {
            // Only the first touch counts, and only on release, so one tap gives one turn.
            if (Input.GetTouch(0).phase == TouchPhase.Ended && !_isPlayerDead)
            {
                _score++;
                UIManager.Instance._timer += 1;
                LineSound();
                // Turns alternate, so the heading swings between two directions 90 degrees apart.
                if (_isPlayerFacingLeft)
                {
                    _isPlayerFacingLeft = false;
                    transform.Rotate(0, 90, 0);
                }
                else
                {
                    _isPlayerFacingLeft = true;
                    transform.Rotate(0, -90, 0);
                }
            }
        }

        // Releasing Space turns exactly like a tap release.
        if (Input.GetKeyUp(KeyCode.Space) && !_isPlayerDead)
        {
            _score++;
            UIManager.Instance._timer += 1;
            LineSound();
            if (_isPlayerFacingLeft)
            {
                _isPlayerFacingLeft = false;
                transform.Rotate(0, 90, 0);
            }
            else
            {
                _isPlayerFacingLeft = true;
                transform.Rotate(0, -90, 0);
            }
        }
    }

    void Speed()
    {
        // _startUp is set by the first Ground collision, so the player stays still until it lands,
        // and after that it moves only while above y 0.499999.
        if (_startUp)
            {
            if (transform.position.y > 0.499999f)
            {
                // At or under 15, speed grows 0.05 per second, so it can pass 15 by a fraction for
                // one frame before the else sets it back to 15.
                if (_speed<=15)
                {
                    _speed += 0.05f * Time.deltaTime;
                }
                else
                {
                    _speed = 15;
                }
                
                transform.Translate(Vector3.forward * _speed * Time.deltaTime);
            }
        }       
    }

    void Line()
    {
        // _isTrailPlaying makes sure the trail particles start once on landing and stop once after
        // death below y 5.
        if (_isGrounded && !_isPlayerDead && !_isTrailPlaying)
        {
            for (int i = 0; i < _part.Length; i++)
            {
                _part[i].Play();
            }
            _isTrailPlaying = true;
        }
        else if (transform.position.y < 4.99999f && _isPlayerDead && _isTrailPlaying)
        {
            for (int i = 0; i < _part.Length; i++)
            {
                _part[i].Stop();
            }
            _isTrailPlaying = false;
        }
    }

    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.CompareTag("Ground"))
        {
            _isGrounded = true;
            _startUp = true;
            // Each ground piece the player touches is destroyed 5 seconds later.
            Destroy(col.gameObject, 5);
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Gem"))
        {
            GemScore();
            _gemSound.Play();
            // The gem is hidden at once and its first child's particles play. The object is
            // destroyed a second later, giving the effect time to run.
            col.gameObject.GetComponent<MeshRenderer>().enabled = false;
            col.transform.GetChild(0).transform.GetComponent<ParticleSystem>().Play();
            Destroy(col.gameObject, 1);
        }
    }

    void OnCollisionExit(Collision col)
    {
        // Ending any collision clears _isGrounded, not only a Ground collision.
        _isGrounded = false;
    }

    void DisablingCam()
    {
        // Dropping below y 0.4 ends the run. _hasRunEnded stops this from repeating.
        if (transform.position.y < 0.4 && !_hasRunEnded)
        {
            AdManager.Inter();
            _camScipt.enabled = false;
            _isPlayerDead = true;
            // Line is called here because disabling this component stops Update. With y under 0.4
            // and _isPlayerDead set, it stops the trail at once.
            Line();
            StartCoroutine(transparentPlayer());
            _looseSound.Play();
            this.enabled = false;
            _hasRunEnded = true;
        }
    }
    IEnumerator transparentPlayer()
    {
        // Disabling this component does not stop its coroutines, so the mesh still hides one
        // second after the run ends.
        yield return new WaitForSeconds(1);
        transform.GetComponent<MeshRenderer>().enabled = false;
    }

    void GemScore()
    {
        // The stored total is read first so the count carries across sessions. For example, a
        // stored 7 becomes 8, which is saved and shown.
        _gemPoint = PlayerPrefs.GetInt("GemScore");
        _gemPoint += 1;
        PlayerPrefs.SetInt("GemScore", _gemPoint);
        _gemPointTxt.text = string.Empty + PlayerPrefs.GetInt("GemScore");
    }

    void LineSound()
    {
        _hasRaisedPitch = false;
        // A turn after the countdown runs out plays at base pitch and resets _risingPitch. A turn
        // while _time is at least 0.1 raises the pitch. A turn in between plays no sound.
        if (_time<= 0)
        {
            _lineSound.pitch = _lineSoundPitch;
            _lineSound.Play();
            _risingPitch = 1;
        }
        else if (_time >= 0.1f && !_hasRaisedPitch)
        {
            // Each quick turn raises pitch by 0.05 (1.05, then 1.10, and so on), and pitch holds
            // at 3 once it reaches it.
            if (_risingPitch >= 3)
            {
                _risingPitch = 3;
            }
            else
            {
            _risingPitch += 0.05f;
            }
            _lineSound.pitch = _risingPitch;
            _lineSound.Play();
            _hasRaisedPitch = true;
        }
        // This restarts the countdown. About 30 frames later _time reaches 0.1, so a turn up to
        // then still raises pitch. From about 34 frames on it is below 0 and plays base pitch.
        _time = 1;
    }
}
