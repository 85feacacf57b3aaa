// Stand-in for Unity's Input (UnityEngine): keys the host presses (EngineHost.PressKey) read as
// GetKeyDown for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static readonly HashSet<string> pending = new HashSet<string>();
        internal static readonly HashSet<string> down = new HashSet<string>();

        public static bool GetKeyDown(string name)
        {
            return down.Contains(name.ToLowerInvariant());
        }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pending);
            pending.Clear();
        }

        internal static void Reset()
        {
            down.Clear();
            pending.Clear();
        }
    }
}
