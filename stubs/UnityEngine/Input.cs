// Stand-in for the Unity engine's Input: touches, mouse and keys that the host sets for one frame; no axis moves.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly List<Touch> frameTouches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>(), nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();
        static Vector3 mouse;
        static bool mDown, mHeld, mUp;

        public static Touch[] touches => frameTouches.ToArray();
        public static int touchCount => frameTouches.Count;
        public static Touch GetTouch(int i) => frameTouches[i];
        public static Vector3 mousePosition => mouse;
        /// <summary>
        /// Only button 0 is tracked, and it is fed from touches, so buttons 1 and 2 always read
        /// false here. Unity reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButton(int b) => b == 0 && mHeld;
        public static bool GetMouseButtonDown(int b) => b == 0 && mDown;
        public static bool GetMouseButtonUp(int b) => b == 0 && mUp;
        public static bool GetKeyDown(KeyCode k) => keysDown.Contains(k);
        public static bool GetKeyUp(KeyCode k) => keysUp.Contains(k);
        /// <summary>
        /// This stub always returns 0 for any name. Unity reads the configured axis and throws for
        /// a name that is not set up.
        /// </summary>
        public static float GetAxis(string name) => 0f;

        // host side
        internal static void AddTouch(TouchPhase phase, Vector2 pos)
        {
            var last = frameTouches.Count > 0 ? frameTouches[^1].position : (Vector2)mouse;
            mouse = pos;
            frameTouches.Add(new Touch { position = pos, deltaPosition = pos - last, phase = phase });
            if (phase == TouchPhase.Began) { mDown = true; mHeld = true; }
            else if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled) { mUp = true; mHeld = false; }
            else mHeld = true;
        }
        internal static void ClearTouches() { frameTouches.Clear(); mDown = mUp = false; }
        internal static void PressKey(KeyCode k) => nextDown.Add(k);
        internal static void BeginFrame()
        {
            keysDown.Clear(); keysDown.UnionWith(nextDown); nextDown.Clear();
            keysUp.Clear(); keysUp.UnionWith(nextUp); nextUp.Clear();
        }
        // After a frame: touches and keys set for it are spent; a key pressed this frame is released next frame.
        internal static void EndFrame()
        {
            nextUp.UnionWith(keysDown);
            keysDown.Clear(); keysUp.Clear();
            ClearTouches();
            mHeld = false;
        }
        internal static void Reset() { ClearTouches(); keysDown.Clear(); keysUp.Clear(); nextDown.Clear(); nextUp.Clear(); mouse = Vector3.zero; mHeld = false; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
