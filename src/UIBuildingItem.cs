/*
 * One slot in the build list. Init binds it to a BuildingBuildConfig and loads the icon by type
 * and id; UpdateUI then sets the button state and texts. UpdateUI runs again on every currency
 * change event while the object is enabled. A click passes the config to the build panel, going
 * through a rewarded video first when isFree is set.
 */
using UnityEngine.UI;
using UnityEngine;

public class UIBuildingItem : MonoBehaviour
{
    public Image icon;
    public Text price;
    public Image lockImg;
    public Text nameTxt;
    public Image currencyIcon;
    public GameObject freeGroup;
    /// <summary>
    /// When set, the price is hidden, the free badge shows and a click goes through a video. It is
    /// cleared in the video callback.
    /// </summary>
    public bool isFree;
    BuildingBuildConfig config;
    Button thisBtn;

    void OnEnable()
    {
        EventDispatcher.AddEventListener(CurrencyChangeEvent.EVENT_NAME, UpdateUI);
    }

    void OnDisable()
    {
        EventDispatcher.RemoveEventListener(CurrencyChangeEvent.EVENT_NAME, UpdateUI);
    }

    public void Clear()
    {
        config = null;
        icon.sprite = null;
        icon.overrideSprite = null;
    }

    public void Init(BuildingBuildConfig _config)
    {
        config = _config;
        // The button is cached here, so UpdateUI (including a call from the currency event) must
        // not run before Init.
        thisBtn = GetComponent<Button>();
        if (config.buildingType == BuildingType.Building)
        {
            icon.overrideSprite = Resources.Load<Sprite>(ConstGameData.BUILDING_IMG_PATH + config.buildingId);
        }
        else if (config.buildingType == BuildingType.Ornament)
        {
            icon.overrideSprite = Resources.Load<Sprite>(ConstGameData.ORNAMENT_IMG_PATH + config.buildingId);
        }
        else if (config.buildingType == BuildingType.Buff)
        {
            // Buff items are paid for with the listed items, so the currency icon is hidden here.
            // UpdateUI sets its visibility again anyway.
            currencyIcon.gameObject.SetActive(false);
            icon.overrideSprite = Resources.Load<Sprite>(ConstGameData.BUFF_IMG_PATH + config.buildingId);
        }
        UpdateUI();
        if (isFree)
        {
            SDKManager.Instance.AnalyticVideoEntry("FreeBuilding");
        }
    }

    public void UpdateUI(IEvent e = null)
    {
        bool unlocked = config.Unlocked;
        bool isCurrencyEnough = true; //先有资源再说吧
        // Only Buff buildings are capped by maxBuildCount here; the other types stay clickable
        // whatever their count.
        bool isMaxCount = config.buildingType == BuildingType.Buff ? config.IsMaxBuildCount : false;
        // isCurrencyEnough is always true, so the button depends only on the unlock state and the
        // buff cap.
        thisBtn.interactable = (unlocked & isCurrencyEnough) && !isMaxCount;
        if (config.buildingType == BuildingType.Buff)
        {
            price.text = config.GetBuffBuildConsumeDesc(true);
        }
        else
        {
            price.text = config.CurrentPrice.ToString();
        }
        if (!unlocked)
        {
            int levelId = -1;   //对应解锁关卡
            LevelDropConfig[] levelDropArr = DropInGameManager.Instance.levelDrop;
            // Looks for the level that drops this blueprint. With several matches the last one
            // wins, and with none the text leaves out the number.
            for (int i = 0; i < levelDropArr.Length; i++)
            {
                if (levelDropArr[i].itemId == config.bluePrintId)
                {
                    levelId = levelDropArr[i].levelId;
                }
            }
            price.text = "通过" + (levelId == -1 ? "" : levelId.ToString()) + "关解锁";
        }
        // The currency icon shows only for unlocked ordinary buildings, and the check further down
        // also hides it for free items.
        currencyIcon.gameObject.SetActive(unlocked && config.buildingType == BuildingType.Building);
        nameTxt.text = config.buildingName;
        lockImg.gameObject.SetActive(!unlocked);
        price.gameObject.SetActive(!isFree);
        currencyIcon.gameObject.SetActive(!isFree && currencyIcon.gameObject.activeSelf);
        freeGroup.SetActive(isFree);
    }

    public void OnItemClick()
    {
        if (isFree)
        {
            //播广告
            SDKManager.Instance.ShowVideo(() =>
           {
               // The free build happens only inside the video callback. isFree is cleared
               // afterwards, so the next click pays.
               UICity.instance.buildGroup.OnBuildItemClick(config, true);
               isFree = false;
           }, "FreeBuilding");


        }
        else
        {
            UICity.instance.buildGroup.OnBuildItemClick(config, false);
        }
    }
}
