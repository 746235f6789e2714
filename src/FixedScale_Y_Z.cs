/*
 * In edit mode only, copies x scale from parent2 and sets y and z to FixeScale over parent's
 * matching axes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixedScale_Y_Z : MonoBehaviour
{
	public GameObject parent;

	public GameObject parent2;

	public float FixeScale = 1f;

	private void Update()
	{
		if (!Application.isPlaying)
		{
			transform.localScale = new Vector3(parent2.transform.localScale.x, FixeScale / parent.transform.localScale.y, FixeScale / parent.transform.localScale.z);
		}
	}
}
