/*
 * In the editor outside play mode, keeps the board's x and z scale at whole numbers, which
 * BoardController.prepare reads as tile counts.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoardScaleHelper : MonoBehaviour
{
    private void Update()
    {
        if (!Application.isPlaying)
        {
            transform.localScale = new Vector3(Mathf.FloorToInt(transform.localScale.x), transform.localScale.y, Mathf.FloorToInt(transform.localScale.z));
        }
    }
}
