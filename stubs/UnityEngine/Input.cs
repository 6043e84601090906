// Stands in for Unity's engine: Input (mouse, keys; fed by EngineHost) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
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
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }
}
