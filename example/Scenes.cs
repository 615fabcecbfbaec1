// The example's scenes, built in code as the editor would have saved them, with placeholder art:
// 1x1x1 boxes. Materials and shaders are assets, so they outlive a scene.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Builds scene 0 afresh on each load. Each Build replaces player and camera with new objects. The
/// shader and both materials are made once and kept across builds, so a colour set on
/// playerMaterial stays unless it is set again.
/// </summary>
public static class GameScene
{
    static readonly Shader shader = new Shader("Standard");
    public static readonly Material playerMaterial = new Material(shader);
    public static readonly Material blockMaterial = new Material(shader);
    public static GameObject player;
    public static GameObject camera;

    public static void Build()
    {
        // Every new object joins Engine.objects in creation order. Program.Click and Screen walk
        // that list, so where two names match, as with the two Back buttons, the one made earlier
        // comes first.
        var ui = Make("UIManager").AddComponent<UIManager>();
        // The three sounds keep this order: 0 is the line sound, 1 the gem sound and 2 the lose
        // sound, both for PlayerMovement below and for ui._sounds.
        var sounds = new[] { "LineSound", "GemSound", "LoseSound" }.Select(name => Make(name).AddComponent<AudioSource>()).ToArray();
        camera = Make("Main Camera", y: 10);
        // Stand and player are unit boxes. The stand's top is at 1.5 + 0.5 = 2.0 and the player's
        // bottom at 2.5 - 0.5 = 2.0, so each frame sets the player back to y 2.5 on the stand.
        // Once StandClip hides the stand, the player falls.
        var stand = Make("Stand", y: 1.5f);
        stand.AddComponent<BoxCollider>();
        stand.AddComponent<StandClip>();

        player = Make("Player", y: 2.5f);
        player.AddComponent<BoxCollider>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<MeshRenderer>().material = playerMaterial;
        // The player's children keep their creation order: HeadPhone 0, Car 1, Pause 2, Plane 3,
        // then the four trails 4 to 7. Program.Screen picks the shown mesh from children 0, 1 and
        // 3, so adding a child ahead of these shifts the indexes it reads.
        var headPhone = Make("HeadPhone", player.transform, active: false);
        var car = Make("Car", player.transform, active: false);
        Make("Paused", Make("Pause", player.transform).transform, active: false);
        var plane = Make("Plane", player.transform, active: false);
        Make("Propeller", plane.transform).AddComponent<Gem>();
        // Only the plain Trail starts active. Trail i + 1 carries the name of mesh i in
        // ui._meshes.
        var trails = new[] { "Trail", "HeadPhone Trail", "Car Trail", "Plane Trail" }.Select((name, i) => Make(name, player.transform, active: i == 0)).ToArray();
        var movement = player.AddComponent<PlayerMovement>();
        movement._speed = 5;
        movement._camScipt = camera.AddComponent<CamFollow>();
        movement._camScipt._target = player;
        movement._lineSound = sounds[0];
        movement._gemSound = sounds[1];
        movement._looseSound = sounds[2];
        // _part holds one ParticleSystem per trail, in the trails' order, so _part[0] is the plain
        // trail that also becomes the ui's current particle system.
        movement._part = trails.Select(trail => trail.AddComponent<ParticleSystem>()).ToArray();

        var track = Make("Track").AddComponent<Track>();
        // The eight blocks become prefabs and leave the scene, so neither the frame loop nor the
        // screen sees them. _cloneBlock is a ninth block, built like block 0 but left in the scene
        // at the origin.
        track._blocks = Enumerable.Range(0, 8).Select(Block).ToArray();
        Array.ForEach(track._blocks, Engine.Prefab);
        track._cloneBlock = Block(0);
        track._player = player;
        track._blockColors = new[] { new Color(1, 0.5f, 0, 1), new Color(0, 0.6f, 1, 1), new Color(0.5f, 1, 0.5f, 1) };
        track._blockMaterial = blockMaterial;
        Make("AdManager").AddComponent<AdManager>();

        ui._playerMovScript = movement;
        ui._player = player;
        ui._playerMaterial = playerMaterial;
        ui._sounds = sounds;
        ui._stand = stand.AddComponent<Animator>();
        ui._meshes = new[] { headPhone, car, plane };
        ui._particles = trails;
        ui._playerPart = ui._particlesystem = movement._part[0];
        // A typed click command looks for these button names, and each listener is bound here to
        // the ui method it calls.
        ui._startUp = MakeButton("Start", null, ui.StandAnim);
        ui._scoreTxt = MakeText("Score", null);
        ui._gemPointTxt = movement._gemPointTxt = MakeText("Gems", null);
        ui._highScoreTxt = MakeText("HighScore", null);
        ui._playerSkin = MakeButton("Skin", null, ui.Shop);
        ui._volumeOn = MakeButton("VolumeOn", null, ui.VolumeOn);
        ui._volumeOff = MakeButton("VolumeOff", null, ui.VolumeOff);
        ui._fb = MakeButton("FB", null, ui.FB);
        ui._help = MakeButton("Help", null, ui.Help);
        ui._gameName = Make("GameName").AddComponent<Image>();
        ui._gameNameBottomAnim = ui._gameName.gameObject.AddComponent<Animator>();
        Make("Title", ui._gameName.transform).AddComponent<Image>();
        // The panels start inactive, so their Restart, Resume and Back buttons are not active in
        // the hierarchy, and a click on them is refused until the panel is shown.
        ui._losePanel = Make("LosePanel", active: false);
        ui._currentScoreTxt = MakeText("CurrentScore", ui._losePanel.transform);
        ui._newScore = Make("NewScore", ui._losePanel.transform).AddComponent<Image>();
        MakeButton("Restart", ui._losePanel.transform, ui.Restart);
        ui._resumePanel = Make("ResumePanel", active: false);
        MakeButton("Resume", ui._resumePanel.transform, ui.resume);
        var help = Make("HelpPanel", active: false);
        ui._helpPanel = help.AddComponent<Animator>();
        MakeButton("Back", help.transform, ui.HelpBack);
        var shop = Make("ShopPanel", active: false);
        ui._shopPanel = shop.AddComponent<Animator>();
        MakeButton("Back", shop.transform, ui.ShopBack);
        var marks = new List<Text>();
        // Both lists add their selection marks to one list, so _itemSelectedText runs White, Red,
        // Blue, HeadPhone, Car, Plane: 0 to 2 match _skin and 3 to 5 match _speacialSkin.
        ui._skin = new[] { ("White", 0, new Color(1, 1, 1, 1)), ("Red", 5, new Color(1, 0, 0, 1)), ("Blue", 10, new Color(0, 0, 1, 1)) }
            .Select(item => ShopItem(ui, shop, item.Item1, item.Item2, item.Item3, "ShopItem", "Skin", marks)).ToArray();
        ui._speacialSkin = new[] { ("HeadPhone", 10), ("Car", 20), ("Plane", 30) }
            .Select(item => ShopItem(ui, shop, item.Item1, item.Item2, new Color(1, 1, 1, 1), "ShopSpeacialItem", "SkinSpeacial", marks)).ToArray();
        ui._itemSelectedText = marks.ToArray();
        // The first colour skin is the player's own, owned from the start.
        ui._skin[0].gameObject.SetActive(true);
    }

    /// <summary>A container whose child 0 is a ground tile with its attach points, one tile ahead and one to the left.</summary>
    static GameObject Block(int index)
    {
        // The container sits at y -0.5, so its unit ground tile spans y -1 to 0, and a unit box
        // resting on it has its centre at y 0.5.
        var block = Make("Block " + index, y: -0.5f);
        block.AddComponent<Destroy>();
        var ground = Make("Ground", block.transform, tag: "Ground");
        ground.AddComponent<BoxCollider>();
        ground.AddComponent<MeshRenderer>().material = blockMaterial;
        Make("Ahead", ground.transform, z: 1);
        Make("Left", ground.transform, x: -1);
        // Only an index with index % 4 of 2 or 3 carries a gem: of 0 to 7, that is 2, 3, 6 and 7.
        // The gem floats one unit above the container.
        if (index % 4 >= 2)
        {
            var gem = Make("Gem", block.transform, y: 1, tag: "Gem");
            // As a trigger it lets a body pass through, and the frame loop sends OnTriggerEnter
            // instead of a collision message.
            gem.AddComponent<BoxCollider>().isTrigger = true;
            gem.AddComponent<MeshRenderer>();
            gem.AddComponent<Gem>();
            Make("Gem Particle", gem.transform).AddComponent<ParticleSystem>();
        }
        return block;
    }

    /// <summary>A shop button; child 0 is the skin image, shown once owned, with its selection mark; child 1 the price.</summary>
    static Image ShopItem(UIManager ui, GameObject shop, string name, int price, Color colour, string tag, string skinTag, List<Text> marks)
    {
        // Clicking the item calls ui.ShopItem with its price. Clicking its skin image, which is
        // shown once owned, passes 0.
        var item = MakeButton("Shop " + name, shop.transform, () => ui.ShopItem(price), tag);
        item.gameObject.AddComponent<SavingShopItem>();
        var skin = MakeButton(name + " Skin", item.transform, () => ui.ShopItem(0), skinTag, false).gameObject.AddComponent<Image>();
        skin.color = colour;
        marks.Add(MakeText(name + " Selected", skin.transform, "selected", false));
        MakeText(name + " Price", item.transform, price.ToString());
        return skin;
    }

    /// <summary>
    /// Sets the tag, then the parent, then the local position, so x, y and z are taken relative to
    /// the parent. With active false, the object and everything under it are hidden.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool active = true, string tag = "Untagged")
    {
        var made = new GameObject(name) { tag = tag };
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        made.SetActive(active);
        return made;
    }

    static Button MakeButton(string name, Transform parent, Action onClick, string tag = "Untagged", bool active = true)
    {
        var button = Make(name, parent, active: active, tag: tag).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text MakeText(string name, Transform parent, string text = "", bool active = true)
    {
        var made = Make(name, parent, active: active).AddComponent<Text>();
        made.text = text;
        return made;
    }
}

/// <summary>Does what the stand's animation clip does: once StandOn is set, the stand gives way.</summary>
public class StandClip : MonoBehaviour
{
    /// <summary>
    /// Reads the stand's Animator each frame. Only a StandOn value of exactly 1 hides the stand,
    /// and once it is inactive it gets no more Update calls.
    /// </summary>
    void Update()
    {
        if (GetComponent<Animator>().GetFloat("StandOn") == 1)
        {
            gameObject.SetActive(false);
        }
    }
}

/// <summary>
/// Builds scene 1: one wheel with a Rigidbody and a MeshRenderer. Its material comes from a new
/// MaterialFactory, kept in factory so the host can dispose of it once input ends.
/// </summary>
public static class WheelScene
{
    static readonly Shader shader = new Shader("Example/Wheel Motion");
    public static MaterialFactory factory;
    public static MeshRenderer renderer;

    public static void Build()
    {
        factory = new MaterialFactory();
        var wheel = new GameObject("Wheel");
        wheel.AddComponent<Rigidbody>().useGravity = false;
        renderer = wheel.AddComponent<MeshRenderer>();
        renderer.material = factory.Get(shader.name);
        var controller = wheel.AddComponent<ExampleWheelController>();
        // These fields are set before the first frame runs, so the controller has them when its
        // Start is called.
        controller.acceleration = 20;
        controller.motionVectorRenderer = renderer;
    }
}
