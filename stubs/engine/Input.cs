// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode. No touches or axes reach the game
// (taps arrive as NGUI clicks); the host presses keys with the stand-in-only Input.PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static int pressedFrame = -1;

        // Stand-in only: the host presses a key; it reads as down and up (a tap) through the next frame
        // that looks at the keyboard, and is gone in the frame after.
        public static void PressKey(KeyCode key)
        {
            lock (pending) pending.Add(key);
        }

        static bool Pressed(KeyCode key)
        {
            lock (pending)
            {
                if (pressedFrame != Time.frameCount)
                {
                    pressedFrame = Time.frameCount;
                    pressed.Clear();
                    pressed.UnionWith(pending);
                    pending.Clear();
                }
                return pressed.Contains(key);
            }
        }

        public static bool GetKeyDown(KeyCode key) { return Pressed(key); }
        public static bool GetKeyUp(KeyCode key) { return Pressed(key); }

        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static float GetAxis(string axisName) { return 0f; }
    }
}
