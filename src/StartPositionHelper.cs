/*
 * While the editor is not playing, it keeps this object at a corner offset of the board and snaps
 * its children to whole x and z positions.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StartPositionHelper : MonoBehaviour
{
    public GameObject board;

    void Update()
    {
        if (!Application.isPlaying)
        {
            // Uses minus half the board's x and z scale; for example, a board scaled 10 by 8 gives
            // the local position (-5, 0, -4).
            transform.localPosition = new Vector3(-board.transform.localScale.x * 0.5f, 0, -board.transform.localScale.z * 0.5f);

            foreach (Transform t in transform)
            {
                // Only the direct children are snapped, and FloorToInt rounds down, so 2.7 becomes
                // 2 and -0.3 becomes -1.
                t.transform.localPosition = new Vector3(Mathf.FloorToInt(t.transform.localPosition.x), t.transform.localPosition.y, Mathf.FloorToInt(t.transform.localPosition.z));
            }
        }

    }
}
