/*
 * Pops a small action menu over a placed building. It scales in with an overshoot and, once open,
 * hides on a world click. Upgrade, remove, rotate and close act on the stored building only after
 * the pop-in has finished.
 */
using UnityEngine;
using DG.Tweening;

public class PopBuildingItemPanel : MonoBehaviour {

    public GameObject upgradeBtn;

    bool aniOver;
    Tweener tweener;

    Building target;

    public void OnShow(Building _target)
    {
        // Upgrade is offered only for BuildingType.Building.
        upgradeBtn.SetActive(_target.buildingConfig.buildingType == BuildingType.Building);

        aniOver = false;

        target = _target;
        Vector3 screenPos = CityManager.Instance.mainCam.WorldToScreenPoint(target.transform.position);
        // The screen point minus half the screen size gives a centre-origin offset: on 1920x1080,
        // a building at (1200, 700) lands at (240, 160).
        transform.localPosition = new Vector3(screenPos.x - Screen.width * 0.5f, screenPos.y - Screen.height * 0.5f, 0);
        transform.localScale = Vector3.zero;
        gameObject.SetActive(true);

        if (tweener != null)
        {
            tweener.Kill();
        }
        tweener = transform.DOScale(Vector3.one, 0.3f);
        tweener.SetEase(Ease.OutBack);
        tweener.OnComplete(() =>
        {
            aniOver = true;
            MapInputManager.onClick3DWorld += OnHide;
        });
    }


    public void OnHide()
    {
        // Hide is subscribed only after the pop-in ends, and removing a handler that was never
        // added has no effect.
        MapInputManager.onClick3DWorld -= OnHide;

        tweener = transform.DOScale(Vector3.zero, 0.3f);
        tweener.SetEase(Ease.InBack);
        tweener.OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }


    public void OnUpgradeClick()
    {
        if (!aniOver)
        {
            return;
        }
        UICity.instance.UpgradeBuilding(target);
        OnHide();

    }

    public void OnDetroyClick()
    {
        if (!aniOver)
        {
            return;
        }
        // Remove and rotate leave the menu open.
        UICity.instance.RemoveBuilding(target);
    }

    public void OnRotateClick()
    {
        if (!aniOver)
        {
            return;
        }
        UICity.instance.RotateBuilding(target);
    }

    public void OnCloseClick()
    {
        if (!aniOver)
        {
            return;
        }
        Debug.Log("OnCloseClick");
        OnHide();

    }
}
