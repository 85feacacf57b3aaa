// Stand-in for Unity's Application (UnityEngine): LoadLevel (done at the end of the frame),
// loadedLevelName, a desktop player platform, Quit, targetFrameRate, runInBackground.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void LoadLevel(string name)
        {
            Engine.RequestLevel(name);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
        }
    }
}
