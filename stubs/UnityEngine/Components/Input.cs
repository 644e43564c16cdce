// Stand-in for UnityEngine.Input and KeyCode (Unity engine, not available here); the host sets the state through StandIn.InputHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool mousePresent { get { return true; } }
        public static bool multiTouchEnabled { get; set; } = true;
        public static int touchCount { get { return 0; } }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && held[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && down[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && up[button]; }

        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        public static bool anyKey { get { return keysHeld.Count > 0 || held[0] || held[1] || held[2]; } }
        public static bool anyKeyDown { get { return keysDown.Count > 0 || down[0] || down[1] || down[2]; } }
    }
}

namespace UnityEngine.StandIn
{
    // The host's side of Input: Down flags set here are seen during the next frame and cleared after it (Host.LateFrame).
    public static class InputHost
    {
        static void Hook()
        {
            Host.LateFrame -= EndFrame;
            Host.LateFrame += EndFrame;
        }

        public static void SetMouse(Vector3 screenPos)
        {
            Hook();
            Input.mouse = screenPos;
        }

        public static void Press(int button = 0)
        {
            Hook();
            if (!Input.held[button]) Input.down[button] = true;
            Input.held[button] = true;
        }

        public static void Release(int button = 0)
        {
            Hook();
            if (Input.held[button]) Input.up[button] = true;
            Input.held[button] = false;
        }

        // The key goes down for one frame: GetKeyDown and GetKey during the next frame, GetKeyUp the frame after.
        public static void Key(KeyCode key)
        {
            Hook();
            Input.keysDown.Add(key);
            Input.keysHeld.Add(key);
        }

        // Clears the per-frame flags; hooked to Host.LateFrame, so a host needn't call it.
        public static void EndFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                Input.down[i] = false;
                Input.up[i] = false;
            }
            Input.keysUp.Clear();
            foreach (KeyCode k in Input.keysDown)
            {
                Input.keysHeld.Remove(k);
                Input.keysUp.Add(k);
            }
            Input.keysDown.Clear();
        }

        // Back to no buttons, no keys, mouse at (0,0).
        public static void Reset()
        {
            EndFrame();
            Input.keysUp.Clear();
            Input.keysHeld.Clear();
            for (int i = 0; i < 3; i++) Input.held[i] = false;
            Input.mouse = Vector3.zero;
        }
    }
}
