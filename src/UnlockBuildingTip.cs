/*
 * Shows an unlocked item as a one-count reward cell while swapping ads: Show activates the object,
 * shows the feed and hides the banner; Hide reverses both and deactivates.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UnlockBuildingTip : MonoBehaviour
{
    public UIRewardItem item; 

    //公共
    public void Show(int itemId)
    {
        if (!gameObject.activeSelf)
            gameObject.SetActive(true);

        if (item != null)
        {
            item.SetData( new ItemClaim() { itemId = itemId, count = 1 });
        }
        SDKManager.Instance.ShowFeed();

        SDKManager .Instance .HideBanner ();
    }

    public void Hide()
    {
        SDKManager.Instance.HideFeed();
        SDKManager.Instance.ShowBanner();
        gameObject.SetActive(false);
    }
}
