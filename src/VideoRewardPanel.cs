/*
 * Offers one minute of the city's coin output in return for watching a rewarded video. Show
 * computes and displays the amount. The video callback grants that stored amount as coins and
 * hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoRewardPanel : MonoBehaviour
{
    float totalReward;
    public Text rewardTxt;
    public void Show()
    {
        gameObject.SetActive(true);
        // The reward is fixed when the panel opens, so production changes while it is open do not
        // change what is granted.
        totalReward = CaculateReward();
        rewardTxt.text = "x" + totalReward.ToString("f2");
        SDKManager.Instance.AnalyticVideoEntry("Video2Currency");
    }

    private float CaculateReward()
    {
        int length = CityManager.Instance.cityData.buildingDatas.Count;
        BuildingData item = null;
        float sum = 0;
        for (int i = 0; i < length; i++)
        {
            item = CityManager.Instance.cityData.buildingDatas[i];
            if (item.target.buildingConfig.buildingType == BuildingType.Ornament ||
                item.target.buildingConfig.buildingType == BuildingType.Buff ||
                item.tmpData)
            {
                continue;
            }
            sum += item.GetCyclePerSecond().currencyNum;
        }
        // Per-second output of the producing buildings times 60. Buildings making 1.5 and 2.5 per
        // second give 240, shown as x240.00.
        sum *= 60;
        return sum;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnVideoBtnClick()
    {
        SDKManager.Instance.ShowVideo(() =>
        {
            Var.addItemCount(ConstGameData.COIN_ITEM_ID, totalReward, Umeng.GA.BonusSource.视频奖励);
            Hide();
        }, "Video2Currency");

    }

    public void OnCloseBtnClick()
    {
        Hide();
    }
}
