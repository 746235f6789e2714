/*
 * One entry in the upgrade list, bound to a BuildingData by Init. A paid upgrade goes through
 * data.Upgrade, which reports whether it succeeded. On success, DoUpgrade upgrades the building
 * object, moves the camera to it, plays a sound and refreshes the texts. After every
 * freeUpgradeClickCount upgrades on this item, the next one becomes free behind a rewarded video.
 * UpdateUI also runs on each currency change while the item is enabled.
 */
using UnityEngine.UI;
using UnityEngine;
using Sirenix.OdinInspector;

public class UIUpgradeItem : MonoBehaviour
{
    public int index;
    [UniName("建筑Icon")]
    public Image icon;
    [UniName("升级消耗")]
    public Text price;
    [UniName("建筑名")]
    public Text buildingName;
    [UniName("建筑等级")]
    public Text level;
    [UniName("产量")]
    public Text cycleCount;
    [UniName("星级品质")]
    public UIStarQualityGroup starGroup;
    [UniName("升级进度")]
    public Image upgradeProgress;
    [UniName("升级按钮")]
    public Button upgradeBtn;
    public Button disableUpgradeBtn;
    [UniName("免费升级提示")]
    public GameObject freeUpgradeGroup;
    [UniName("升级x次后免费升级")]
    public int freeUpgradeClickCount = 10;

    bool isFree = false;
    /// <summary>
    /// Counts upgrades made through this item since the last free one. It lives on the item, so it
    /// starts again at 0 whenever the panel recreates its items.
    /// </summary>
    int upgradeNum = 0;
    BuildingData data;

    public void Clear()
    {
        icon.sprite = null;
        icon.overrideSprite = null;
        data = null;
    }

    void OnEnable()
    {
        EventDispatcher.AddEventListener(CurrencyChangeEvent.EVENT_NAME, UpdateUI);
    }

    void OnDisable()
    {
        EventDispatcher.RemoveEventListener(CurrencyChangeEvent.EVENT_NAME, UpdateUI);
    }

    public void Init(BuildingData _data)
    {
        data = _data;
        buildingName.text = data.target.buildingConfig.buildingName;
        starGroup.SetQuality(data.target.upgradeConfig.quality);
        icon.overrideSprite = Resources.Load<Sprite>(ConstGameData.BUILDING_IMG_PATH + data.buildingId);
        level.text = "";
        cycleCount.text = "";
        UpdateUI();
    }

    void SetUpgradeFree()
    {
        upgradeNum = 0;
        isFree = true;
        SDKManager.Instance.AnalyticVideoEntry("FreeUpgrade");
    }

    public void OnUpgradeClick()
    {
        if (isFree)
        {
            // The free path raises data.level directly instead of calling data.Upgrade, so no
            // currency is spent. The change happens only if the video callback runs.
            SDKManager.Instance.ShowVideo(() =>
           {
               //升级
               data.level++;
               isFree = false;
               DoUpgrade();
           }, "FreeUpgrade");
        }
        else
        {
            bool upgradeComplete = data.Upgrade();
            if (!upgradeComplete)
            {
                Debug.Log("货币不足，升级失败！");
                UICity.instance.ShowTips("金币不足!", true);
            }
            else
            {
                DoUpgrade();
            }
        }
    }

    void DoUpgrade()
    {
        data.target.Upgrade();
        CityManager.Instance.MoveCameraToTargetPos(data.target.transform.position);
        if (null != SoundSingleton.Instance)
        {
            SoundSingleton.Instance.playSound("gem_reward_count", false, 10f);
        }
        // With the default of 10, the tenth upgrade makes the next one free. The free upgrade
        // itself counts as the first of the next 10, because SetUpgradeFree zeroed the counter
        // before this increment.
        upgradeNum++;
        if (upgradeNum >= freeUpgradeClickCount)
        {
            SetUpgradeFree();
        }
        UpdateUI();
    }

    public void UpdateUI(IEvent e = null)
    {
        var perSecond = data.GetCyclePerSecond();
        // Production is shown per second with two decimals; for example, 1.5 shows as 1.50/秒.
        cycleCount.text = perSecond.currencyNum.ToString("f2") + "/秒";
        level.text = "等级:" + data.level + "";
        // The CURRENCY_NOT_ENOUGH case leaves isFree as it was: a free upgrade needs no currency.
        switch (data.upgradeState)
        {
            // When the upgrade is affordable, a pending free upgrade still shows its badge, and a
            // click takes the video path.
            case BuildingUpgradeSate.OK: //可升级
                {
                    upgradeBtn.gameObject.SetActive(true);
                    disableUpgradeBtn.gameObject.SetActive(false);
                    price.text = data.GetUpgradeCost().currencyNum.ToString();
                    freeUpgradeGroup.SetActive(isFree);
                    break;
                }
            case BuildingUpgradeSate.MAX_LEVLE: //满级
                {
                    // At max level, any pending free upgrade is dropped and only the disabled
                    // button shows.
                    upgradeBtn.gameObject.SetActive(false);
                    disableUpgradeBtn.gameObject.SetActive(true);
                    freeUpgradeGroup.SetActive(false);
                    isFree = false;
                    price.text = "已满级";
                    break;
                }
            case BuildingUpgradeSate.CURRENCY_NOT_ENOUGH: //货币不足
                {
                    upgradeBtn.gameObject.SetActive(isFree);
                    disableUpgradeBtn.gameObject.SetActive(!isFree);
                    price.text = data.GetUpgradeCost().currencyNum.ToString();
                    freeUpgradeGroup.SetActive(isFree);
                    break;
                }
        }
    }
}
