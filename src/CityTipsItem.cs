/*
 * Shows a floating tip text that waits, then rises 100 units while fading out over one second.
 * Afterwards it either hides at once, or hides after a further delay and runs a callback. Each
 * Show starts over, cancelling the previous tip's tweens and any pending callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CityTipsItem : MonoBehaviour {

    public Text tipTxt;

    Tween hideTween;
    Tween colorTween;

    System.Action callback;
	
	public void Show(string desc, bool showVideoReward = false, float delaycallback = 0, System.Action _callback = null)
    {
        tipTxt.text = desc;
        tipTxt.color = Color.white;
        transform.localPosition = Vector2.zero;

        gameObject.SetActive(true);
        // A callback still waiting from the last tip must not hide this one.
        StopAllCoroutines();

        if (hideTween != null)
        {
            hideTween.Kill();
        }

        if (colorTween != null)
        {
            colorTween.Kill();
        }

        // Tips wait 3 s before leaving, or 1 s when a video reward panel follows.
        float delay = 3;
        if(showVideoReward)
        {
            delay = 1;
        }

        hideTween = transform.DOLocalMoveY(transform.localPosition.y + 100, 1.0f).SetDelay(delay);
        colorTween = tipTxt.DOColor(new Color(1, 1, 1, 0), 1.0f).SetDelay(delay);
        hideTween.onComplete = () =>
        {
            if(showVideoReward)
            {
                UICity.instance.ShowVideoRewardPanel();
            }

            // _callback is kept only when delaycallback is nonzero; with the default 0 it is
            // dropped and never called.
            if(delaycallback != 0)
            {
                callback = _callback;
                StartCoroutine(DelayCallback(delaycallback));
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        };
    }

    IEnumerator DelayCallback(float delay)
    {
        yield return new WaitForSeconds(delay);
        this.gameObject.SetActive(false);
        if(callback != null)
        {
            callback();
        }
    }
}
