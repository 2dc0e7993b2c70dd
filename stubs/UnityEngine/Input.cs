// Stands in for Unity's Input: touches, mouse, keys, accelerometer and orientation, all set by the host (StandIn).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }
    public enum KeyCode { None, Space }

    /// <summary>
    /// Touch holds only fingerId, position and phase here; Unity's Touch also reports
    /// deltaPosition, tapCount and more.
    /// </summary>
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static List<Touch> touchList = new List<Touch>();
        internal static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3], mouseHeld = new bool[3];
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static bool keyPressedThisFrame;

        public static int touchCount => touchList.Count;
        public static Touch[] touches => touchList.ToArray();
        public static Touch GetTouch(int index) => touchList[index];
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];
        public static bool GetMouseButton(int button) => mouseHeld[button];
        public static Vector3 acceleration { get; internal set; }
        public static DeviceOrientation deviceOrientation { get; internal set; }
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool anyKeyDown => keyPressedThisFrame || mouseDown.Any(d => d);

        /// <summary>What lasts one frame ends: presses and releases, began and moved touches; ended touches go.</summary>
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) mouseDown[i] = mouseUp[i] = false;
            keyPressedThisFrame = false;
            touchList = touchList.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                .Select(t => { t.phase = TouchPhase.Stationary; return t; }).ToList();
        }
    }
}
