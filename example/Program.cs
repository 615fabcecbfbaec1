// The example host: it does the engine's part for the scripts. It builds the scenes in code (0 the
// game, 1 the wheel, with "wheel" as argument), then runs frames from commands typed on standard
// input until it ends: click NAME, press KEY [SECONDS], tap, wait SECONDS.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    static int scene;

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Load(args.Contains("wheel") ? 1 : 0);
        Console.WriteLine(Screen());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Run(line) ?? Screen());
        }
        if (scene == 1)
        {
            WheelScene.factory.Dispose();
            Engine.Frame();
            Console.WriteLine(Screen());
        }
    }

    public static void Load(int index)
    {
        Engine.scenes[0] = GameScene.Build;
        Engine.scenes[1] = WheelScene.Build;
        SceneManager.LoadScene(scene = index);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0; i--)
        {
            Engine.Frame();
        }
    }

    /// <summary>Holds the key that long, then lets it go in the next frame.</summary>
    public static void Press(KeyCode key, float seconds = 0)
    {
        Input.Press(key);
        Wait(seconds);
        Input.Release(key);
        Engine.Frame();
    }

    public static void Tap()
    {
        Input.AddTouch(new Touch { phase = TouchPhase.Ended });
        Engine.Frame();
    }

    /// <summary>Clicks the on-screen button of that name and runs a frame; false when there is none.</summary>
    public static bool Click(string name)
    {
        var button = Engine.objects.Where(o => o.name == name).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.activeInHierarchy);
        if (button == null)
        {
            return false;
        }
        EventSystem.current.Click(button);
        Engine.Frame();
        return true;
    }

    /// <summary>Carries out one typed command; says what is wrong, or gives null when it ran.</summary>
    public static string Run(string line)
    {
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1].Trim() : "";
        var parts = rest.Split(' ');
        bool timed = float.TryParse(parts.Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
        switch (words[0])
        {
            case "click":
                return Click(rest) ? null : $"no button {rest} on screen";
            case "press" when Enum.TryParse(parts[0], out KeyCode key) && Enum.IsDefined(key) && (parts.Length == 1 || timed && parts.Length == 2):
                Press(key, parts.Length == 2 ? seconds : 0);
                return null;
            case "tap" when rest == "":
                Tap();
                return null;
            case "wait" when timed && parts.Length == 1:
                Wait(seconds);
                return null;
        }
        return "unknown command: " + line;
    }

    /// <summary>What a player would see: buttons, texts, images and panels, a top-down view and the player.</summary>
    public static string Screen()
    {
        if (scene == 1)
        {
            var material = WheelScene.renderer.material;
            return $"wheel: angular velocity x {WheelScene.renderer.GetComponent<Rigidbody>().angularVelocity.x:0.00}, material {material.name}"
                + (material ? $", _MotionAmount {material.GetFloat(Shader.PropertyToID("_MotionAmount")):0.000}" : " (destroyed)");
        }
        var shown = Engine.objects.Where(o => o.activeInHierarchy).ToList();
        var ui = shown.Select(o => o.GetComponent<Button>() != null ? $"[{o.name}]"
            : o.GetComponent<Text>() is Text text ? $"{o.name} \"{text.text}\""
            : o.GetComponent<Image>() != null || o.name.EndsWith("Panel") ? $"({o.name})" : null);
        var player = GameScene.player.transform;
        var camera = GameScene.camera.transform.position;
        var cells = shown.Where(o => o.CompareTag("Ground") || o.CompareTag("Gem") && o.GetComponent<MeshRenderer>().enabled)
            .GroupBy(o => (Round(o.transform.position.x), Round(o.transform.position.z)))
            .ToDictionary(g => g.Key, g => g.Any(o => o.CompareTag("Gem")) ? '*' : '#');
        cells[(Round(player.position.x), Round(player.position.z))] = '@';
        var view = Enumerable.Range(-5, 11).Select(row => new string(Enumerable.Range(-10, 21)
            .Select(column => cells.GetValueOrDefault((Round(camera.x) + column, Round(camera.z) - row), '.')).ToArray()));
        var f = player.forward;
        var colour = GameScene.playerMaterial.color;
        var mesh = GameScene.player.GetComponent<MeshRenderer>().enabled ? "box" : "none";
        mesh = new[] { 0, 1, 3 }.Select(i => player.GetChild(i).gameObject).FirstOrDefault(m => m.activeSelf)?.name ?? mesh;
        return "screen: " + string.Join(", ", ui.Where(s => s != null)) + "\n" + string.Join("\n", view)
            + $"\nplayer at ({player.position.x:0.0}, {player.position.y:0.0}, {player.position.z:0.0}) heading "
            + (Math.Abs(f.x) > Math.Abs(f.z) ? (f.x > 0 ? "+x" : "-x") : (f.z > 0 ? "+z" : "-z"))
            + $", mesh {mesh}, colour ({colour.r:0.##}, {colour.g:0.##}, {colour.b:0.##})";
    }

    static int Round(float value) => (int)MathF.Round(value);
}
