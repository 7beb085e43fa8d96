// Stand-in for UnityEngine.Input (Unity is not available here). The host or a test sets the input
// for the coming frame; presses, releases and touches read for that one frame, as in Unity.
// A touch also moves mouse button 0, as Unity's touch-to-mouse simulation does on a phone.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        C,
        Y,
        Space,
        Escape
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase { get; internal set; }
        internal Vector2 position;
        public Vector2 deltaPosition { get; internal set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly bool[] held = new bool[3];
        static readonly bool[] pressed = new bool[3];
        static readonly bool[] released = new bool[3];
        static bool touching;
        static Touch touch;

        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; }

        public static int touchCount
        {
            get { return touching ? 1 : 0; }
        }

        /// <summary>Throws without a touch, as Unity does.</summary>
        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0)
            {
                throw new ArgumentException("Index out of bounds.");
            }
            return touch;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return held[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return released[button];
        }

        // ---- set by the host and tests ----

        /// <summary>One touch in the coming frame, at pos in screen pixels.</summary>
        public static void SetTouch(TouchPhase phase, Vector2 pos)
        {
            Vector2 last = touching || phase != TouchPhase.Began ? touch.position : pos;
            touch = new Touch { phase = phase, position = pos, deltaPosition = pos - last };
            touching = true;
            SetMouse(0, phase != TouchPhase.Ended, pos);
        }

        /// <summary>Presses (down) or releases a mouse button in the coming frame; moves the pointer to pos.</summary>
        public static void SetMouse(int button, bool down, Vector2 pos)
        {
            mousePosition = new Vector3(pos.x, pos.y, 0f);
            if (down && !held[button])
            {
                pressed[button] = true;
            }
            if (!down && held[button])
            {
                released[button] = true;
            }
            held[button] = down;
        }

        /// <summary>The key reads as pressed down in the coming frame.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void SetAcceleration(Vector3 value)
        {
            acceleration = value;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            Array.Clear(pressed);
            Array.Clear(released);
            touching = false;
        }

        internal static void Clear()
        {
            EndFrame();
            Array.Clear(held);
            mousePosition = default(Vector3);
            acceleration = default(Vector3);
            touch = default(Touch);
        }
    }
}
