/*
 * Builds one prefab instance per ItemClaim under content, resets it to unit scale at local y 0.5,
 * fills it through UIRewardItem when that component exists, and keeps it in rewards.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIRewardGroup : MonoBehaviour
{
    public GameObject itemClaimPrefab;
    public GameObject rewardTipGroup;
    public Transform content;

    private List<GameObject> rewards = new List<GameObject>();

    public void SetRewards(ItemClaim[] itemClaims)
    {
        // The tip group shows only when there is at least one claim.
        if(rewardTipGroup != null)
            rewardTipGroup.SetActive(itemClaims.Length!=0);

        GameObject go = null;
        UIRewardItem rewardItem = null;
        for (int i = 0; i < itemClaims.Length; i++)
        {
            go = Instantiate(itemClaimPrefab, content);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0,0.5f,0);
            rewardItem=go .GetComponent<UIRewardItem>();
            if (rewardItem != null)
            {
                rewardItem .SetData(itemClaims [i ]);
            }
            // Nothing here clears earlier entries, so repeated calls append to content.
            rewards.Add (go );
        }
    }
}
