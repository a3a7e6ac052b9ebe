// Stand-in for Unity's Input and KeyCode: the keyboard and mouse are a script of presses (key and
// frame) that the player or a test feeds in; a pressed key is down for that one frame. There is no
// device, so axes read 0, the mouse never moves (mousePosition is zero) and nothing is pressed
// otherwise.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        A = 97,
        D = 100,
        E = 101,
        Q = 113,
        S = 115,
        W = 119,
        X = 120,
        Z = 122,
        Delete = 127,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        JoystickButton0 = 330,
        JoystickButton1 = 331,
        JoystickButton2 = 332,
        JoystickButton3 = 333,
        JoystickButton4 = 334,
        JoystickButton5 = 335,
        JoystickButton6 = 336,
        JoystickButton7 = 337,
        JoystickButton8 = 338,
        JoystickButton9 = 339,
        JoystickButton10 = 340,
        JoystickButton11 = 341,
        JoystickButton12 = 342,
        JoystickButton13 = 343,
        JoystickButton14 = 344,
        JoystickButton15 = 345,
        JoystickButton16 = 346,
        JoystickButton17 = 347,
        JoystickButton18 = 348,
        JoystickButton19 = 349,
    }

    public static class Input
    {
        private static readonly List<KeyValuePair<int, KeyCode>> script = new List<KeyValuePair<int, KeyCode>>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();

        /// <summary>Presses the key (or mouse button: Mouse0..Mouse2) on the given frame.</summary>
        public static void PressOnFrame(KeyCode key, int frame)
        {
            script.Add(new KeyValuePair<int, KeyCode>(frame, key));
        }

        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool anyKey { get { return down.Count > 0; } }

        public static bool anyKeyDown { get { return down.Count > 0; } }

        public static bool GetKey(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }

        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static float GetAxis(string axisName) { return 0f; }

        public static float GetAxisRaw(string axisName) { return 0f; }

        internal static void BeginFrame()
        {
            up.Clear();
            up.UnionWith(down);
            down.Clear();
            foreach (var entry in script)
            {
                if (entry.Key == Time.frameCount) down.Add(entry.Value);
            }
            up.ExceptWith(down);
        }

        internal static void Reset()
        {
            script.Clear();
            down.Clear();
            up.Clear();
        }
    }
}
