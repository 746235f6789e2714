/*
 * Slides a panel between two local positions with DOTween and blocks hiding until the slide-in has
 * finished. Show resets to originalPos and tweens to tweenPos, then marks the animation done and
 * may hook Hide to 3D-world clicks. Hide unhooks, slides back, deactivates the object and reports
 * to UICity.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class BasePanel : MonoBehaviour
{
    [UniName("渐进目标位置")]
    public Vector3 tweenPos;
    [UniName("渐出目标位置")]
    public Vector3 originalPos;

    internal bool AniComplete;
    internal bool hideOnTouch3DWorld = true;

    public virtual void Show()
    {
        AniComplete = false;
        gameObject.SetActive(true);
        transform.localPosition = originalPos;
        // hideOnTouch3DWorld is read here, when the 0.35 s tween completes, not at the moment Show
        // is called.
        transform.DOLocalMove(tweenPos, 0.35f).onComplete = () =>
        {
            AniComplete = true;
            if (hideOnTouch3DWorld)
            {
                MapInputManager.onClick3DWorld += Hide;
            }
        };
    }

    public virtual void UpdatePanel()
    {

    }

    public virtual void Hide()
    {
        if (!AniComplete)
        {
            return;
        }
        if (hideOnTouch3DWorld)
        {
            MapInputManager.onClick3DWorld -= Hide;
        }

        if(transform == null)
        {
            return;
        }
        transform.DOLocalMove(originalPos, 0.25f).onComplete =()=>
        {
            if (gameObject)
            {
                gameObject.SetActive(false);
                UICity.instance.OnPanelHide(this);
            }
        }; 
    }

    public virtual void OnHide()
    {

    }
}
