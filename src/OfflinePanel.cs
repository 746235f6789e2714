/*
 * Offers offline earnings. Show fetches claims from OfflineManager and opens only when there is at
 * least one, then fills the reward group. Claiming adds the items and closes the panel. The video
 * path adds them once in its callback and again through OnClaimClick, so they are granted twice.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OfflinePanel : MonoBehaviour
{
    public UIRewardGroup rewardGroup;

    List<ItemClaim> itemClaims;

    public void Show()
    {
        if (OfflineManager.Instance == null)
        {
            return;
        }
        itemClaims = OfflineManager.Instance.GetItemClaims();
        if (itemClaims == null || itemClaims.Count == 0)
        {
            return;
        }
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        rewardGroup.SetRewards(itemClaims.ToArray());
        SDKManager.Instance.AnalyticVideoEntry( "OfflineDoubleReward");
    }

    public void OnClaimClick()
    {
        Var.AddClaimItems(itemClaims, Umeng.GA.BonusSource.离线收益);
        itemClaims = null;

        gameObject.SetActive(false);
    }

    public void OnAdClaimClick()
    {
        SDKManager.Instance.ShowVideo(() =>
        {
            Var.AddClaimItems(itemClaims, Umeng.GA.BonusSource.离线收益);

            //显示奖励
            ItemConfig config = ItemManager.Instance.GetItem(itemClaims[0].itemId);
            // The tip names only the first claim and its count.
            UICity.instance.ShowTips(string.Format("额外获得：{0}x{1}", config.itemName, itemClaims[0].count));

            OnClaimClick();
        }, "OfflineDoubleReward");


    }

}
