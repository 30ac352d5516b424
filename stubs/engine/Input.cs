// Stand-in for UnityEngine's Input, Touch, TouchPhase and KeyCode. No axes reach the game (taps arrive
// as NGUI clicks); the host presses keys with the stand-in-only Input.PressKey and puts a finger down
// with Input.Touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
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

        static readonly List<Touch> pendingTouches = new List<Touch>(), touches = new List<Touch>();
        static int touchFrame = -1;

        // Stand-in only: a finger goes down at a screen point; the next frame that looks at touches sees
        // it begin, and it is gone in the frame after.
        public static void Touch(Vector2 position)
        {
            lock (pendingTouches) pendingTouches.Add(new Touch { position = position, phase = TouchPhase.Began });
        }

        static List<Touch> Touches()
        {
            lock (pendingTouches)
            {
                if (touchFrame != Time.frameCount)
                {
                    touchFrame = Time.frameCount;
                    touches.Clear();
                    touches.AddRange(pendingTouches);
                    pendingTouches.Clear();
                }
                return touches;
            }
        }

        public static int touchCount { get { return Touches().Count; } }
        public static Touch GetTouch(int index) { return Touches()[index]; }
        public static float GetAxis(string axisName) { return 0f; }
    }
}
