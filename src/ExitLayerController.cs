/*
 * Restarts the popup's entrance: kills its tweens, zeroes its scale, then elastically scales it to
 * one over 0.5 seconds.
 */
using DG.Tweening;
using UnityEngine;

public class ExitLayerController : MonoBehaviour
{
	public GameObject popup;

	public GameObject yesButton;

	public GameObject noButton;

	public void prepare()
	{
		popup.transform.DOKill();
		popup.transform.localScale = new Vector3(0, 0, 0);
		popup.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetId(222665).SetEase(Ease.OutElastic, 1, 0.65f);
	}
}
