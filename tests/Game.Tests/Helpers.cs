using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the start does (same scenes, same commands), in a fresh run with its own prefs file.</summary>
public static class Run
{
    public static string Prefs;

    public static void New(string scene, params string[] miniGames)
    {
        // The prefs path survives New until FreshPrefs, so a second New in the same test reads
        // what the first saved.
        Prefs ??= Path.Combine(Path.GetTempPath(), "duel-tests-" + Guid.NewGuid() + ".txt");
        StandIn.Reset();
        StandIn.prefsPath = Prefs;
        // A fixed seed makes random choices repeat from run to run.
        UnityEngine.Random.InitState(7);
        Scenes.miniGames = miniGames;
        Scenes.Register();
        StandIn.LoadFirstScene(scene);
        // One step runs the first frame.
        StandIn.Step();
    }

    public static void FreshPrefs()
    {
        if (Prefs != null) File.Delete(Prefs);
        Prefs = null;
    }

    public static string Do(params string[] lines) => string.Join("\n", lines.Select(Commands.Run));

    public static T Get<T>(string name) => StandIn.Find(name).GetComponent<T>();

    /// <summary>
    /// Checks the condition before every frame and counts game time by frameTime; the default 30 s
    /// allows 1500 frames at 0.02 s.
    /// </summary>
    public static void Until(Func<bool> done, float seconds = 30)
    {
        for (float t = 0; !done(); t += StandIn.frameTime)
        {
            Assert.True(t < seconds, "timed out");
            StandIn.Step();
        }
    }
}
