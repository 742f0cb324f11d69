// Stand-in for Unity's Input, Touch, KeyCode, Screen and SleepTimeout: a phone's single finger (seen as
// mouse button 0 and as touch 0), the arrow keys, the accelerometer and the screen size, all fed by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { LeftArrow, RightArrow }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        struct PointerState { public Vector3 position; public bool held; }

        // What the host set, applied at the start of a frame; at most one press or lift per frame.
        static readonly List<PointerState> pending = new List<PointerState>();
        static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Vector3 position;
        static bool held, down, up;
        static Vector2 move;

        public static Vector3 mousePosition => position;
        public static Vector3 acceleration { get; private set; }
        public static int touchCount => held ? 1 : 0;

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKey(KeyCode key) => keys.Contains(key);

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchCount) throw new ArgumentException("Index out of bounds.");
            return new Touch { position = position };
        }

        /// <summary>"Mouse X"/"Mouse Y": the pointer's move this frame in pixels times 0.1.</summary>
        public static float GetAxisRaw(string axisName)
        {
            if (axisName == "Mouse X") return move.x;
            if (axisName == "Mouse Y") return move.y;
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        /// <summary>Host: puts the finger at a screen point (pixels, (0,0) bottom-left), touching or not.
        /// A press or a lift shows as GetMouseButtonDown/Up during the next frame only; a press and a
        /// lift set before one frame are spread over two frames.</summary>
        public static void SetPointer(Vector3 screenPosition, bool held)
        {
            var s = new PointerState { position = new Vector3(screenPosition.x, screenPosition.y, 0), held = held };
            if (pending.Count > 0 && pending[pending.Count - 1].held == held) pending[pending.Count - 1] = s;
            else pending.Add(s);
        }

        /// <summary>Host: holds or lets go of a key, from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held) pendingKeys.Add(key); else pendingKeys.Remove(key);
        }

        /// <summary>Host: tilts the phone.</summary>
        public static void SetAcceleration(Vector3 a) { acceleration = a; }

        internal static void BeginFrame()
        {
            keys.Clear();
            keys.UnionWith(pendingKeys);
            if (pending.Count == 0) { move = Vector2.zero; return; }
            PointerState s = pending[0];
            pending.RemoveAt(0);
            down = s.held && !held;
            up = !s.held && held;
            // A finger landing is not a move.
            move = down ? Vector2.zero : new Vector2((s.position.x - position.x) * 0.1f, (s.position.y - position.y) * 0.1f);
            position = s.position;
            held = s.held;
        }

        internal static void EndFrame() { down = up = false; move = Vector2.zero; }

        internal static void Reset()
        {
            pending.Clear(); pendingKeys.Clear(); keys.Clear();
            position = Vector3.zero; held = down = up = false; move = Vector2.zero;
            acceleration = Vector3.zero;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
        }
    }

    /// <summary>The screen size is the host's setting and outlives Engine.Reset().</summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;

        /// <summary>Host: sets the screen size in pixels.</summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static partial class Engine
    {
        static partial void BeginFrameInput() { Input.BeginFrame(); }
        static partial void EndFrameInput() { Input.EndFrame(); }
        static partial void ResetInput()
        {
            Input.Reset();
            Pointer.Reset();
            TouchScreenKeyboard.Reset();
            AndroidJavaObject.Reset();
        }
    }
}
