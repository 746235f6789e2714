/*
 * Holds four building tables (buildings, upgrades, ornaments and buff buildings), loads them from
 * XML text resources and answers lookups by id. Each ById lookup scans linearly and returns the
 * first entry with a matching buildingId, or null. LoadConfig must run before any lookup, because
 * the arrays start unset. After loading, it finds each id's highest level in the upgrade table and
 * writes it into the matching building entry's maxLevel. ItemConsumeModel pairs an item id with a
 * count for build and unlock costs.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BuildingConfig
{
    [UniName("建筑物建造表", false)]
    public BuildingBuildConfig[] buildConfigs;

    [UniName("建筑物升级表", false)]
    public BuildingUpgradeConfig[] upgradeConfigs;

    [UniName("装饰物建造表", false)]
    public BuildingBuildConfig[] ornamentConfigs;

    [UniName("增益建筑建造表", false)]
    public BuildingBuildConfig[] buffConfigs;

    public BuildingBuildConfig GetBuffConfigById(int index)
    {
        for (int i = 0; i < buffConfigs.Length; i++)
        {
            if (buffConfigs[i].buildingId == index)
            {
                return buffConfigs[i];
            }
        }
        return null;
    }

    public BuildingBuildConfig GetOrnamentConfigById(int index)
    {
        for (int i = 0; i < ornamentConfigs.Length; i++)
        {
            if (ornamentConfigs[i].buildingId == index)
            {
                return ornamentConfigs[i];
            }
        }
        return null;
    }

    public BuildingBuildConfig GetBuildingConfigById(int index)
    {
        for (int i = 0; i < buildConfigs.Length; i++)
        {
            if (buildConfigs[i].buildingId == index)
            {
                return buildConfigs[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Sets maxLevel only on the first matching entry of buildConfigs. Ornaments and buff buildings
    /// never receive one, and an id missing from buildConfigs is ignored.
    /// </summary>
    private void SetBuildingMaxLevel(int index, int maxLevel)
    {
        for (int i = 0; i < buildConfigs.Length; i++)
        {
            if (buildConfigs[i].buildingId == index)
            {
                buildConfigs[i].maxLevel = maxLevel;
                return;
            }
        }
    }

    /// <summary>
    /// 依据id和等级进行匹配
    /// </summary>
    /// <param name="index"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public BuildingUpgradeConfig GetUpgradeConfigByIdAndLevel(int index, int level)
    {
        // Gathers every upgrade row for this id in table order, then returns the first row whose
        // level matches.
        List<BuildingUpgradeConfig> tmpConfigs = new List<BuildingUpgradeConfig>();
        for (int i = 0; i < upgradeConfigs.Length; i++)
        {
            if (upgradeConfigs[i].id == index)
            {
                tmpConfigs.Add(upgradeConfigs[i]);
            }
        }
        for (int i = 0; i < tmpConfigs.Count; i++)
        {
            if (tmpConfigs[i].level == level)
            {
                return tmpConfigs[i];
            }
        }
        // With no rows for the id, it logs an error and returns null. Otherwise a missing level
        // falls back to the last row listed for that id, which is the highest level only if the
        // table is ordered. For example, rows for id 5 at levels 1–10 and a request for level 12
        // return the level-10 row.
        if (tmpConfigs.Count == 0)
        {
            Debug.LogError(string.Format("升级表中没有id为{0}的任何数据！", index));
            return null;
        }
        else
        {
            Debug.Log(string.Format("升级表中没有id为{0},level为{1}的数据,返回该id最后一个level:{2}", index, level, tmpConfigs[tmpConfigs.Count - 1].level));
            return tmpConfigs[tmpConfigs.Count - 1];
        }
    }

    /// <summary>
    /// 加载配置
    /// </summary>
    public void LoadConfig()
    {
        //城市建造配置加载
        string configStr = Resources.Load<TextAsset>("data/CityBuildingConfig").text;
        // Each table is a TextAsset under Resources/data, deserialized as XML. If a resource is
        // missing, .text throws there and the later tables stay unloaded.
        buildConfigs = FileUtils.DeSerialXML<BuildingBuildConfig[]>(configStr);
        //城市升级配置加载
        configStr = Resources.Load<TextAsset>("data/CityUpgradeConfig").text;
        upgradeConfigs = FileUtils.DeSerialXML<BuildingUpgradeConfig[]>(configStr);
        //装饰物配置加载
        configStr = Resources.Load<TextAsset>("data/CityOrnamentConfig").text;
        ornamentConfigs = FileUtils.DeSerialXML<BuildingBuildConfig[]>(configStr);
        //增益建筑配置加载
        configStr = Resources.Load<TextAsset>("data/CityBuffConfig").text;
        buffConfigs = FileUtils.DeSerialXML<BuildingBuildConfig[]>(configStr);

        //v1.4 读取升级配置，把不同建筑的最大等级记录一下
        if (upgradeConfigs != null)
        {
            // Maps each upgrade id to the largest level seen. Rows (7,1), (7,3), (7,2) leave 7 →
            // 3.
            Dictionary<int, int> maxLevels = new Dictionary<int, int>();
            for (int i = 0, max = upgradeConfigs.Length; i < max; i++)
            {
                if (!maxLevels.ContainsKey(upgradeConfigs[i].id))
                {
                    maxLevels.Add(upgradeConfigs[i].id, upgradeConfigs[i].level);
                }
                else
                {
                    if (maxLevels[upgradeConfigs[i].id] < upgradeConfigs[i].level)
                    {
                        maxLevels[upgradeConfigs[i].id] = upgradeConfigs[i].level;
                    }
                }
            }
            // buildConfigs is loaded above, so each id's maximum can be written into its building
            // entry here.
            List<int> ids = new List<int>(maxLevels.Keys);
            for (int i = 0; i < ids.Count; i++)
            {
                SetBuildingMaxLevel(ids[i], maxLevels[ids[i]]);
            }
        }
    }
}

[System.Serializable]
public class ItemConsumeModel
{
    [UniName("道具编号", false)]
    public int itemId;
    [UniName("数量", false)]
    public int count;
}
