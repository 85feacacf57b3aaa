using System;
using System.IO;
using UnityEngine;

// The start: `dotnet run --project example -- SCENE [SCRIPT]` loads SCENE and runs frames
// until the script ends. SCRIPT is a file of commands, or the commands themselves split by ';'.
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "InitialScene";
        string script = args.Length > 1 ? args[1] : "";
        if (File.Exists(script))
        {
            script = File.ReadAllText(script);
        }
        Scenes.RegisterAll();
        EngineHost.LoadScene(scene);
        new ScriptRunner(Console.Out).Run(script.Split(new[] { '\n', ';' }));
        return 0;
    }
}
