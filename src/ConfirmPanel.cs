/*
 * Pops a confirmation dialog open by scaling its group up from zero over 0.5 s and closes it with
 * a 0.3 s shrink. Confirm runs the stored action before closing, while cancel only closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ConfirmPanel : MonoBehaviour
{

    public Transform tweenGroup;
    public Text descTxt;
  
    System.Action onConfirm;

    public void Show(string desc,  System.Action _onConform)
    {
        this.onConfirm = _onConform;
        this.descTxt.text = desc;
        tweenGroup.localScale = Vector3.zero;
        gameObject.SetActive(true);

        tweenGroup.DOScale(Vector3.one, 0.5f);

    }

    void Hide()
    {
        tweenGroup.DOScale(Vector3.zero, 0.3f).onComplete= () =>
        {
            // The object is deactivated only after the shrink ends.
            gameObject.SetActive(false);
        };
    }

    public void OnCancalClick()
    {
        Hide();
    }

    public void OnConirmClick()
    {
        if(onConfirm != null)
        {
            onConfirm();
        }
        Hide();
    }

}
