/*
 * Drives the game scene through Program's load, click, press, tap and wait calls and single
 * Engine.Frame steps. It then checks which UI objects are active, the saved PlayerPrefs, the
 * player's transform and what the scene writes to the console. High score, gems, time scale, score
 * and player colour are global or static and would otherwise carry from one test to the next, so
 * the constructor resets them before every test. Land and Die bring a run to its two main states,
 * landed and dead. Parallel runs are turned off for the assembly because every test shares that
 * state.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's game scene as its typed commands do.</summary>
public class GameTests
{
    /// <summary>
    /// Holds all console text, so tests can look for lines such as "ad: banner" or "sound
    /// LineSound".
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // xUnit builds a new instance for each fact, so each test captures only its own output.
        Console.SetOut(output);
        // Saved keys are wiped so a test sees only the keys it sets itself before Program.Load.
        PlayerPrefs.DeleteAll();
        // Death and the resume panel set timeScale to 0, and a frozen clock must not reach the
        // next test.
        Time.timeScale = 1;
        // The score is static and survives scene loads.
        PlayerMovement._score = 0;
        // The shop recolours this shared material, so it is put back to white.
        GameScene.playerMaterial.color = new Color(1, 1, 1, 1);
    }

    static Transform Player => GameScene.player.transform;
    static PlayerMovement Movement => GameScene.player.GetComponent<PlayerMovement>();
    /// <summary>
    /// First throws when no object has the name, and it searches inactive objects too, unlike
    /// Shown.
    /// </summary>
    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    /// <summary>
    /// An object counts as shown only when it and all of its parents are active.
    /// </summary>
    static bool Shown(string name) => Engine.objects.Any(o => o.name == name && o.activeInHierarchy);
    static string Text(string name) => Find(name).GetComponent<Text>().text;

    /// <summary>Starts a run and plays until the player lands; kept up, it runs on past the track's end.</summary>
    static void Land(bool keptUp = false)
    {
        Program.Click("Start");
        // The loop is capped at 600 frames, so a player that never lands ends the wait instead of
        // hanging.
        for (int frame = 0; frame < 600 && !Movement._isGrounded; frame++)
        {
            Engine.Frame();
        }
        // With gravity off the landed player keeps its height and can run past the last tile
        // without falling, so speed, sound and pause tests cannot end in a death.
        GameScene.player.GetComponent<Rigidbody>().useGravity = !keptUp;
    }

    /// <summary>Turns three times at once, then runs straight on until the player falls off the track.</summary>
    static void Die()
    {
        // Each Space press scores one, so after Land then Die the score is 3, which the lose-panel
        // and restart tests expect.
        for (int i = 0; i < 3; i++)
        {
            Program.Press(KeyCode.Space);
        }
        // The 3600-frame bound stops the loop even if the player never dies.
        for (int frame = 0; frame < 3600 && !PlayerMovement._isPlayerDead; frame++)
        {
            Engine.Frame();
        }
    }

    [Fact]
    public void MenuShowsWhatWasSaved()
    {
        // These keys are written before the load so the menu reads them as it builds: ShopMesh 2
        // goes with the Car objects, and Shop Red 1 marks red as bought.
        PlayerPrefs.SetInt("HighScore", 7);
        PlayerPrefs.SetInt("GemScore", 12);
        PlayerPrefs.SetInt("Volume", 1);
        PlayerPrefs.SetInt("ShopMesh", 2);
        PlayerPrefs.SetInt("Shop Red", 1);
        Program.Load(0);
        Assert.Equal("HIGHSCORE:7", Text("HighScore"));
        Assert.Equal("12", Text("Gems"));
        // A stored Volume of 1 means muted, as the volume test shows.
        Assert.True(Shown("VolumeOff") && !Shown("VolumeOn"));
        Assert.True(Shown("Car") && Shown("Car Trail") && !Shown("Trail"));
        // With a special skin the default body renderer stays off.
        Assert.False(GameScene.player.GetComponent<MeshRenderer>().enabled);
        Assert.Contains("ad: banner", output.ToString());
        Program.Click("Skin");
        // Blue has no saved key, so its skin stays hidden.
        Assert.True(Shown("Red Skin") && !Shown("Red Price") && !Shown("Blue Skin"));
    }

    [Fact]
    public void StartHidesTheMenuAndThePlayerDropsOntoTheTrackAndRuns()
    {
        Program.Load(0);
        Program.Click("Start");
        Assert.True(Shown("Score") && !Shown("Start") && !Shown("Skin") && !Shown("Gems") && !Shown("GameName"));
        // Right after Start the player is still at its start height and falls only as frames run.
        Assert.Equal(2.5f, Player.position.y);
        Land();
        Program.Wait(0.1f);
        // The height 0.5 rests on the track, and at about 5 units a second, 0.1 seconds adds
        // roughly 0.5 to z.
        Assert.Equal(0.5f, Player.position.y);
        Assert.InRange(Player.position.z, 0.4f, 0.6f);
    }

    [Fact]
    public void SpeedRisesATwentiethEachSecondAndIsHeldAt15()
    {
        Program.Load(0);
        Land(keptUp: true);
        Program.Wait(1);
        // Speed starts at 5 and adds 0.05 a second, giving 5.05 after one second, checked to two
        // places.
        Assert.Equal(5.05f, Movement._speed, 2);
        // Ten uncapped frames would take 14.999 past 15 (about 15.007), so the narrow range shows
        // the cap.
        Movement._speed = 14.999f;
        Program.Wait(10 / 60f);
        Assert.InRange(Movement._speed, 14.999f, 15.001f);
    }

    [Fact]
    public void SpaceOrATouchTurnsThePlayerAndScores()
    {
        Program.Load(0);
        Land();
        // The first turn faces -x; the tap turns back to +z, and each turn adds one point.
        Program.Press(KeyCode.Space);
        Assert.Equal(1, PlayerMovement._score);
        Assert.Equal(-1, Player.forward.x, 3);
        Program.Tap();
        Assert.Equal(2, PlayerMovement._score);
        Assert.Equal(1, Player.forward.z, 3);
        Assert.Contains("sound LineSound", output.ToString());
    }

    [Fact]
    public void LineSoundRisesOnQuickTurnsToAtMost3IsSilentInTheGapAndStartsAgainAfter()
    {
        Program.Load(0);
        Land(keptUp: true);
        var sound = Find("LineSound").GetComponent<AudioSource>();
        Program.Press(KeyCode.Space);
        // The first turn plays the sound at pitch 1.
        Assert.Equal(1, sound.pitch);
        Program.Press(KeyCode.Space);
        // A turn straight after the last one raises pitch by 0.05.
        Assert.Equal(1.05f, sound.pitch, 3);
        // The sound is stopped by hand so the next check can tell whether a turn starts it again.
        sound.Stop();
        // Half a second later a turn neither plays the sound nor changes pitch.
        Program.Wait(30 / 60f);
        Program.Press(KeyCode.Space);
        Assert.False(sound.isPlaying);
        Assert.Equal(1.05f, sound.pitch, 3);
        // Another 40 frames on, the sound plays again and pitch drops back to 1.
        Program.Wait(40 / 60f);
        Program.Press(KeyCode.Space);
        Assert.True(sound.isPlaying);
        Assert.Equal(1, sound.pitch);
        // Forty-five quick turns would raise pitch from 1 to 3.25, so the value 3 shows the cap.
        for (int i = 0; i < 45; i++)
        {
            Program.Press(KeyCode.Space);
        }
        Assert.Equal(3, sound.pitch, 3);
    }

    [Fact]
    public void TouchedTilesGoFiveSecondsLaterAndAnEmptyBlockRemovesItself()
    {
        Program.Load(0);
        // The first Block object is the one the player starts on; its first child is a tile.
        var first = Engine.objects.First(o => o.name.StartsWith("Block"));
        var tile = first.transform.GetChild(0).gameObject;
        Land(keptUp: true);
        Program.Wait(4.9f);
        // A destroyed Unity object converts to false, so these asserts check destruction.
        Assert.True(tile);
        Program.Wait(0.2f);
        // At 5.1 seconds both the tile and the block that held it are gone.
        Assert.False(tile);
        Assert.False(first);
    }

    [Fact]
    public void TrackSpawnsABlockAFrameWithin100UnitsAtTheAttachPointOfItsPhase()
    {
        Program.Load(0);
        var track = Find("Track").GetComponent<Track>();
        for (int frame = 0; frame < 200; frame++)
        {
            // Each frame records the newest block and whether the player is within 100 units of
            // it.
            var last = track._cloneBlock;
            bool near = Vector3.Distance(Player.position, last.transform.position) < 100;
            var ground = last.transform.GetChild(0);
            Engine.Frame();
            // A new block appears in that frame exactly when the player was near the last one.
            Assert.Equal(near, !ReferenceEquals(last, track._cloneBlock));
            if (near)
            {
                // The new block sits on the attach point of the last block's ground, at child
                // index _randomRange % 2.
                Assert.Equal(ground.GetChild(track._randomRange % 2).position, track._cloneBlock.transform.position);
                if (track._J != 0)
                {
                    // While _J is non-zero, _randomRange is below 4 exactly when _J is still under
                    // _maxStartingBlockValue.
                    Assert.Equal(track._J < track._maxStartingBlockValue, track._randomRange < 4);
                }
            }
        }
        // By 200 frames the chain reaches 100 units ahead of the player and spawning stops.
        Assert.True(Vector3.Distance(Player.position, track._cloneBlock.transform.position) >= 100);
    }

    [Fact]
    public void TrackRecoloursTheSharedMaterialEvery100Blocks()
    {
        Program.Load(0);
        var track = Find("Track").GetComponent<Track>();
        Assert.Contains(GameScene.blockMaterial.color, track._blockColors);
        var unset = new Color(0, 0, 0, 0);
        // A marker colour, so any recolour shows up.
        GameScene.blockMaterial.color = unset;
        Program.Wait(98 / 60f);
        // After 98 frames nothing has been recoloured yet.
        Assert.Equal(unset, GameScene.blockMaterial.color);
        Engine.Frame();
        // One more frame brings the recolour, which takes the _blockColors entry at _R.
        Assert.Equal(track._blockColors[track._R], GameScene.blockMaterial.color);
    }

    [Fact]
    public void GemsSpinAndOneRunIntoCountsPlaysAndGoes()
    {
        PlayerPrefs.SetInt("GemScore", 4);
        // ShopMesh 3 shows the Propeller skin.
        PlayerPrefs.SetInt("ShopMesh", 3);
        Program.Load(0);
        var propeller = Find("Propeller").transform;
        float turned = Heading(propeller);
        Engine.Frame();
        // Adding 360 and taking % 360 keeps the change in 0 to 360 when the heading wraps past
        // ±180; the propeller turns 100 degrees in one frame.
        Assert.Equal(100, (Heading(propeller) - turned + 360) % 360, 1);
        Land(keptUp: true);
        // Block 2 holds a gem as its second child and is placed out of the player's way.
        var block = Object.Instantiate(Find("Track").GetComponent<Track>()._blocks[2], new Vector3(50, -0.5f, -50), Quaternion.identity);
        var gem = block.transform.GetChild(1).gameObject;
        turned = Heading(gem.transform);
        Program.Wait(0.5f);
        // Thirty degrees in half a second is 60 degrees a second.
        Assert.Equal(30, (Heading(gem.transform) - turned + 360) % 360, 1);
        int gems = PlayerPrefs.GetInt("GemScore");
        // Moved 0.9 in front of the player so the next frame picks up the gem.
        gem.transform.position = Player.position + Player.forward * 0.9f;
        Engine.Frame();
        Assert.Equal(gems + 1, PlayerPrefs.GetInt("GemScore"));
        Assert.Equal(string.Empty + (gems + 1), Text("Gems"));
        Assert.Contains("sound GemSound", output.ToString());
        Assert.False(gem.GetComponent<MeshRenderer>().enabled);
        Assert.True(gem.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying);
        // Within a second the gem object is destroyed.
        Program.Wait(1);
        Assert.False(gem);
    }

    /// <summary>
    /// Angle of forward in the XZ plane, measured from +z toward +x in degrees; forward (-1,0,0)
    /// gives -90.
    /// </summary>
    static float Heading(Transform transform) => MathF.Atan2(transform.forward.x, transform.forward.z) * 180 / MathF.PI;

    [Fact]
    public void FallingEndsTheRunWithTheLosePanelAndStopsTime()
    {
        Program.Load(0);
        Land();
        Die();
        Assert.Contains("ad: interstitial", output.ToString());
        Assert.Contains("sound LoseSound", output.ToString());
        // On death the camera stops following at once.
        Assert.False(GameScene.camera.GetComponent<CamFollow>().enabled);
        Program.Wait(0.9f);
        // The body stays visible for about a second, then it is hidden and the lose panel is
        // shown.
        Assert.True(GameScene.player.GetComponent<MeshRenderer>().enabled);
        Program.Wait(0.2f);
        Assert.False(GameScene.player.GetComponent<MeshRenderer>().enabled);
        Assert.True(Shown("LosePanel") && Shown("NewScore"));
        Assert.Equal("SCORE:3", Text("CurrentScore"));
        // The prefs were wiped, so the run's 3 becomes the high score.
        Assert.Equal("HIGHSCORE:3", Text("HighScore"));
        Assert.Equal(3, PlayerPrefs.GetInt("HighScore"));
        Assert.Equal(1, Time.timeScale);
        Program.Wait(0.5f);
        // Time keeps running for a while after the panel shows, and has stopped by 1.5 seconds.
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void HighScoreIsSavedAndTheBadgeShowsWhenBeaten()
    {
        PlayerPrefs.SetInt("HighScore", 5);
        Program.Load(0);
        // Each tuple gives the score to set, the high score then expected and whether the badge
        // shows; equalling the saved 5 does not beat it.
        foreach (var (score, saved, badge) in new[] { (3, 5, false), (5, 5, false), (8, 8, true) })
        {
            PlayerMovement._score = score;
            Engine.Frame();
            Assert.Equal(saved, PlayerPrefs.GetInt("HighScore"));
            Assert.Equal("HIGHSCORE:" + saved, Text("HighScore"));
            Assert.Equal(badge, Find("NewScore").activeSelf);
        }
    }

    [Fact]
    public void RestartLoadsTheGameAfreshAndKeepsGemsAndHighScore()
    {
        PlayerPrefs.SetInt("GemScore", 9);
        Program.Load(0);
        Land();
        Die();
        // Two seconds is enough for time to stop and the Restart button to appear.
        Program.Wait(2);
        // Click returns true only when the button is on screen.
        Assert.True(Program.Click("Restart"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(Shown("Start") && !Shown("LosePanel"));
        Assert.Equal(2.5f, Player.position.y);
        Assert.Equal(string.Empty + PlayerPrefs.GetInt("GemScore"), Text("Gems"));
        // Gems can rise during the run but are never lost by restarting.
        Assert.True(PlayerPrefs.GetInt("GemScore") >= 9);
        Assert.Equal("HIGHSCORE:3", Text("HighScore"));
    }

    [Fact]
    public void CameraKeepsItsOffsetUntilThePlayerDies()
    {
        Program.Load(0);
        var offset = GameScene.camera.transform.position - Player.position;
        Land();
        Program.Wait(0.1f);
        // The camera keeps its load-time offset from the player within 0.001.
        Assert.True((GameScene.camera.transform.position - Player.position - offset).magnitude < 0.001f);
        Die();
        var stopped = GameScene.camera.transform.position;
        Program.Wait(0.5f);
        Assert.Equal(stopped, GameScene.camera.transform.position);
    }

    [Fact]
    public void ShopOpensSellsAColourSkinAndCloses()
    {
        // ShopMesh 2 is set so buying a colour can be seen clearing it to 0.
        PlayerPrefs.SetInt("GemScore", 50);
        PlayerPrefs.SetInt("ShopMesh", 2);
        Program.Load(0);
        Program.Click("Skin");
        // The panel needs 0.3 seconds to open.
        Program.Wait(0.3f);
        Assert.True(Shown("ShopPanel") && !Shown("GameName") && !Shown("Skin"));
        Program.Click("Shop Red");
        // Red costs 5 gems.
        Assert.Equal(45, PlayerPrefs.GetInt("GemScore"));
        Assert.Equal("45", Text("Gems"));
        Assert.Equal(1, PlayerPrefs.GetInt("Shop Red"));
        Assert.True(Shown("Red Skin") && Shown("Red Selected") && !Shown("White Selected") && !Shown("Red Price"));
        Assert.Equal(new Color(1, 0, 0, 1), GameScene.playerMaterial.color);
        Assert.Equal(0, PlayerPrefs.GetInt("ShopMesh"));
        Program.Click("Back");
        Program.Wait(1);
        Assert.True(!Shown("ShopPanel") && Shown("GameName") && Shown("Skin"));
    }

    [Fact]
    public void ShopSellsSpecialSkinsGivesOwnedOnesFreeAndRefusesWithTooFewGems()
    {
        // The car costs 20, and the 5 left are too few for the plane.
        PlayerPrefs.SetInt("GemScore", 25);
        Program.Load(0);
        var body = GameScene.player.GetComponent<MeshRenderer>();
        Program.Click("Skin");
        Program.Click("Shop Car");
        Assert.Equal(5, PlayerPrefs.GetInt("GemScore"));
        Assert.Equal(2, PlayerPrefs.GetInt("ShopMesh"));
        Assert.True(Shown("Car Skin") && Shown("Car") && Shown("Car Trail") && !body.enabled);
        Program.Click("Shop Plane");
        // The refused plane leaves gems unchanged and stays hidden.
        Assert.Equal(5, PlayerPrefs.GetInt("GemScore"));
        Assert.True(!Shown("Plane Skin") && !Shown("Plane") && Shown("Car"));
        // White is free to pick, and picking it shows the body again.
        Program.Click("White Skin");
        Assert.True(body.enabled && !Shown("Car") && Shown("Trail") && Shown("White Selected"));
        // An owned skin is chosen again at no cost.
        Program.Click("Car Skin");
        Assert.True(Shown("Car") && !body.enabled && Shown("Car Selected") && !Shown("White Selected"));
        Assert.Equal(5, PlayerPrefs.GetInt("GemScore"));
        Program.Click("White Skin");
        // White was picked before the reload, so the choice is saved across loads.
        Program.Load(0);
        Assert.True(!Shown("Car") && GameScene.player.GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void HelpOpensAndBackClosesIt()
    {
        Program.Load(0);
        Program.Click("Help");
        Program.Wait(0.3f);
        // Opening help hides the Help and VolumeOn buttons.
        Assert.True(Shown("HelpPanel") && !Shown("Help") && !Shown("VolumeOn"));
        Program.Click("Back");
        Program.Wait(1);
        Assert.True(!Shown("HelpPanel") && Shown("Help") && Shown("VolumeOn"));
    }

    [Fact]
    public void VolumeButtonsMuteAndUnmuteAndSaveTheChoice()
    {
        Program.Load(0);
        var sound = Find("GemSound").GetComponent<AudioSource>();
        // VolumeOn mutes, storing 1 and setting volume 0; VolumeOff stores -1 and restores 0.25.
        Program.Click("VolumeOn");
        Assert.Equal(1, PlayerPrefs.GetInt("Volume"));
        Assert.True(Shown("VolumeOff") && !Shown("VolumeOn"));
        Assert.Equal(0, sound.volume);
        Program.Click("VolumeOff");
        Assert.Equal(-1, PlayerPrefs.GetInt("Volume"));
        Assert.True(Shown("VolumeOn") && !Shown("VolumeOff"));
        Assert.Equal(0.25f, sound.volume);
    }

    [Fact]
    public void FBOpensThePageAddress()
    {
        Program.Load(0);
        Program.Click("FB");
        // Checks only that an address is opened, by the prefix of the console line.
        Assert.Contains("open https://", output.ToString());
    }

    [Fact]
    public void MoreThan60TurnsPauseWithAnAdUntilResume()
    {
        Program.Load(0);
        Land(keptUp: true);
        // The timer is set to 59, so the first turn brings it to 60 without a pause and the second
        // turn passes 60.
        UIManager.Instance._timer = 59;
        Program.Press(KeyCode.Space);
        Engine.Frame();
        Assert.False(Shown("ResumePanel"));
        Program.Press(KeyCode.Space);
        Engine.Frame();
        Assert.True(Shown("ResumePanel") && Shown("Paused"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Movement.enabled);
        Assert.Contains("ad: interstitial", output.ToString());
        var paused = Player.position;
        Program.Wait(1);
        // With timeScale at 0 the player does not move.
        Assert.Equal(paused, Player.position);
        Program.Click("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Movement.enabled && !Shown("ResumePanel"));
        // The Paused label hides 0.3 seconds after resuming.
        Program.Wait(0.3f);
        Assert.False(Shown("Paused"));
        Assert.NotEqual(paused, Player.position);
    }

    [Fact]
    public void TypedCommandsRunOrSaySoAndChangeNothing()
    {
        Program.Load(0);
        // Run returns a message for a refused command and null on success, and a refused command
        // leaves the screen as it was.
        Assert.Equal("no button Restart on screen", Program.Run("click Restart"));
        Assert.Equal("unknown command: jump", Program.Run("jump"));
        Assert.Equal("unknown command: press Left", Program.Run("press Left"));
        Assert.True(Shown("Start"));
        Assert.Null(Program.Run("click Start"));
        Assert.False(Shown("Start"));
    }
}
