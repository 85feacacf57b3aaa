using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as example/ does, on a save file of the test's own.
public static class Boot
{
    public static void Fresh(string scene = "InitialScene")
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt"));
        Environment.SetEnvironmentVariable("STEAM_ACHIEVEMENTS", Path.Combine(Path.GetTempPath(), "steam-" + Guid.NewGuid().ToString("N") + ".txt"));
        Again(scene);
    }

    // Starts again on the same save, as a second run of the start does.
    public static void Again(string scene = "InitialScene")
    {
        EngineHost.Reset();
        SerialisationHelper.ClearCaches();
        Scenes.RegisterAll();
        EngineHost.LoadScene(scene);
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    }
}
