// Stands in for Unity's engine: Input (mouse, keys; fed by EngineHost) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Reports only what EngineHost feeds in, for mouse buttons 0 to 2, not real devices.
    /// </summary>
    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly bool[] held = new bool[3];
        internal static readonly int[] downFrame = { -1, -1, -1 }, upFrame = { -1, -1, -1 };
        internal static readonly Dictionary<KeyCode, int> keyFrame = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButton(int button) => held[button];
        public static bool GetMouseButtonDown(int button) => downFrame[button] == Time.frameCount;
        public static bool GetMouseButtonUp(int button) => upFrame[button] == Time.frameCount;
        public static bool GetKeyDown(KeyCode key) => keyFrame.TryGetValue(key, out int f) && f == Time.frameCount;
    }

    public enum KeyCode
    {
        Escape = 27
    }
}
