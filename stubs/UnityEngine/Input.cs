// Stand-in for UnityEngine.Input (Unity can't run here): reads what the host says is held in this
// frame; a key or the mouse button is down only on the first frame it is held, and a held button's
// axis reads 1 unless the axis is given a value.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal static HashSet<string> keys = new HashSet<string>();
        internal static HashSet<string> previousKeys = new HashSet<string>();
        internal static HashSet<string> buttons = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouseHeld;
        internal static bool previousMouseHeld;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKeyDown(string name)
        {
            return keys.Contains(name) && !previousKeys.Contains(name);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return GetKeyDown(key.ToString().ToLowerInvariant());
        }

        public static bool GetKey(string name)
        {
            return keys.Contains(name);
        }

        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float value))
            {
                return value;
            }
            return buttons.Contains(axisName) ? 1 : 0;
        }

        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseHeld && !previousMouseHeld;
        }
    }
}
