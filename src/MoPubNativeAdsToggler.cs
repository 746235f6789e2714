/*
 * Outside play mode, hides this object from the editor's hierarchy and inspector and deactivates
 * its direct children; in play mode, Awake disables the component.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MoPubNativeAdsToggler : MonoBehaviour {
	void Awake () {
		if (Application.isPlaying)
		{
			this.enabled = false;
		}
	}

	void Update () {
		gameObject.hideFlags = HideFlags.HideInHierarchy | HideFlags.HideInInspector;
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}
	}
}
