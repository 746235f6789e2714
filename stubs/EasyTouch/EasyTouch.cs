// Stand-in for EasyTouch: reads Input.touches each frame and raises simple taps and swipe ends.
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public enum GestureType
    {
        None
    }

    public enum SwipeDirection
    {
        None, Left, Right, Up, Down
    }

    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public static event SimpleTapHandler On_SimpleTap;
    public static event SwipeEndHandler On_SwipeEnd;

    // A touch that moves farther than this (pixels) is a swipe; a tap is shorter than longTapTime.
    const float stationaryTolerance = 15;
    const float longTapTime = 1;

    readonly Dictionary<int, (Vector2 position, float time)> starts = new Dictionary<int, (Vector2 position, float time)>();

    // Nothing is drawn, so no touch lands on a UI object.
    public static bool IsTouchOnUIObject()
    {
        return false;
    }

    void Update()
    {
        foreach (Touch touch in Input.touches)
        {
            int id = touch.fingerId;
            if (touch.phase == TouchPhase.Began)
            {
                starts[id] = (touch.position, Time.time);
                continue;
            }
            if (touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                continue;
            }
            // An end without a seen start counts as a touch that began where and when it ended.
            (Vector2 position, float time) start;
            if (!starts.Remove(id, out start))
            {
                start = (touch.position, Time.time);
            }
            if (touch.phase == TouchPhase.Canceled)
            {
                continue;
            }
            float dx = touch.position.x - start.position.x, dy = touch.position.y - start.position.y;
            Gesture gesture = new Gesture { position = touch.position };
            if (dx * dx + dy * dy > stationaryTolerance * stationaryTolerance)
            {
                if (System.Math.Abs(dx) > System.Math.Abs(dy))
                {
                    gesture.swipe = dx > 0 ? SwipeDirection.Right : SwipeDirection.Left;
                }
                else
                {
                    gesture.swipe = dy > 0 ? SwipeDirection.Up : SwipeDirection.Down;
                }
                if (On_SwipeEnd != null)
                {
                    On_SwipeEnd(gesture);
                }
            }
            else if (Time.time - start.time < longTapTime && On_SimpleTap != null)
            {
                On_SimpleTap(gesture);
            }
        }
    }
}

public class Gesture
{
    public Vector2 position;
    public EasyTouch.SwipeDirection swipe;
}

public class BaseFinger
{
}
