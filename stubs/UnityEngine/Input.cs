// Stand-in for Unity's Input: keys and buttons pressed by the host or a test for a frame or held.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Return,
        Escape,
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        A,
        D,
        Q
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<string> pendingButtons = new HashSet<string>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<string> buttons = new HashSet<string>();

        /// <summary>Presses the key for the next frame only.</summary>
        public static void Press(KeyCode key) => pendingKeys.Add(key);

        /// <summary>Holds the key down (or releases it) until changed.</summary>
        public static void Hold(KeyCode key, bool down)
        {
            if (down)
            {
                held.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        /// <summary>Presses a button by name (DSL1, DSR1, DSL2, DSR2, Submit, Cancel) for the next frame only.</summary>
        public static void PressButton(string name) => pendingButtons.Add(name);

        internal static void BeginFrame()
        {
            var now = new HashSet<KeyCode>(pendingKeys);
            now.UnionWith(held);
            keysDown = new HashSet<KeyCode>(pendingKeys);
            foreach (KeyCode k in held)
            {
                if (!keys.Contains(k))
                {
                    keysDown.Add(k);
                }
            }
            keys = now;
            buttons = new HashSet<string>(pendingButtons);
            pendingKeys.Clear();
            pendingButtons.Clear();
        }

        internal static void Clear()
        {
            pendingKeys.Clear();
            pendingButtons.Clear();
            held.Clear();
            keys.Clear();
            keysDown.Clear();
            buttons.Clear();
        }

        static KeyCode ButtonKey(string name) => name == "Submit" ? KeyCode.Return : name == "Cancel" ? KeyCode.Escape : KeyCode.None;

        public static bool GetKey(KeyCode key) => keys.Contains(key);

        internal static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static bool GetButton(string buttonName) => buttons.Contains(buttonName) || keys.Contains(ButtonKey(buttonName));

        public static bool GetButtonDown(string buttonName) => buttons.Contains(buttonName) || keysDown.Contains(ButtonKey(buttonName));

        // No gamepad: every axis reads 0.
        public static float GetAxis(string axisName) => 0;
    }
}
