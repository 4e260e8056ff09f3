// Plays the game as a player would, through the example's scenes: a new run of the game from the
// stored PlayerPrefs given, typed commands, and reads of what the screen and PlayerPrefs show.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static StringWriter log;

    // A new run: empty engine state, the given PlayerPrefs stored in the file, the menu loaded.
    public static void Start(Action storedPrefs = null, int seed = 1)
    {
        Host.Reset();
        typeof(Purchaser).GetField("m_StoreController", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        UnityPurchasing.paying = false;
        UnityEngine.Advertisements.Advertisement.result = UnityEngine.Advertisements.ShowResult.Finished;
        UnityEngine.Random.InitState(seed);
        log = new StringWriter();
        Console.SetOut(log);
        string file = Path.Combine(Path.GetTempPath(), "tests.prefs");
        File.Delete(file);
        PlayerPrefs.file = file;
        storedPrefs?.Invoke();
        PlayerPrefs.Save();
        Program.Start(file);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        NoErrors();
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Execute(command);
        NoErrors();
    }

    public static void Run(float seconds) { Do("run " + seconds); }

    // Runs frames until the condition holds, at most the given seconds; true if it came to hold.
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (float t = 0; t < seconds; t += Program.Step)
        {
            if (condition()) return true;
            Host.Frame(Program.Step);
        }
        NoErrors();
        return condition();
    }

    static void NoErrors() { Assert.Empty(Host.errors); }

    public static string Log { get { return log.ToString(); } }

    public static GameObject Find(string name) { return GameObject.Find(name); }

    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    public static T Cam<T>() { return Camera.main.GetComponent<T>(); }

    public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }

    public static Controller Car { get { return Player.GetComponent<Controller>(); } }

    // Opens a level from the menu's level list.
    public static void Level(int level, Action storedPrefs = null)
    {
        Start(storedPrefs);
        Do("click Menu.LevelsBtn", "click Levels.OpenLevel " + level, "run 0.02");
    }

    // Clears the road of traffic (but the car kept) and obstacles, as a test's input.
    public static void ClearRoad(Enemy kept = null)
    {
        foreach (var enemy in UnityEngine.Object.FindObjectsOfType<Enemy>()) if (enemy != kept) UnityEngine.Object.Destroy(enemy.gameObject);
        foreach (var obstacle in GameObject.FindGameObjectsWithTag("Obstacle")) UnityEngine.Object.Destroy(obstacle);
    }

    // The nearest car ahead of the player; the rest of the traffic and the obstacles are cleared.
    public static Enemy OneCarAhead()
    {
        var ahead = UnityEngine.Object.FindObjectsOfType<Enemy>().Where(e => e.transform.position.y > Player.transform.position.y + 3).OrderBy(e => e.transform.position.y).First();
        Assert.True(ahead.transform.position.y < 30, "the car is on the straight run-in");
        ClearRoad(ahead);
        return ahead;
    }

    public static GameObject Place(GameObject prefab, float x, float y) { return UnityEngine.Object.Instantiate(prefab, new Vector2(x, y), Quaternion.identity); }

    // Runs the countdown out.
    public static void PastCountdown() { Assert.True(RunUntil(() => !Car.dead, 4f)); }
}
