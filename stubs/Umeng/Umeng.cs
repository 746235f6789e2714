// Stand-in for the Umeng analytics SDK: every call logs what it is given.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Debug.Log("Umeng start " + appKey + " " + channelId);
        }

        public static void Event(string eventId, string label)
        {
            Debug.Log("Umeng event " + eventId + " " + label);
        }
    }

    public static class GA
    {
        public enum BonusSource
        {
            视频奖励, 建筑收益, 离线收益, 关卡产出
        }

        public static void Bonus(string item, int amount, double price, BonusSource source)
        {
            Debug.Log("Umeng bonus " + item + " x" + amount + " price " + price + " from " + source);
        }

        public static void StartLevel(string level)
        {
            Debug.Log("Umeng start level " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng finish level " + level);
        }
    }
}
