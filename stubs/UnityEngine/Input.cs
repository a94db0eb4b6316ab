// Stand-in for Unity's Input: a key the host presses is down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) => down.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>Called by the host: the key is down during the next frame.</summary>
        public static void Press(KeyCode key) => down.Add(key);

        internal static void EndFrame() => down.Clear();
    }
}
