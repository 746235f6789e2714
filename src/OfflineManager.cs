/*
 * Computes offline earnings from the time elapsed since the last stored timestamp. GetItemClaims
 * clamps the elapsed seconds to the configured range and sums each producing building's output
 * over that time into one claim per currency item. It then stamps the current time, so the same
 * interval is not paid again; CityData also stamps the time on every save.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OfflineManager : MonoBehaviour
{
    [UniName("最短离线时间(秒,小于该值不产生收益)")]
    public int minOfflineStep = 60;
    [UniName("最大离线收益时长(小时)")]
    public int maxOfflineStep = 24;

    private static OfflineManager instance;
    public static OfflineManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<OfflineManager>();
            }
            return instance;
        }
    }

    public List<ItemClaim> GetItemClaims()
    {
        int allowSecond = 0;
        DateTime nowDate = DateTime.Now;
        DateTime lastDate = GetLastLogoutTime();
        TimeSpan span = nowDate - lastDate;
        Debug.Log("TotalSeconds:" + span.TotalSeconds);
        // At or below minOfflineStep seconds it returns null rather than an empty list and leaves
        // the timestamp unchanged.
        if (span.TotalSeconds <= minOfflineStep)
        {
            return null;
        }

        allowSecond = (int)span.TotalSeconds;
        // The span is capped at maxOfflineStep hours; with the default of 24 that is 86400
        // seconds.
        if (allowSecond >= maxOfflineStep * 3600)
        {
            allowSecond = maxOfflineStep * 3600;
        }
        if (allowSecond < 0)
        {
            allowSecond = 0;
        }

        Debug.Log("allowSecond:" + allowSecond);

        List<ItemClaim> claims = new List<ItemClaim>();
        ItemClaim claim;
        List<BuildingData> buildingDatas = CityManager.Instance.cityData.buildingDatas;
        BuildingUpgradeConfig config = null;
        for (int i = 0; i < buildingDatas.Count; i++)
        {
            config = buildingDatas[i].target.upgradeConfig;
            //可产出建筑均计入离线收益
            if (buildingDatas[i].buildingType == BuildingType.Building)
            {
                float cycleTime = config.cycleTime;
                // Earnings scale with the number of elapsed cycles; for example, 3600 seconds with
                // a 10-second cycle producing 5 gives 360 cycles and 1800, and the int cast
                // truncates each building's share.
                float offlineScale = allowSecond / cycleTime;
                float cycleAdd = offlineScale * config.FinalCycle;
                bool found = false;
                for (int j = 0; j < claims.Count; j++)
                {
                    // Coin output maps to the coin item and every other cycle type maps to the
                    // diamond item, and each building's amount merges into that item's existing
                    // claim.
                    if (claims[j].itemId == (config.cycleType == ItemType.COIN ? ConstGameData.COIN_ITEM_ID : ConstGameData.DIAMOND_ITEM_ID))
                    {
                        claims[j].count += (int)cycleAdd;
                        found = true;
                    }
                }

                if (!found)
                {
                    claim = new ItemClaim();
                    claim.itemId = (config.cycleType == ItemType.COIN ? ConstGameData.COIN_ITEM_ID : ConstGameData.DIAMOND_ITEM_ID);
                    claim.count = (int)cycleAdd;
                    claims.Add(claim);
                }
            }
        }

        SaveTimeStamp();

        return claims;
    }

    public void SaveTimeStamp()
    {
        PlayerPrefs.SetString("LastLogoutTime", DateTime.Now.Ticks + "");
    }

    DateTime GetLastLogoutTime()
    {
        // Ticks are stored as a string, and the default "0" parses to tick zero, so a first run
        // sees a very long span and receives the capped maximum.
        string nowTime = PlayerPrefs.GetString("LastLogoutTime", "0");
        if (string.IsNullOrEmpty(nowTime))
        {
            return DateTime.Now;
        }
        return new DateTime(long.Parse(nowTime));
    }
}
