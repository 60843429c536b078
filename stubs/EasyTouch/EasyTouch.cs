// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): plain, the touch screen is the device's; the touch events src subscribes to, raised by the host with FireTouchStart/Down/Up.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>What a touch handler receives.</summary>
    public class Gesture
    {
        /// <summary>Screen position of the finger, in pixels.</summary>
        public Vector2 position;
        /// <summary>Fingers on the screen.</summary>
        public int touchCount;
        /// <summary>Seconds since the finger touched down.</summary>
        public float actionTime;
    }

    /// <summary>Handlers and the long-tap time are cleared on EngineHost.Reset.</summary>
    public static class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;

        static EasyTouch() { EngineHost.OnReset(Clear); }

        /// <summary>Seconds a finger must stay down to make a long tap (1 by default).</summary>
        public static float longTapTime { get; private set; } = 1f;

        public static void SetLongTapTime(float time) { longTapTime = time; }

        /// <summary>Host side: a finger lands at the position.</summary>
        public static void FireTouchStart(Vector2 position, int touchCount = 1)
        {
            On_TouchStart?.Invoke(new Gesture { position = position, touchCount = touchCount });
        }

        /// <summary>Host side: a finger held at the position for actionTime seconds (EasyTouch raises this each frame while the finger is down).</summary>
        public static void FireTouchDown(Vector2 position, float actionTime, int touchCount = 1)
        {
            On_TouchDown?.Invoke(new Gesture { position = position, touchCount = touchCount, actionTime = actionTime });
        }

        /// <summary>Host side: the finger lifts at the position after actionTime seconds down.</summary>
        public static void FireTouchUp(Vector2 position, float actionTime, int touchCount = 1)
        {
            On_TouchUp?.Invoke(new Gesture { position = position, touchCount = touchCount, actionTime = actionTime });
        }

        static void Clear()
        {
            On_TouchStart = null;
            On_TouchDown = null;
            On_TouchUp = null;
            longTapTime = 1f;
        }
    }
}
