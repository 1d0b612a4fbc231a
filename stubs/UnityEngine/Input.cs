// Stand-in of the Unity player: Input, fed by the console's "key NAME" (down for one frame, up the next; Mouse0 is the mouse button).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the key codes the game uses exist; a key pressed again in the very next frame stays
    /// down and reports no up.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27, Space = 32, Slash = 47,
        A = 97, E = 101, N = 110, S = 115, U = 117,
        Delete = 127,
        Keypad0 = 256, Keypad8 = 264,
        KeypadDivide = 267, KeypadEnter = 271,
        RightArrow = 275, LeftArrow = 276,
        Menu = 319,
        Mouse0 = 323,
    }

    public static class Input
    {
        static readonly List<KeyCode> queued = new List<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        internal static void Press(KeyCode key) { lock (queued) queued.Add(key); }

        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            lock (queued) { down.UnionWith(queued); queued.Clear(); }
            up.ExceptWith(down);
        }

        internal static void Reset() { lock (queued) queued.Clear(); down.Clear(); up.Clear(); }
    }
}
