using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is one per process, as on a phone.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example as a player would, and reads what the screen shows.</summary>
static class Play
{
    public static string Prefs;

    /// <summary>A launch with the given saved prefs (a first launch by default).</summary>
    public static void Launch(int seed = 1, string prefs = "")
    {
        Prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        File.WriteAllText(Prefs, prefs);
        Game.Launch(seed, Prefs);
    }

    public static void Relaunch() => Game.Launch(1, Prefs);

    public static void Run(params string[] commands)
    {
        foreach (var command in commands) Game.Run(command);
    }

    public static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
    public static T Get<T>(object target, string field) => (T)Scene0.Get(target, field);
    public static Player Player => UnityEngine.Object.FindObjectOfType<Player>();
    public static float Speed => Get<float>(Player, "speed");
    public static AimHolder[] Goals => UnityEngine.Object.FindObjectsOfType<AimHolder>();
    public static string Panel => Get<Animator>(UnityEngine.Object.FindObjectOfType<UIGameplay>(), "anim").lastTrigger;
    public static List<AudioClip> Sounds => Get<AudioSource>(SoundManager.Instance, "audioSource").played;
    public static IEnumerable<Transform> Objects =>
        Enumerable.Range(0, GameObject.Find("Objects").transform.childCount).Select(GameObject.Find("Objects").transform.GetChild);

    /// <summary>Runs frames until the condition holds; fails after the given game seconds.</summary>
    public static void Until(Func<bool> condition, float seconds)
    {
        for (int frame = 0; !condition(); frame++)
        {
            Assert.True(frame < seconds / Engine.FrameTime, "not reached in " + seconds + " s");
            Engine.Frame();
        }
    }

    /// <summary>Runs frames as Until does, taking the obstacles (but those tagged keep) off the board as they come.</summary>
    public static void OnFood(Func<bool> condition, float seconds, string keep = "")
    {
        Until(() =>
        {
            foreach (var o in Objects.Where(o => (o.CompareTag("Metal") || o.CompareTag("Desk")) && !o.CompareTag(keep)).ToArray())
                UnityEngine.Object.Destroy(o.gameObject);
            return condition();
        }, seconds);
    }

    public static bool KnifeWhole => Get<GameObject>(Player.GetComponentInChildren<Knife>(), "whole").activeSelf;
    public static bool Locked(ShopItem item) => Get<GameObject>(item, "locker").activeSelf;
    public static ShopManager Shop(string name) => GameObject.Find(name).GetComponent<ShopManager>();
}
