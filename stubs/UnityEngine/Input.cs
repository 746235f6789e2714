// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode: touches and keys fed by the host frame by frame; the mouse follows the first touch.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape = 27,
        S = 115
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Touch[] touches => (Touch[])current.Clone();
        public static int touchCount => current.Length;
        // A phone has no mouse: as in Unity, the first touch stands in for it.
        public static Vector3 mousePosition => current.Length > 0 ? current[0].position : Vector2.zero;

        public static Touch GetTouch(int index) => current[index];
        public static bool GetMouseButton(int button) => button == 0 && current.Length > 0;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && current[0].phase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => GetMouseButton(button) && current[0].phase == TouchPhase.Ended;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        public static void SetTouches(params Touch[] touches)
        {
            current = touches ?? new Touch[0];
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void EndFrame()
        {
            keysDown.Clear();
        }
    }
}
