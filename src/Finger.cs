using UnityEngine;

/// <summary>
/// Definition of finger during a gesture.
/// </summary>
public class Finger  : BaseFinger
{
	public float			 startTimeAction;				// Time when the finger pressed the screen
	public Vector2 			 oldPosition;					// Previous position, used for calculate deltaPosition
	public int				 tapCount;						// The number of taps
	public TouchPhase 		 phase;							// Touch Phase of the finger
	/// <summary>
	/// Gesture and swipe fields use EasyTouch's own enums, so values follow that library.
	/// </summary>
	public EasyTouch.GestureType   	 gesture;						// The type of gesture performed with the finger (None is not other gesture)
	public EasyTouch.SwipeDirection 	 oldSwipeType;					// Old swip
}
