/*
 * Keeps the city's building records. BuildingData pairs the saved fields (id, type, level, grid
 * position, rotation, exp) with runtime links to its Building and its start Node. It derives its
 * footprint and its currency amounts from configs reached through CityManager.Instance and target.
 * CityData adds and removes records and caches the summed buff multiplier. It also loads and saves
 * each record as JSON through Var, one entry per index plus a total count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class BuildingData
{
    [UniName("编号")]
    public int buildingId;
    [UniName("类型")]
    public BuildingType buildingType;
    [UniName("等级")]
    public int level;
    [UniName("横向坐标")]
    public int xPos;
    [UniName("纵向坐标")]
    public int yPos;
    [UniName("顺时针旋转次数")]
    public bool rotated;
    [UniName("经验值")]
    public int exp;

    /// <summary>
    /// upgradeState and the currency getters all dereference this link, so it must be set before
    /// they run; Clear sets it back to null.
    /// </summary>
    public Building target;

    [NonSerialized]
    public float productTimeStep;
    [NonSerialized]
    public int serializeIndex;
    [NonSerialized]
    public bool tmpData = false;

    public Node startNode;

    public BuildingUpgradeSate upgradeState
    {
        get
        {
            if (level >= target.buildingConfig.maxLevel)
            {
                return BuildingUpgradeSate.MAX_LEVLE;
            }
            return BuildingUpgradeSate.OK;
        }
    }

    /// <summary>
    /// Moves the record onto a node: it copies the node's h and v into xPos and yPos, points the
    /// node back at target, then recomputes the footprint for the current rotation.
    /// </summary>
    public void SetNode(Node _node)
    {
        startNode = _node;
        xPos = startNode.h;
        yPos = startNode.v;
        startNode.targetBuilding = target;
        FitVH();
    }

    [UniName("横向占地格数")]
    public int hSize = 1;
    [UniName("纵向占地格数")]
    public int vSize = 1;

    public BuildingData(int _id, BuildingType _buildingType)
    {
        buildingId = _id;
        buildingType = _buildingType;
        exp = 0;
        level = 1;
    }

    public void Clear()
    {
        target = null;
    }

    public void Rotate()
    {
        // Rotation is a single flag toggled on each call, so two calls restore the original
        // footprint; FitVH then swaps the sizes to match.
        rotated = !rotated;
        FitVH();
    }

    /// <summary>
    /// Looks up the config that matches buildingType and swaps its sizes when rotated; for example,
    /// a config with hSize 2 and vSize 3 gives hSize 3 and vSize 2 when rotated.
    /// </summary>
    void FitVH()
    {
        BuildingBuildConfig config = null;
        if (buildingType == BuildingType.Building)
        {
            config = CityManager.Instance.buildingConfig.GetBuildingConfigById(buildingId);
        }
        else if (buildingType == BuildingType.Ornament)
        {
            config = CityManager.Instance.buildingConfig.GetOrnamentConfigById(buildingId);
        }
        else if (buildingType == BuildingType.Buff)
        {
            config = CityManager.Instance.buildingConfig.GetBuffConfigById(buildingId);
        }

        hSize = rotated ? config.vSize : config.hSize;
        vSize = rotated ? config.hSize : config.vSize;
    }

    /// <summary>
    /// Spends the cost only when the balance covers it. For example, with a balance of 100 and a
    /// cost of 100 the check passes, the currency drops to 0 and level rises by one; otherwise it
    /// returns false and changes nothing. upgradeState is the separate maxLevel check.
    /// </summary>
    public bool Upgrade()
    {
        CurrencyComb cost = GetUpgradeCost();
        if (Var.getCurrency(cost.currencyType) >= cost.currencyNum)
        {
            Var.ReduceCurrency(cost.currencyType, cost.currencyNum);
            level++;
            return true;
        }
        return false;
    }
    public CurrencyComb GetCycle()
    {
        return new CurrencyComb()
        {
            currencyType = target.upgradeConfig.cycleType,
            currencyNum = target.upgradeConfig.FinalCycle
        };
    }
    /// <summary>
    /// Output per second is the cycle amount divided by the cycle time; for example, 50 per
    /// 10-second cycle gives 5.
    /// </summary>
    public CurrencyComb GetCyclePerSecond()
    {
        return new CurrencyComb()
        {
            currencyType = target.upgradeConfig.cycleType,
            currencyNum = target.upgradeConfig.FinalCycle / target.upgradeConfig.cycleTime
        };
    }

    public CurrencyComb GetUpgradeCost()
    {
        return new CurrencyComb()
        {
            currencyType = target.upgradeConfig.costType,
            currencyNum = target.upgradeConfig.costPrice
        };
    }
}

[Serializable]
public class CityData
{
    public List<BuildingData> buildingDatas;

    /// <summary>
    /// This is the cache key for GetBuildingBuffAdded, holding the list count at the last
    /// computation; -1 forces a recompute.
    /// </summary>
    int tmpBuildingCount = 0;
    float tmpBuffAdded = 1f;

    public void RemoveBuilding(BuildingData data)
    {
        buildingDatas.Remove(data);
        // The buff cache is keyed by the count, which the next AddBuilding would bring back.
        tmpBuildingCount = -1;
        data.Clear();
        data = null;
    }

    public BuildingData AddBuilding(int _id, BuildingType _buildingType, Node _node)
    {
        BuildingData data = new BuildingData(_id, _buildingType);
        data.SetNode(_node);
        data.serializeIndex = buildingDatas.Count;
        buildingDatas.Add(data);
        return data;
    }

    /// <summary>
    /// Returns 1 plus the buffGain of every Buff record, recomputing only when the record count
    /// differs from the cached count; for example, two buffs of 0.1 and 0.2 give 1.3.
    /// </summary>
    public float GetBuildingBuffAdded()
    {
        if(tmpBuildingCount == buildingDatas.Count)
        {
            return tmpBuffAdded;
        }

        float buffAdded = 1;
        for (int i = 0; i < buildingDatas.Count; i++)
        {
            if (buildingDatas[i].buildingType == BuildingType.Buff)
            {
                buffAdded += buildingDatas[i].target.buildingConfig.buffGain;
            }
        }

        tmpBuildingCount = buildingDatas.Count;
        tmpBuffAdded = buffAdded;

        return buffAdded;
    }

    public void LoadData()
    {
        LoadBuildingData();
    }

    void LoadBuildingData()
    {
        // The list is rebuilt from scratch, so any records held before the load are dropped.
        buildingDatas = new List<BuildingData>();
        int count = Var.getAllBuildingCount();
        BuildingData data = null;
        for (int i = 0; i < count; i++)
        {
            string value = Var.getBuildingData(i);
            // Empty slots are skipped, and the remaining records are packed together, so
            // serializeIndex follows the new list order rather than the stored index.
            if(!string.IsNullOrEmpty(value))
            {
                data = JsonUtility.FromJson<BuildingData>(value);
                // The stored xPos and yPos select the node, which SetNode then links to target.
                data.SetNode(TileMapManager.Instance.nodes[data.xPos, data.yPos]);

                if (data != null)
                {
                    data.serializeIndex = buildingDatas.Count;
                    buildingDatas.Add(data);
                }
            }
        }
    }

    public void SaveData()
    {
        SaveBuildingData();
    }

    void SaveBuildingData()
    {
        // clearBuildingData runs first, and the timestamp is saved even when the early return
        // below writes no records and no count.
        Var.clearBuildingData();
        if (OfflineManager.Instance != null)
        {
            OfflineManager.Instance.SaveTimeStamp();
        }
        if (buildingDatas == null || buildingDatas.Count == 0)
        {
            return;
        }
        // count advances only for written records, so entries are stored densely; for example,
        // with three records where the middle one is tmpData, the other two go to indices 0 and 1
        // and the count is 2.
        int count = 0;
        for (int i = 0; i < buildingDatas.Count; i++)
        {
            if (buildingDatas[i] != null && !buildingDatas[i].tmpData)
            {
                string value = JsonUtility.ToJson(buildingDatas[i]);
                Var.setBuildingData(count, value);

                count++;
            }
        }
        Var.setAllBuildingCount(count);
    }
}
