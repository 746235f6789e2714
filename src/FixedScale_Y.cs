/*
 * In edit mode only, copies parent's x and z scale and sets y to FixeScale divided by parent's y.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixedScale_Y : MonoBehaviour
{
	public GameObject parent;

	public float FixeScale = 1;

	private void Update()
	{
		if (!Application.isPlaying)
		{
			transform.localScale = new Vector3(parent.transform.localScale.x, FixeScale / parent.transform.localScale.y, parent.transform.localScale.z);
		}
	}
}
