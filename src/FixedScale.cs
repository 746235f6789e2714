/*
 * In edit mode only, sets each axis to FixeScale divided by parent's scale, so a parent x of 2
 * gives local x 0.5.
 */
using UnityEngine;


[ExecuteInEditMode]
public class FixedScale : MonoBehaviour {

    public GameObject parent;
    public float FixeScale = 1f;
    // Update is called once per frame
    void Update()
    {
        if (!Application.isPlaying)
        {
			transform.localScale = new Vector3 ( FixeScale / parent.transform.localScale.x,FixeScale / parent.transform.localScale.y,FixeScale / parent.transform.localScale.z);
        }
    }
}
