/*
 * Serializable unlock requirement made of a level and a list of item costs.
 * CanReachUnlockCondition checks owned counts against every cost, and ToString builds a readable
 * cost list from item names.
 */
using UnityEngine;

/// <summary>
/// 解锁一个关口
/// </summary>
[System.Serializable]
public class UnlcokTileModel
{
    [UniName("关卡要求")]
    public int unlockLevel; //到达关口的条件，关卡等级
    [UniName("消耗道具")]
    public ItemConsumeModel[] unlockConsumes;

    /// <summary>
    /// 判断是否满足解锁条件
    /// </summary>
    /// <returns></returns>
    public bool CanReachUnlockCondition()
    {
        // Only item counts are compared; unlockLevel is not read here, and an empty cost list
        // passes.
        for(int i = 0; i < unlockConsumes.Length; i++)
        {
            if(Var.getItemCount(unlockConsumes[i].itemId) < unlockConsumes[i].count)
            {
                return false;
            }
        }
        return true;
    }

    public override string ToString()
    {
        string text = string.Empty;
        for(int i = 0; i < unlockConsumes.Length; i++)
        {
            // E.g. two costs give name1x5、name2x3, with the separator between entries but none
            // after the last.
            text = text + ItemManager.Instance.GetItem(unlockConsumes[i].itemId).itemName + "x" + unlockConsumes[i].count;
            if(i != unlockConsumes.Length -1)
            {
                text += "、";
            }
        }
        return text;
    }
}
