/*
 * Turns mouse input in the Windows and macOS editors, and touch input everywhere else, into static
 * events for down, move, up, click, long press, pinch zoom and taps on the 3D world. Each frame,
 * Update runs the pointer state machine first and the world-tap check second. isMouseDown,
 * mousePosition and mouseDownPosition carry state between frames. MouseDown records the start,
 * MouseMove tracks movement and times a still press, and MouseUp raises the up event plus a click
 * when the release lands near the start.
 */
using System.Collections.Generic;
using UnityEngine;

//移动端输入和PC端输入
public class MapInputManager : MonoBehaviour
{
    /// <summary>
    /// These events are static, so listeners need no reference to the component; each one is
    /// checked for null before it is invoked.
    /// </summary>
    public static System.Action<Vector2> onMouseDown;
    public static System.Action<Vector2> onMouseUp;
    public static System.Action<Vector2> onMouseMove;
    public static System.Action<Vector2> onMouseClick;
    public static System.Action<Vector2> onMouseLongPress;
    public static System.Action<float> onCameraZoomUpdate;
    public static System.Action onClick3DWorld;


    Vector2 mousePosition = Vector2.zero;
    private Vector2 mouseDownPosition = Vector2.zero;
    private bool isMouseDown;
    private Touch oldTouch1;
    private Touch oldTouch2;
    /// <summary>
    /// The number of seconds the pointer must stay exactly still before the long-press event fires.
    /// </summary>
    const float longPressTime = 0.5f;
    bool onLongPress;
    float pressTime;
    private void Update()
    {
        CheckMouseAction();
        CheckIfTouch3DWorld();
    }


    /// <summary>
    /// 用于检测是否点中了UI  
    /// </summary>  
    public bool IsPointerOverUIObject(Vector2 screenPosition)
    {
        //实例化点击事件  
        UnityEngine.EventSystems.PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        //将点击位置的屏幕坐标赋值给点击事件  
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);
        // All UI raycast hits at the point are collected, and any hit at all counts as being over
        // UI.
        List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
        //向点击处发射射线  
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        //将点击到的UI存储到泛型列表中  
        return results.Count > 0;
    }

    /// <summary>
    /// Combines the event system's per-finger check with a full UI raycast at the first touch, so
    /// either check reporting UI counts. Callers must ensure at least one touch exists.
    /// </summary>
    bool CheckIfTouchUIMobile()
    {
        //如果你是 Android或者 ios平台  
        Touch touch = Input.touches[0];
        return UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(touch.fingerId) || IsPointerOverUIObject(touch.position);
    }

    void CheckIfTouch3DWorld()
    {
        //如果你是 Android或者 ios平台  
        if (Var.IsMobile())
        {
            if (Input.touchCount > 0)
            {
                // Only the first frame of the first touch counts, so holding a finger down does
                // not repeat the event.
                if (Input.touches[0].phase == TouchPhase.Began && !CheckIfTouchUIMobile())
                {
                    if (onClick3DWorld != null)
                    {
                        onClick3DWorld.Invoke();
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
                {
                    if (onClick3DWorld != null)
                    {
                        onClick3DWorld.Invoke();
                    }
                }
            }
        }
    }

    void CheckMouseAction()
    {
        // Only the editor uses the mouse path; a standalone desktop build falls through to the
        // touch branch.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            // When the pointer is over UI, the whole frame is skipped, releases included.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject())
            {
                return;
            }

            // The move check runs before down and up handling. On the press frame isMouseDown
            // still holds its earlier value, and on the release frame one last move is processed.
            if (Input.GetMouseButton(0)&& isMouseDown)
            {

                MouseMove();
            }

            if (Input.GetMouseButtonDown(0))
            {
                mousePosition = Input.mousePosition;
                MouseDown();
            }
            else if (Input.GetMouseButtonUp(0) && isMouseDown)
            {
                MouseUp();
            }
        }
        else
        {
            if (Input.touchCount > 0)
            {
                if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return;
                }

                if (Input.touchCount == 2)
                {
                    Touch newTouch1 = Input.GetTouch(0);
                    Touch newTouch2 = Input.GetTouch(1);
                    // When the second finger lands, both touches are stored as the baseline and no
                    // zoom is sent that frame.
                    if (newTouch2.phase == TouchPhase.Began)
                    {
                        oldTouch2 = newTouch2;
                        oldTouch1 = newTouch1;
                        return;
                    }

                    //计算老的两点距离和新的两点间距离，变大要放大模型，变小要缩放模型
                    float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                    float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);

                    //两个距离之差，为正表示放大手势， 为负表示缩小手势
                    float offset = newDistance - oldDistance;

                    // Half the change in finger distance is sent; fingers moving from 200 to 260
                    // pixels apart send 30, and fingers closing to 140 send -30.
                    ZoomUpdate(offset * 0.5f);

                    oldTouch1 = newTouch1;
                    oldTouch2 = newTouch2;
                }
                else if (Input.touchCount == 1)
                {
                    // As in the editor branch, the move runs before the phase checks; Ended or
                    // Canceled raises MouseUp without checking isMouseDown.
                    if (isMouseDown)
                    {
                        MouseMove();
                    }

                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        mousePosition = Input.GetTouch(0).position;
                        MouseDown();
                    }
                    else if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
                    {
                        MouseUp();
                    }
                }
            }
        }
    }

    void ZoomUpdate(float delta)
    {
        if (onCameraZoomUpdate != null)
        {
            onCameraZoomUpdate.Invoke(delta);
        }
    }

    void MouseClick()
    {
        if (onMouseClick != null)
        {
            onMouseClick.Invoke(mousePosition);
        }
    }

    /// <summary>
    /// Reads the current pointer only when a move listener exists; otherwise newMousePosition stays
    /// zero and is compared as zero. A changed position fires the event and becomes mousePosition.
    /// An unchanged position adds frame time toward a long press, which fires once per press
    /// because onLongPress then blocks further timing.
    /// </summary>
    void MouseMove()
    {
        Vector2 newMousePosition = Vector2.zero;
        if (onMouseMove != null)
        {
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                newMousePosition = Input.mousePosition;
            }
            else
            {
                newMousePosition = Input.GetTouch(0).position;
            }
            if (newMousePosition != mousePosition)
            {
                onMouseMove.Invoke(newMousePosition);
            }
        }

        if (!onLongPress && newMousePosition == mousePosition)
        {
            pressTime += Time.deltaTime;
            if (pressTime >= longPressTime)
            {
                LongMousePress();
            }
            return;
        }
        mousePosition = newMousePosition;
    }

    /// <summary>
    /// Reports where the press began rather than the current position, and resets the timer.
    /// </summary>
    void LongMousePress()
    {
        pressTime = 0;
        onLongPress = true;
        if (onMouseLongPress != null)
        {
            onMouseLongPress.Invoke(mouseDownPosition);
        }
    }

    void MouseDown()
    {
        mouseDownPosition = mousePosition;
        isMouseDown = true;
        onLongPress = false;
        pressTime = 0;
        if (onMouseDown != null)
        {
            onMouseDown.Invoke(mouseDownPosition);
        }
    }

    void MouseUp()
    {
        onLongPress = false;
        isMouseDown = false;
        if (onMouseUp != null)
        {
            onMouseUp.Invoke(mousePosition);
        }

        // A release counts as a click when the last tracked position is non-zero and less than 10
        // pixels from the press start. For example, down at (100,100) and up at (106,108) are
        // exactly 10 apart, so that is not a click.
        if (mousePosition != Vector2.zero && (mousePosition == mouseDownPosition || Vector2.Distance(mousePosition, mouseDownPosition) < 10))
        {
            MouseClick();
        }
    }
}
