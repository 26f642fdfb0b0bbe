// Stand-in for Unity's Input and KeyCode (UnityEngine). Plain: key and mouse states come from the host loop's commands.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Backspace = 8, Escape = 27, Space = 32, Ampersand = 38, Alpha0 = 48,
        B = 98, H = 104, L = 108, P = 112, R = 114, T = 116, U = 117, X = 120,
        Keypad0 = 256, Keypad1, Keypad2, Keypad6 = 262, Keypad7, Keypad9 = 265, KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadPlus = 270,
        F1 = 282, F2, F3, LeftAlt = 308, Mouse0 = 323,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly List<(KeyCode key, bool press)> queued = new List<(KeyCode, bool)>();

        /// The host: press (or release) a key at the start of the next frame.
        internal static void Press(KeyCode k) => queued.Add((k, true));
        internal static void Release(KeyCode k) => queued.Add((k, false));

        internal static void NextFrame()
        {
            down.Clear(); up.Clear();
            foreach (var (k, press) in queued)
            {
                if (press && held.Add(k)) down.Add(k);
                else if (!press && held.Remove(k)) up.Add(k);
            }
            queued.Clear();
        }

        internal static void ResetState() { held.Clear(); down.Clear(); up.Clear(); queued.Clear(); mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f); }

        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKey => held.Count > 0;
        /// The host puts it on the screen point of the object it hovers or clicks.
        public static Vector3 mousePosition { get; internal set; } = new Vector3(960f, 540f, 0f);
    }
}
