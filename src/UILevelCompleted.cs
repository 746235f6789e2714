/*
 * Runs the level-complete screen. OnLevelComplete plays the entry animation and turns the level's
 * non-zero drop items, plus any blueprint drop, into claims of one each. It grants them at once
 * and shows them in rewardGroup. The same itemClaims list is kept so that OnVideoClaimClick can
 * grant it a second time after a rewarded video and then move on to the next level. isloadingad
 * blocks repeat presses until the app regains focus.
 */
using System;
using System.Collections.Generic;
using static Umeng.GA;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UILevelCompleted : MonoBehaviour
{
    public UIRewardGroup rewardGroup;

    public Image topRibbon;
    public Button nextButton;
    public Button removeAdsButton;
    public ParticleSystem confetiRain;

    public GameObject videoBtn;

    private List<ItemClaim> itemClaims;
    private bool isloadingad = false;

    public void animate()
    {
        removeAdsButton.gameObject.SetActive(false);

        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(nextButton.gameObject);


        bool showRemoveAdsButton = false;

        // Only the next button is in the list, so with i = 0 it waits 0.5 + 1.0 = 1.5s, then
        // scales up from zero over 0.5s.
        for (int i = 0; i < buttons.Count; i++)
        {
            // go is declared inside the loop, so each callback captures its own button rather than
            // the last one.
            GameObject go = buttons[i];

            go.transform.localScale = Vector3.zero;
            Sequence mySequence = DOTween.Sequence();
            float delay = 0.5f + 0.02f * i;
            if (go == nextButton.gameObject)
            {
                delay += 1.0f;
            }

            mySequence.AppendInterval(delay);
            mySequence.Append(go.transform.DOScale(1, 0.5f).SetEase(Ease.OutElastic, 1, 0.65f));
            // showRemoveAdsButton stays false here, so the next button's own animation always runs
            // once the button has grown.
            mySequence.AppendCallback(() =>
            {
                if (go == nextButton.gameObject && !showRemoveAdsButton)
                {
                    go.GetComponent<NextButtonScript>().animate();
                }
            });
        }

        Vector2 origPos = topRibbon.GetComponent<RectTransform>().anchoredPosition;
        // The ribbon starts at y 0 and springs back to its laid-out y over 0.75s.
        topRibbon.GetComponent<RectTransform>().anchoredPosition = new Vector2(origPos.x, 0);
        topRibbon.GetComponent<RectTransform>().DOAnchorPosY(origPos.y, 0.75f).SetEase(Ease.OutElastic, 1, 0.5f);

        confetiRain.gameObject.SetActive(true);
        confetiRain.Play();
    }

    public void OnLevelComplete()
    {
        this.animate();

        // Passes the stored level minus one, so a stored level of 5 asks about level 4.
        int bluePrintDropId = DropInGameManager.Instance.CanDropBluePrint(Var.getLevel()-1);

        itemClaims = new List<ItemClaim>();
        for (int i = 0;i<GameplayController.Instance.dropItems.Length;i++)
        {
            // Zero entries in dropItems are empty slots and are skipped.
            if (GameplayController.Instance.dropItems[i] != 0)
            {
                itemClaims.Add(new ItemClaim() { itemId = GameplayController.Instance.dropItems[i], count = 1 });
            }
        }
       

        if (bluePrintDropId != 0)
        {
            itemClaims.Add(new ItemClaim() { itemId = bluePrintDropId, count = 1 });
        }

        

        Debug.Log("关卡:"+(Var.getLevel()-1)+", 获取道具数量:"+ itemClaims.Count);
        // Claims are granted here, before any video, so the video path doubles them.
        Var.AddClaimItems(itemClaims, BonusSource.关卡产出);
        rewardGroup.SetRewards(itemClaims.ToArray());

        if (itemClaims == null || itemClaims.Count == 0)
        {
            videoBtn.SetActive(false);
            return;
        }
        // The video offer appears only when at least one item was earned.
        videoBtn.SetActive(true);
        SDKManager.Instance.AnalyticVideoEntry("LevelReward");
    }

    public void OnVideoClaimClick()
    {
        // Ignored while gameplay is loading or while a video request is still pending.
        if (GameplayController.Instance.loading)
        {
            return;
        }
        if (isloadingad)
        {
            return;
        }
        isloadingad = true;
        SDKManager.Instance.ShowVideo(() =>
        {
            // Paid once: the button goes, since coming back from the video clears isloadingad.
            videoBtn.SetActive(false);
            string tips = "额外获得：";

            // Appends one name-and-count pair per claim; for example, a single claim for an item
            // named Brick appends "Brickx1 ".
            for (int i = 0; i < itemClaims.Count; i++)
            {
                ItemConfig config = ItemManager.Instance.GetItem(itemClaims[i].itemId);
                tips += config.itemName + "x" + itemClaims[i].count + " ";
            }

            Var.AddClaimItems(itemClaims, BonusSource.关卡产出);
            GameplayController.Instance.ShowTips(tips, false, 0.5f, () =>
            {
                // Moving to the next level waits until the tip has finished showing.
                GameplayController.Instance.didSelectLevelCompletedNext();
            });
        },"LevelReward");
    }


    void OnDisable ()
    {

    }

    // The video covers the game; coming back from one that failed or was closed unpaid, the
    // button may be pressed again.
    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            isloadingad = false;
        }
    }

    public void refreshRemoveAdsButton()
    {
        // Any return value other than 1 counts as not purchased and shows the button.
        if (Purchaser.didPurchasedNoAds() == 1)
        {
            removeAdsButton.gameObject.SetActive(false);
        }
        else
        {
            removeAdsButton.gameObject.SetActive(true);
        }
    }
}
