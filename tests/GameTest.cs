/*
 * Base for the play tests: the static constructor builds the host once, and each test's
 * constructor sends console output to its own StringWriter, empties PlayerPrefs, resets the shared
 * GameData fields and loads scene 1. Helpers pass lines such as "tap <path> <method>" and "wait
 * <seconds>" to Host, read UI state by hierarchy path, and count the ad calls printed to the
 * console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// GameData.Instance, PlayerPrefs and the loaded scene are shared: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new player in the example's scene 1, with what it prints caught.
public abstract class GameTest
{
    protected const string List = "Canvas/levelList(Clone)";
    protected const string Game = "Canvas/GameLayer";
    protected readonly StringWriter output = new StringWriter();
    protected static GameData Data => GameData.Instance;

    static GameTest() { Host.Build(); }

    /// <summary>
    /// GameData is a shared singleton, so every field a test can change is reset here before the
    /// scene is loaded.
    /// </summary>
    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        Data.Level = 1;
        Data.Score = 0;
        Data.Skin = 0;
        Data.Voice = 1;
        Data.UnlockSkin = 0;
        Data.UnlockSkinFirst = 1;
        Data.LevelPageCount = 0;
        Data.needHand = false;
        SceneManager.LoadScene(1);
    }

    protected static void Do(params string[] lines) { foreach (string line in lines) Host.Do(line); }

    protected static bool Shown(string path) => Host.Find(path) != null;

    protected static T Get<T>(string path) => Host.Find(path).GetComponent<T>();

    protected static string TextOf(string path) => Get<Text>(path).text;

    /// <summary>
    /// Leaves out multiples of ten: level 11 gives index 11 - 1 = 10 and level 19 gives 18, while
    /// level 9 stays 9.
    /// </summary>
    protected static string Item(int level) => List + "/levelItem(Clone)[" + (level - level / 10) + "]";

    protected static string SpecItem(int world) => List + "/levelSpecItem(Clone)[" + world + "]";

    protected static int Count(string parent, string name)
    {
        Transform t = Host.Find(parent).transform;
        return Enumerable.Range(0, t.childCount).Count(i => t.GetChild(i).gameObject.name == name);
    }

    /// <summary>
    /// Counts lines that are exactly the plug-in call for that index, as printed by the
    /// AndroidJavaClass stub; Trim drops a trailing carriage return.
    /// </summary>
    protected int Ads(int index) => output.ToString().Split('\n').Count(l => l.Trim() == "com.minigame.util.AdUtil.showGameInterstitialAd(" + index + ")");

    // From the level list (opened from home when needed), starts a level and sends every ball.
    protected static void Play(int level, bool special = false)
    {
        if (!Shown(List)) Do("tap Canvas/homeBg openLevelList");
        Do("tap " + (special ? SpecItem(level / 10) : Item(level)) + " itemClick");
        Launch();
    }

    protected static void Launch()
    {
        // Taps startBall until the countdown shows, at most nine times, so levels with different
        // ball counts all finish launching.
        for (int i = 0; i < 9 && !Shown(Game + "/countdown"); i++) Do("tap " + Game + " startBall");
    }

    protected static void Clear(int level, bool special = false)
    {
        Play(level, special);
        Do("wait 4");
    }

    protected static IEnumerable<AudioSource> Sounds()
    {
        return SceneManager.GetRootGameObjects().SelectMany(g => Sounds(g.transform));
    }

    private static IEnumerable<AudioSource> Sounds(Transform t)
    {
        return t.gameObject.GetComponents<AudioSource>().Concat(Enumerable.Range(0, t.childCount).SelectMany(i => Sounds(t.GetChild(i))));
    }
}
