/*
 * Static game-state helpers backed by PlayerPrefs: level, guide step, entry counters, building
 * JSON slots, map unlocks, and item counts stored as floats under "item_" + id. Granting goes
 * through addItemCount, which logs analytics, writes the new total and, for coin and diamond,
 * dispatches a CurrencyChangeEvent. Spending checks IsEnoughConsume before ReduceItemCount. A
 * granted id from 201 to 299 waits in newBlueprint until IsGetNewBluePrint reads and clears it.
 * The class also maps levels to colors, reads the character type, starts scene fades and parses
 * JSON.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using I2.Loc;
using static Umeng.GA;

public class Var
{
	public enum CHARACTER_TYPE
	{
		BUCKED,
		SPONGE,
		ROLLER,
        BALL
	};

    public enum WALL_PAINT
    {
        ROSE,
        RED,
        SKY_BLUE,
        VIOLET,
        GREEN,
        BLUE
    };

    private int _paintCount;
    public int paintGameCount
    {
        get
        {
            return _paintCount;
        }

        set
        {
            _paintCount = value;
        }
    }

    public static bool startGameFromCity = false;

    public static bool did_see_main_menu = false;
    public static int interstitial_show_count = 0;
    public static int gameover_count_before_interstial = 0;
    /// <summary>
    /// Holds the last granted blueprint id, or -1 when none is pending.
    /// </summary>
    private static int newBlueprint = -1;
    public static bool IsMobile()
    {
        return IsAndroid() || IsIos();
    }

    public static bool IsIos()
    {
        return Application.platform == RuntimePlatform.IPhonePlayer;
    }

    public static bool IsAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    /// <summary>
    /// Read-and-clear: returns the pending id once, then -1 until addItemCount grants another.
    /// </summary>
    public static int IsGetNewBluePrint()
    {
        int result = -1;
        if (newBlueprint > 0)
        {
            result = newBlueprint;
            newBlueprint = -1;
        }
        return result;
    }

    public static int GetMapUnlockCount()
    {
        return PlayerPrefs.GetInt("MapUnlockCount", 0);
    }

    public static void AddMapUnlockCount()
    {
        // Stops growing once the default height plus the existing unlocks plus this new one would
        // exceed MAX_CELL_COUNT; otherwise the stored count rises by one.
        int count = CityManager.Instance.defaultH + GetMapUnlockCount() +1;
        if (count > CityManager.MAX_CELL_COUNT)
        {
            return;
        }
        PlayerPrefs.SetInt("MapUnlockCount", GetMapUnlockCount() + 1);
    }

    public static void AddClaimItems(List<ItemClaim> itemClaims, BonusSource source)
    {
        // Null or empty lists grant nothing.
        if (itemClaims == null || itemClaims.Count == 0)
        {
            return;
        }
        for (int i=0;i< itemClaims.Count;i++)
        {
            Debug.Log("获取道具:"+ itemClaims[i].itemId);
            addItemCount(itemClaims[i].itemId, itemClaims[i].count, source);
        }
    }

    public static int GetIntoPaintCount()
    {
        // Returns 0 before the first write, since no default is given.
        return PlayerPrefs.GetInt("IntoPaintCount");
    }

    public static void AddIntoPaintCount()
    {
        PlayerPrefs.SetInt("IntoPaintCount",GetIntoPaintCount()+1);
    }

    public static int GetIntoCityCount()
    {
        return PlayerPrefs.GetInt("IntoCityCount");
    }

    public static void AddIntoCityCount()
    {
        PlayerPrefs.SetInt("IntoCityCount", GetIntoCityCount() + 1);
    }


    public static bool CanUpgradeBuilding(Building config)
    {
        // Affordable when the held amount of the cost's currency is at least the cost's number;
        // nothing is spent here.
        CurrencyComb cost = config.data.GetUpgradeCost();
        return getCurrency(cost.currencyType) >= cost.currencyNum;
    }

    public static bool CanBuildBuilding(BuildingBuildConfig config)
    {
        // Buff buildings always use the item check, even when the list is empty, in which case the
        // check passes.
        if (config.buildingType == BuildingType.Buff)
        {
            return IsEnoughConsume(config.buildConsume);
        }
        if (config.buildConsume != null && config.buildConsume.Count > 0)
        {
            return IsEnoughConsume(config.buildConsume);
        }

        // Without item costs, the building is priced in currency through CurrentPrice.
        float cost = config.CurrentPrice;
        return getCurrency(config.currencyType) >= cost;
    }

    public static bool ConsumeItems(ItemConsumeModel[] consumes)
    {
        // All-or-nothing: every entry is checked before any count is reduced, and a null or empty
        // array returns false.
        if (consumes == null || consumes.Length == 0)
        {
            return false;
        }
        if (IsEnoughConsume(consumes))
        {
            for (int i = 0; i < consumes.Length; i++)
            {
                ReduceItemCount(consumes[i].itemId, consumes[i].count);
            }
            return true;
        }
        return false;
    }

    public static bool IsEnoughConsume(List<ItemConsumeModel> consumes)
    {
        return IsEnoughConsume(consumes.ToArray());
    }

    public static bool IsEnoughConsume(ItemConsumeModel[] consumes)
    {
        ItemConsumeModel model = null;

        // An empty array passes. A null entry, or the first item held in too small a number, fails
        // and logs the item and the amount needed.
        for (int i = 0; i < consumes.Length; i++)
        {
            model = consumes[i];
            if (model == null)
            {
                Debug.Log("消耗条件配置错误！");
                return false;
            }
            if (getItemCount(model.itemId) < model.count)
            {
                Debug.Log(string.Format("需要 {0}x{1}！", ItemManager.Instance.GetItem(model.itemId).itemName, model.count));
                return false;
            }
        }

        return true;
    }

    public static string getBuildingData(int index)
    {
        return PlayerPrefs.GetString("buildingData_" + index, "");
    }

    public static void clearBuildingData()
    {
        // Deletes slots 0 through 99, then resets the stored count to 0.
        for (int i = 0; i < 100; i++)
        {
            PlayerPrefs.DeleteKey("buildingData_" + i);
        }

        setAllBuildingCount(0);
    }

    public static void setBuildingData(int index, string json)
    {
        PlayerPrefs.SetString("buildingData_" + index, json);
    }

    public static void setAllBuildingCount(int count)
    {
        PlayerPrefs.SetInt("buildingDataCount", count);
    }

    public static int getAllBuildingCount()
    {
        return PlayerPrefs.GetInt("buildingDataCount", 0);
    }

    public static float getItemCount(int itemId, int def = 0)
    {
        // Coins start at 800 whichever read comes first.
        if (itemId == ConstGameData.COIN_ITEM_ID)
        {
            def = 800;
        }
        // When the value read equals the default, it is written back, so a missing key becomes a
        // stored count on its first read.
        float value =  PlayerPrefs.GetFloat("item_" + itemId, def);
        if (value == def)
        {
            setItemCount(itemId, value);
        }
       
        return value;
    }

    public static void setItemCount(int itemId, float count)
    {
        PlayerPrefs.SetFloat("item_" + itemId, count);
    }

    public static void ReduceItemCount(int itemId, float count)
    {
        setItemCount(itemId, getItemCount(itemId) - count);
        // Writes the current count minus count; coin and diamond changes also dispatch a
        // CurrencyChangeEvent carrying the negative amount.
        if (itemId == ConstGameData.COIN_ITEM_ID || itemId == ConstGameData.DIAMOND_ITEM_ID)
        {
            EventDispatcher.DispatchEvent(CurrencyChangeEvent.EVENT_NAME, new CurrencyChangeEvent(null)
            {
                currencyType = itemId == ConstGameData.COIN_ITEM_ID ? ItemType.COIN: ItemType.DIAMOND,
                value = -count
            });
        }
    }

    public static void addItemCount(int itemId, float count, BonusSource source)
    {
        // Ids 201 to 299 are recorded as a new blueprint for the menu to announce.
        if (itemId > 200 && itemId < 300)
        {
            newBlueprint = itemId;
        }
        // Analytics get the count truncated to int, so 2.7 is sent as 2, while the stored total
        // keeps the full float.
        SDKManager.Instance.AnalyticItem(itemId + "", (int)count, source);
        setItemCount(itemId, getItemCount(itemId) + count);
        if (itemId == ConstGameData.COIN_ITEM_ID || itemId == ConstGameData.DIAMOND_ITEM_ID)
        {
            EventDispatcher.DispatchEvent(CurrencyChangeEvent.EVENT_NAME, new CurrencyChangeEvent(null)
            {
                currencyType = itemId == ConstGameData.COIN_ITEM_ID ? ItemType.COIN : ItemType.DIAMOND,
                value = count
            });
        }
    }

    public static float getCurrency(ItemType type)
    {
        // Coin reads pass 800 as the default; any type other than coin or diamond logs an error
        // and returns 0.
        if (type == ItemType.COIN)
        {
            return getItemCount(ConstGameData.COIN_ITEM_ID, 800);
        }else if (type == ItemType.DIAMOND)
        {
            return getItemCount(ConstGameData.DIAMOND_ITEM_ID);
        }
        Debug.LogError("获取货币类型有误！");
        return 0;
    }

    public static void setCurrency(ItemType type, float value)
    {
        // Overwrites the count directly, with no analytics or events, unlike addCurrency and
        // ReduceCurrency.
        if (type == ItemType.COIN)
        {
            setItemCount(ConstGameData.COIN_ITEM_ID, value);
            return ;
        }
        else if (type == ItemType.DIAMOND)
        {
            setItemCount(ConstGameData.DIAMOND_ITEM_ID, value);
            return;
        }
        Debug.LogError("设置货币类型有误！");
    }

    public static void ReduceCurrency(ItemType type, float value)
    {
        if (type == ItemType.COIN)
        {
            ReduceItemCount(ConstGameData.COIN_ITEM_ID, value);
            return;
        }
        else if (type == ItemType.DIAMOND)
        {
            ReduceItemCount(ConstGameData.DIAMOND_ITEM_ID, value);
            return;
        }
        Debug.LogError("设置货币类型有误！");
    }

    public static void addCurrency(ItemType type, float value, BonusSource source)
    {
        if (type == ItemType.COIN)
        {
            addItemCount(ConstGameData.COIN_ITEM_ID, value, source);
            return;
        }
        else if (type == ItemType.DIAMOND)
        {
            addItemCount(ConstGameData.DIAMOND_ITEM_ID, value, source);
            return;
        }
        Debug.LogError("设置货币类型有误！");
    }

    public static int getLevel()
    {
        // Starts at 1 when no level is stored.
        return PlayerPrefs.GetInt("level", 1);
    }

    public static void setLevel(int level)
    {
        PlayerPrefs.SetInt("level", level);
    }

    public static bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        // True when any raycaster in the current EventSystem hits something under the mouse
        // position.
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }


    public static void ChangeScene(string scene, Color col, float damp, Action _completeCallback = null, Action<float> _progressCallback = null)
    {
        
        // Hides all ads, then builds a new Fader object; every setting is assigned before start is
        // set to true.
        SDKManager.Instance.HideAllAd();
        GameObject obj = new GameObject();
        obj.name = "Fader";
        obj.AddComponent<Fader>();
        Fader fader = obj.GetComponent<Fader>();
        fader.fadeDamp = damp;
        fader.fadeScene = scene;
        fader.fadeColor = col;
        fader.SetCallback(_progressCallback, _completeCallback);
        fader.start = true;
    }

    public static void SetGuideCompleteID(int index)
    {
        PlayerPrefs.SetInt("guideComplete", index);
    }

    public static int GetGuideCompleteID()
    {
        return PlayerPrefs.GetInt("guideComplete");
    }

    public static WALL_PAINT getEnviromentColor()
    {
        WALL_PAINT[] arr = { WALL_PAINT.VIOLET, WALL_PAINT.SKY_BLUE, WALL_PAINT.ROSE, WALL_PAINT.GREEN, WALL_PAINT.RED };
        int level = getLevel();
        // Cycles through five colors by level: level 7 gives 7 - 5 * 1 = 2, which is ROSE, and
        // levels below 5 index directly, so level 1 gives SKY_BLUE. BLUE is not in this cycle.
        if (level >= arr.Length)
        {
             level -= arr.Length * (level / arr.Length);
        }
        return arr[level];
    }

    public static Color getWallColor(WALL_PAINT type)
    {
        // Channels are written as 0 to 255 and divided by 255 to fit Unity's 0 to 1 range, so 80
        // becomes about 0.314. BLUE and any other value fall through to the red color.
        switch (type)
        {
            case WALL_PAINT.ROSE:
                return new Color(248, 95, 209, 255)/255f;
            case WALL_PAINT.RED:
                return new Color(255, 80, 80, 255) / 255f;
            case WALL_PAINT.SKY_BLUE:
                return new Color(18, 187, 255, 255) / 255f;
            case WALL_PAINT.VIOLET:
                return new Color(154, 102, 254, 255) / 255f;
            case WALL_PAINT.GREEN:
                return new Color(2, 210, 134, 255) / 255f;
            default:
                return new Color(255, 80, 80, 255) / 255f;
        }
    }

    public static Color getPainterColor(WALL_PAINT type)
    {
        // The same mapping as getWallColor but with darker shades; BLUE and any other value use
        // the red shade.
        switch (type)
        {
            case WALL_PAINT.ROSE:
                return new Color(213, 52, 190, 255) / 255f;
            case WALL_PAINT.RED:
                return new Color(213, 49, 48, 255) / 255f;
            case WALL_PAINT.SKY_BLUE:
                return new Color(20, 137, 255, 255) / 255f;
            case WALL_PAINT.VIOLET:
                return new Color(120, 74, 232, 255) / 255f;
            case WALL_PAINT.GREEN:
                return new Color(3, 164, 93, 255) / 255f;
            default:
                return new Color(213, 49, 48, 255) / 255f;
        }
    }

    public static CHARACTER_TYPE getCurrentCharacterType()
    {
        // Roller ids 1 to 4 map to SPONGE, ROLLER, BUCKED and BALL; any other id keeps SPONGE.
        CHARACTER_TYPE type = CHARACTER_TYPE.SPONGE;
        int currentId = SayKitConfigAccess.GetRollerType();
        if (currentId == 1)
        {
            type = CHARACTER_TYPE.SPONGE;
        }
        else if (currentId == 2)
        {
            type = CHARACTER_TYPE.ROLLER;
        }
        else if (currentId == 3)
        {
            type = CHARACTER_TYPE.BUCKED;
        }
        else if (currentId == 4)
        {
            type = CHARACTER_TYPE.BALL;
        }
        return type;
    }

    public static T ParseJson<T>(string toParse)
    {
        // If parsing throws, an object parsed from an empty JSON object is returned instead, with
        // default field values.
        try
        {
            return JsonUtility.FromJson<T>(toParse);
        }catch(Exception)
        {
            return JsonUtility.FromJson<T>("{}");
        }
        
    }
}
