// Test helper: starts the game as example/ does (Scene.Build, then frames and player-loop commands), each time on
// a fresh stand-in engine, a fresh save file and a fresh SDK, with the game's log kept in Play.Log.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Play
{
    public static StringWriter Log;

    /// <summary>Builds the scene with a new save file (or the current one, keepSave: a restart).</summary>
    public static void Start(bool guide = false, bool cheat = false, bool debug = false, bool keepSave = false)
    {
        // Every start gets a new engine, so no objects survive from an earlier test.
        Engine.Reset();
        if (!keepSave)
            PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");
        // static events of the game that a scene of an earlier test may have left subscribed
        foreach (var (type, name) in new[] { (typeof(UIManager), "UIBlackEvent"), (typeof(UIManager), "OnBlackEvent"), (typeof(ResultView), "UIFinishEvent") })
            type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Log = new StringWriter();
        // Output is redirected per start, so Log holds only this run's output.
        Console.SetOut(Log);
        Scene.Build(cheat, debug, guide);
    }

    /// <summary>Runs player-loop commands (wait S, click NAME, drag A B, key K, show NAME).</summary>
    public static void Do(params string[] commands)
    {
        foreach (var c in commands) Engine.Execute(c);
    }

    public static T Get<T>() where T : MonoSingleton<T> => MonoSingleton<T>.Instance;

    /// <summary>
    /// This is the live userData. Writes here change what the running game sees.
    /// </summary>
    public static Data.UserData Save => MonoSingleton<DataManager>.Instance.userData;

    public static GameObject Find(string name) => GameObject.Find(name);
}
