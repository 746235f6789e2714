/*
 * In edit mode only, sets x and y to FixeScale divided by parent_X_Y's matching scale and copies z
 * from parent_Z.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixedScale_Y_X : MonoBehaviour
{
	public GameObject parent_X_Y;

	public GameObject parent_Z;

	public float FixeScale = 1f;

	private void Update()
	{
		if (!Application.isPlaying)
		{
			transform.localScale = new Vector3(FixeScale / parent_X_Y.transform.localScale.x, FixeScale / parent_X_Y.transform.localScale.y, parent_Z.transform.localScale.z);
		}
	}
}
