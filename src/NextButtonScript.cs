/*
 * Starts an endless DOTween pulse that shrinks the content object to 92.5% and back.
 */
using DG.Tweening;
using UnityEngine;

public class NextButtonScript : MonoBehaviour
{
    public GameObject content;

    public void animate()
    {
        this.content.transform.DOScale(new Vector3(0.925f, 0.925f, 0.925f),0.5f).SetEase(Ease.InOutSine, 1f, 2.3f).SetLoops(-1, LoopType.Yoyo);
    }
}
