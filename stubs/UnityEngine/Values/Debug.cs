// Stand-in for Unity's Debug (UnityEngine): log lines go to the console; breaks and debug drawing do nothing.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + Text(message));
        }

        // Pauses the editor in Unity; there is no editor here.
        public static void Break()
        {
        }

        public static void DebugBreak()
        {
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
    }
}
