/*
 * Shows the OK/Cancel menu for a building awaiting placement confirmation. Show stores the result
 * callback and pops the menu in at the building's screen point. From then on Update keeps the menu
 * over the building each frame, and rotate works only after the pop-in. OK or Cancel reports once,
 * clears the callback and shrinks the menu away.
 */
using UnityEngine;
using DG.Tweening;

public class PopConfirmBuildMenu : MonoBehaviour
{
    bool aniOver;
    Tweener tweener;

    Building target;

    System.Action<bool> resultCallback;

    public void Show(Building _target, System.Action<bool> callback)
    {
        aniOver = false;

        target = _target;
        this.resultCallback = callback;
        Vector3 screenPos = CityManager.Instance.mainCam.WorldToScreenPoint(target.transform.position);
        transform.localPosition = new Vector3(screenPos.x - Screen.width * 0.5f, screenPos.y - Screen.height * 0.5f, 0);
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);

        // Killing the running tween stops a pending hide from deactivating the menu after it has
        // been reopened.
        if (tweener != null)
        {
            tweener.Kill();
        }
        tweener = transform.DOScale(Vector3.one, 0.3f);
        tweener.SetEase(Ease.OutBack);
        tweener.OnComplete(() =>
        {
            aniOver = true;
        });
    }

    void OnDisable()
    {
        // Clearing the flag on deactivation stops Update and rotation until the next pop-in
        // completes.
        aniOver = false;
    }

    void Update()
    {
        if (!aniOver)
        {
            return;
        }
        if(target == null)
        {
            return;
        }
        // Same centre-origin conversion as in Show, repeated every frame so the menu follows the
        // building when it or the camera moves.
        Vector3 screenPos = CityManager.Instance.mainCam.WorldToScreenPoint(target.transform.position);
        transform.localPosition = new Vector3(screenPos.x - Screen.width * 0.5f, screenPos.y - Screen.height * 0.5f, 0);
    }

    public void OnRotateClick()
    {
        if (!aniOver)
        {
            return;
        }
        UICity.instance.RotateBuilding(target);
    }

    /// <summary>
    /// OK and Cancel don't wait for the pop-in; the first of them reports its result and then hides.
    /// </summary>
    public void OnOkClick()
    {
        if (resultCallback != null)
        {
            resultCallback(true);
        }
        resultCallback = null;
        OnHide();

    }

    public void OnCancelClick()
    {
        if (resultCallback != null)
        {
            resultCallback(false);
        }
        resultCallback = null;
        OnHide();
    }

    public void OnHide()
    {
        if (tweener != null)
        {
            tweener.Kill();
        }
        tweener = transform.DOScale(Vector3.zero, 0.3f);
        tweener.SetEase(Ease.InBack);
        tweener.OnComplete(() =>
        {
            gameObject.SetActive(false);
        });

    }
}
