/*
 * Serializable settings for one building level: upgrade cost, production cycle length, output type
 * and per-cycle amount, plus FinalCycle scaling that amount by the city's building buff.
 */
using UnityEngine;

[System.Serializable]
public class BuildingUpgradeConfig
{
    [UniName("建筑编号")]
    public int id;
    [UniName("建筑等级")]
    public int level;
    [UniName("建筑星级")]
    public int quality;
    [UniName("消耗类型")]
    public ItemType costType;
    [UniName("消耗数量")]
    public float costPrice;
    [UniName("生产周期(秒)")]
    public float cycleTime;
    [UniName("产出的类型")]
    public ItemType cycleType;
    [UniName("每次周期生产数量")]
    public float cycleCount;

    /// <summary>
    /// Computed on each read, so it follows buff changes; e.g. cycleCount 10 with a buff of 1.5
    /// yields 15.
    /// </summary>
    public float FinalCycle
    {
        get
        {
            return this.cycleCount * CityManager.Instance.cityData.GetBuildingBuffAdded();
        }
    }
}
