// The start: plays the engine's part as on a phone. It loads scene 0, runs frames and passes on the player's touches,
// keys and clicks, read as commands from standard input, one a line (README.md lists them).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using com.brirevio.ad;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        int seed = Environment.TickCount;
        string prefs = "playerprefs.txt";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--seed") seed = int.Parse(args[i + 1]);
            else if (args[i] == "--prefs") prefs = args[i + 1];
        }

        Game.Launch(seed, prefs);
        for (string line; Engine.Running && (line = Console.ReadLine()) != null;)
        {
            try { Game.Run(line); }
            catch (Exception e) { Console.WriteLine("cannot " + line + ": " + e.Message); }
        }
        // The end of input quits as quit does.
        if (Engine.Running) Game.Run("quit");
    }
}

public static class Game
{
    /// <summary>A new launch: PlayerPrefs from the file, the project's assets, scene 0 loaded and started.</summary>
    public static void Launch(int seed, string prefsFile)
    {
        Engine.Reset();
        PlayerPrefs.Load(prefsFile);
        UnityEngine.Random.InitState(seed);
        ADManager.calls.Clear();
        Vibration.count = 0;
        Engine.Build(Scene0.CreateAssets, true);
        Engine.RegisterScene(0, Scene0.Build);
        SceneManager.LoadScene(0);
        Frame();
    }

    /// <summary>One frame; where it loads a scene, also the new scene's first frame, so that its Start has run.</summary>
    static void Frame()
    {
        bool loading = Engine.SceneLoadPending;
        Engine.Frame();
        if (loading && Engine.Running) Engine.Frame();
    }

    /// <summary>Runs one command; each but wait and show is followed by a frame.</summary>
    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "hold":
                UnityEngine.Object.FindObjectOfType<Player>().KnifeDown();
                break;
            case "release":
                UnityEngine.Object.FindObjectOfType<Player>().KnifeUp();
                Engine.ReleasePointer();
                break;
            case "wait":
                for (int i = (int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / Engine.FrameTime); i > 0 && Engine.Running; i--) Engine.Frame();
                return;
            case "click":
                var button = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => b.name == argument || b.name == argument + "(Clone)")
                    .Skip(words.Length > 2 ? int.Parse(words[2]) - 1 : 0).FirstOrDefault();
                if (button == null) Console.WriteLine("no active button " + string.Join(" ", words.Skip(1)));
                else button.onClick.Invoke();
                break;
            case "toggle":
                var toggle = GameObject.Find(argument).GetComponent<Toggle>();
                toggle.isOn = !toggle.isOn;
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(argument, true));
                break;
            case "pause":
            case "resume":
                Engine.Pause(words[0] == "pause");
                break;
            case "show":
                Console.Write(Show());
                return;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Frame();
    }

    /// <summary>What the screen shows, then the sounds, vibrations and ad calls since the last show.</summary>
    public static string Show()
    {
        string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;
        string Name(UnityEngine.Object o) => o.name.Replace("(Clone)", "");
        var s = new StringBuilder();
        s.AppendLine($"level: {Label("Level")} | score: {Label("Score")} | combo: {Label("Combo")} | money: {Label("Money")}");
        s.AppendLine("goals: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AimHolder>().Select(h => $"{Scene0.Get(h, "sliceableData")} {h.Points}/{Scene0.Get(h, "fillGoal")}")));
        var panel = (Animator)Scene0.Get(UnityEngine.Object.FindObjectOfType<UIGameplay>(), "anim");
        s.AppendLine("panel: " + (panel.lastTrigger ?? "none") + (panel.lastTrigger == "Win" ? $" {Label("Money Earned")} | score {Label("Current Score")} | {Label("Best Score")}" : ""));
        foreach (var shop in UnityEngine.Object.FindObjectsOfType<ShopManager>())
            s.AppendLine(shop.name + ": " + string.Join(", ", shop.shopItems.Select((item, i) => $"{i + 1} {item.Skin.name}"
                + (((GameObject)Scene0.Get(item, "locker")).activeSelf ? " [locked]" : "")
                + (((Transform)Scene0.Get(shop, "selector")).parent == item.transform ? " [selected]" : ""))));
        s.AppendLine("toggles: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Toggle>().Select(t => t.name + (t.isOn ? " on" : " off"))));
        var player = UnityEngine.Object.FindObjectOfType<Player>();
        var knife = player.GetComponentInChildren<Knife>();
        float z = player.transform.position.z;
        s.AppendLine($"player: z {z:F1} | speed {Scene0.Get(player, "speed")} | knife {(knife == null ? "none" : Name(knife) + (((GameObject)Scene0.Get(knife, "whole")).activeSelf ? " whole" : " broken"))}");
        var objects = GameObject.Find("Objects").transform;
        var ahead = Enumerable.Range(0, objects.childCount).Select(objects.GetChild).Where(t => t.position.z > z).OrderBy(t => t.position.z).Take(5);
        s.AppendLine("ahead: " + string.Join(", ", ahead.Select(t => $"{Name(t)} {t.position.z:F1}")));
        var source = (AudioSource)Scene0.Get(SoundManager.Instance, "audioSource");
        s.AppendLine($"sounds: {string.Join(", ", source.played)} | vibrations: {Vibration.count} | ads: {string.Join(", ", ADManager.calls)}");
        source.played.Clear();
        Vibration.count = 0;
        ADManager.calls.Clear();
        return s.ToString();
    }
}
