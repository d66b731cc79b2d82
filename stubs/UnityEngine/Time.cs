// Stand-in for UnityEngine.Time, Screen, Input and GUI (Unity engine): the frame clock Engine.Tick advances, a fixed 1080x1920 screen, the mouse the host sets, and IMGUI buttons pressed by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_Realtime;
        private static float s_TimeScale = 1f;

        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)s_Realtime; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * s_TimeScale;
            s_Time += deltaTime;
            s_Realtime += dt;
        }

        internal static void ResetClock()
        {
            s_Time = 0;
            s_Realtime = 0;
            s_TimeScale = 1f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }

    // Mouse button 0 only. The host or a test calls SetMouse between frames; the next Tick computes
    // the down/up edges.
    public static class Input
    {
        private static Vector3 s_MousePosition;
        private static bool s_Pressed;
        private static bool s_WasPressed;
        private static bool s_Down;
        private static bool s_Up;
        private static bool s_Held;

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        // Stand-in only: where the pointer is (screen pixels) and whether button 0 is pressed.
        public static void SetMouse(Vector3 screenPosition, bool pressed)
        {
            s_MousePosition = screenPosition;
            s_Pressed = pressed;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_Down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_Up;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_Held;
        }

        internal static void NextFrame()
        {
            s_Down = s_Pressed && !s_WasPressed;
            s_Up = !s_Pressed && s_WasPressed;
            s_Held = s_Pressed;
            s_WasPressed = s_Pressed;
        }

        internal static void ResetState()
        {
            s_MousePosition = Vector3.zero;
            s_Pressed = s_WasPressed = s_Down = s_Up = s_Held = false;
        }
    }

    public static class GUI
    {
        private static readonly List<string> s_Presses = new List<string>();

        // True once for each press queued for a button with this text.
        public static bool Button(Rect position, string text)
        {
            return s_Presses.Remove(text);
        }

        // Stand-in only: the next OnGUI pass that draws a button with this text sees it pressed.
        public static void QueuePress(string text)
        {
            s_Presses.Add(text);
        }

        internal static void ResetPresses()
        {
            s_Presses.Clear();
        }
    }
}
