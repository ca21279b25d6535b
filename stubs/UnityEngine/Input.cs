// Stand-in for the engine's input: touches with phases, the mouse that the engine simulates from the
// first touch, keys, buttons, axes, tilt and typed text. The host sets them between steps.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public enum KeyCode { None, A, D, W, R, LeftArrow, RightArrow, LeftControl }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown;

        public static Touch[] touches => touchList.ToArray();
        public static int touchCount => touchList.Count;
        public static Touch GetTouch(int i) => touchList[i];
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }
        public static string inputString { get; set; } = "";

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetButtonDown(string name) => name == "Fire1" && (mouseDown || down.Contains(KeyCode.LeftControl));
        /// <summary>
        /// Gives -1, 0 or 1 at once from the held keys, whereas Unity's default Horizontal axis
        /// moves toward these values gradually, by its sensitivity and gravity settings.
        /// </summary>
        public static float GetAxis(string name) => name != "Horizontal" ? 0 :
            (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);

        /// <summary>Host: a finger goes down; the first one also presses mouse button 0 there.</summary>
        public static void TouchDown(Vector2 position)
        {
            if (touchList.Count == 0) { mousePosition = position; mouseHeld = mouseDown = true; }
            touchList.Add(new Touch { position = position, phase = TouchPhase.Began });
        }
        /// <summary>Host: every finger is lifted.</summary>
        public static void TouchUp()
        {
            for (int i = 0; i < touchList.Count; i++) touchList[i] = new Touch { position = touchList[i].position, phase = TouchPhase.Ended };
            mouseHeld = false;
        }
        public static void KeyDown(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void KeyUp(KeyCode k) { if (held.Remove(k)) up.Add(k); }

        internal static void EndStep()
        {
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touchList.Count; i++)
                if (touchList[i].phase == TouchPhase.Began) touchList[i] = new Touch { position = touchList[i].position, phase = TouchPhase.Stationary };
            down.Clear(); up.Clear(); mouseDown = false; inputString = "";
        }
        internal static void Reset()
        {
            touchList.Clear(); held.Clear(); EndStep();
            mouseHeld = false; mousePosition = Vector3.zero; acceleration = Vector3.zero;
        }
    }
}
