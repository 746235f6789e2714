/*
 * Pans the camera with single-finger drags reported by MapInputManager, keeping the last pointer
 * position between events. On each move, the camera shifts by the ground-plane offset between the
 * old and new pointer. It is then pulled back so the ground point at the screen centre stays
 * inside the x and z box spanned by the map's four corner markers.
 */
using UnityEngine;

/// <summary>
/// 城市主摄像机：单指拖动平移地图，不超出地图四角
/// </summary>
public class NewCameraFollow : MonoBehaviour
{
    private Camera cam;
    /// <summary>
    /// DisableDrag only stops panning, so lastPos keeps updating and re-enabling does not make the
    /// camera jump.
    /// </summary>
    private bool canDrag = true;
    private Vector2 lastPos;

    void Awake()
    {
        cam = GetComponent<Camera>();
        MapInputManager.onMouseDown += OnInputMouseDown;
        MapInputManager.onMouseMove += OnInputMouseMove;
    }

    void OnDestroy()
    {
        MapInputManager.onMouseDown -= OnInputMouseDown;
        MapInputManager.onMouseMove -= OnInputMouseMove;
    }

    public void DisableDrag()
    {
        canDrag = false;
    }

    public void EnableDrag()
    {
        canDrag = true;
    }

    void OnInputMouseDown(Vector2 pos)
    {
        lastPos = pos;
    }

    void OnInputMouseMove(Vector2 pos)
    {
        if (canDrag)
        {
            // The map point under the finger stays under it.
            transform.position += GroundPoint(lastPos) - GroundPoint(pos);
            Vector3 center = GroundPoint(new Vector2(Screen.width / 2f, Screen.height / 2f));
            // Extremes start at the opposite limits, so the first corner sets all four.
            float minX = float.MaxValue, maxX = float.MinValue, minZ = float.MaxValue, maxZ = float.MinValue;
            TileMapManager map = TileMapManager.Instance;
            foreach (Transform corner in new Transform[] { map.BL, map.TL, map.BR, map.TR })
            {
                minX = Mathf.Min(minX, corner.position.x);
                maxX = Mathf.Max(maxX, corner.position.x);
                minZ = Mathf.Min(minZ, corner.position.z);
                maxZ = Mathf.Max(maxZ, corner.position.z);
            }
            // The map point at the screen's centre stays within the corner markers.
            transform.position += new Vector3(Mathf.Clamp(center.x, minX, maxX) - center.x, 0, Mathf.Clamp(center.z, minZ, maxZ) - center.z);
        }
        lastPos = pos;
    }

    /// <summary>
    /// Where the ray through a screen point meets the map's plane.
    /// </summary>
    Vector3 GroundPoint(Vector2 pos)
    {
        Ray ray = cam.ScreenPointToRay(pos);
        // Solves origin.y + t * direction.y = plane height for t. For example, origin y 10, plane
        // y 0 and direction y -0.5 give t = 20, a point 20 units along the ray.
        return ray.origin + ray.direction * ((TileMapManager.Instance.BL.position.y - ray.origin.y) / ray.direction.y);
    }
}
