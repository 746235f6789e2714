/*
 * Spins the progress circle forever at constant speed, adding a -360 degree local Z turn every 1.2
 * seconds from Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PurchasesLoadingController : MonoBehaviour
{
    public Image progressCircle;
    public Text titleLabel;

    void Start() {
        this.progressCircle.gameObject.transform.DOLocalRotate(new Vector3(0, 0, -360f ), 1.2f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }
}
