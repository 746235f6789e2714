/*
 * Tutorial speech bubble: ShowDilalog pops it in by scaling from zero to one over half a second,
 * then types the text over one second; Hide shrinks it and deactivates it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GuideDialogGroup : MonoBehaviour
{
    public Text desTxt;

    /// <summary>
    /// 展示文本
    /// </summary>
    /// <param name="text"></param>
    public void ShowDilalog(string text)
    {
        // Null or empty text hides the bubble instead of showing it.
        if (string.IsNullOrEmpty(text))
        {
            Hide();
            return;
        }

        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        //为文本赋值
        desTxt.text = "";
        //更新整个dialog的显示
        this.transform.localScale = Vector3.zero;
        // Killing running tweens stops a pending Hide from deactivating the bubble after it has
        // been shown again.
        this.transform.DOKill();
        this.transform.DOScale(Vector3.one, 0.5f).onComplete = () =>
        {
            desTxt.DOText(text, 1);
        };
    }

    public void Hide()
    {
        this.transform.DOScale(Vector3.zero, 0.3f).onComplete = () =>
        {
            this.gameObject.SetActive(false);
        };
    }
}
