/*
 * Describes one buildable entry read from a config table and tracks how many copies of it have
 * been built. Price, lock state, build cap and the cost text shown to the player are all derived
 * from those fields. NewBuilding raises buildedNum, CurrentPrice compounds on it, and
 * IsMaxBuildCount compares it with maxBuildCount, so all three read the same counter. Unlocked
 * checks the player's blueprint count through Var.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[System.Serializable]
public class BuildingBuildConfig
{
    [UniName("建筑物编号", false)]
    public int buildingId;
    [UniName("建筑名", false)]
    public string buildingName;
    [UniName("类型", false)]
    public BuildingType buildingType;
    [UniName("对应图纸编号", false)]
    public int bluePrintId;
    [UniName("货币类型", false)]
    public ItemType currencyType;
    [UniName("基础建造价格", false)]
    public float price;
    [UniName("建造下一个的涨幅", false)]
    public float nextGain;
    public List<ItemConsumeModel> buildConsume;   //v1.3.2增加

    [UniName("建筑收益增幅", false)]
    public float buffGain;               //增益建筑的增益
    [UniName("最大建造数", false)]
    public int maxBuildCount;             //该建筑物最大可建造数量
    [NonSerialized]
    public int maxLevel;                  //v1.4 建筑最大等级
    [UniName("横向占地格数", false)]
    public int hSize = 1;                             //横向占用的格子数
    [UniName("纵向占地格数", false)]
    public int vSize = 1;                             //纵向占用的格子数

    /// <summary>
    /// Count of copies built. NewBuilding raises it and UICity.RemoveBuilding lowers it, and it
    /// drives both price growth and the build cap.
    /// </summary>
    public int buildedNum;

    /// <summary>
    /// 建造新建筑 自动把 buildedNum ++
    /// </summary>
    public void NewBuilding()
    {
        buildedNum++;
    }

    public float CurrentPrice
    {
        get
        {
            // The price compounds once per copy already built. With price 100, nextGain 0.1 and
            // buildedNum 2, the loop gives 100 × 1.1 × 1.1 = 121. With nothing built, the result
            // is the base price.
            float finalPrice = price;
            for (int i = 0; i < buildedNum; i++)
            {
                finalPrice *= (1 + nextGain);
            }
            return finalPrice;
        }
    }

    public bool Unlocked
    {
        get
        {
            // Only the Building and Buff types need their blueprint item in stock; any other type
            // counts as unlocked.
            return (buildingType == BuildingType.Building || buildingType == BuildingType.Buff) ? Var.getItemCount(bluePrintId) > 0 : true;
        }
    }

    public bool IsMaxBuildCount
    {
        // If maxBuildCount is left at 0, this is true even before anything is built.
        get { return buildedNum >= maxBuildCount; }
    }

    /// <summary>
    /// 获取建造建筑物消耗文本
    /// </summary>
    /// <returns></returns>
    public string GetBuildConsumeDesc()
    {
        // Buff buildings, and any entry with a non-empty buildConsume list, are priced in items.
        // Only the remaining entries fall through to the single-currency text.
        if (buildingType == BuildingType.Buff)
        {
            return GetBuffBuildConsumeDesc();
        }
        if (buildConsume != null && buildConsume.Count > 0)
        {
            return GetBuffBuildConsumeDesc();
        }
        int itemId = 0;
        if (currencyType == ItemType.COIN)
        {
            itemId = ConstGameData.COIN_ITEM_ID;
        }
        else if (currencyType == ItemType.DIAMOND)
        {
            itemId = ConstGameData.DIAMOND_ITEM_ID;
        }
        // The text is the currency item's name, then "x", then the compounded CurrentPrice.
        return (ItemManager.Instance.GetItem(itemId).itemName + "x" + CurrentPrice);
    }

    /// <summary>
    /// 获取增益建筑建造消耗文本
    /// </summary>
    /// <param name="newLine">换行</param>
    /// <returns></returns>
    public string GetBuffBuildConsumeDesc(bool newLine = false)
    {
        if (buildConsume == null)
        {
            Debug.LogError("增益建筑建造消耗为空！");
            return string.Empty;
        }
        string desc = string.Empty;
        // Joins each entry as name x count, separated by "、", or by CRLF when newLine is set. An
        // empty list gives an empty string.
        for (int i = 0; i < buildConsume.Count; i++)
        {
            desc += ItemManager.Instance.GetItem(buildConsume[i].itemId).itemName + "x" + buildConsume[i].count;
            if (i != buildConsume.Count - 1)
            {
                desc += newLine ? "\r\n" : "、";
            }
        }
        return desc;
    }
}
