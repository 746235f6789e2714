/*
 * Picks in-level drops from inspector tables: GetLevelDrop rolls four wall slots through
 * GetWallDropItem, which gates on wallDropProb and then walks cumulative dropInfos weights, with 0
 * meaning no drop. CanDropBluePrint instead looks up one fixed item per level, and Instance lazily
 * caches the scene component.
 */
using System.Collections.Generic;
using UnityEngine;

public class DropInGameManager : MonoBehaviour {

    [UniName("全局掉落概率", false)]
    public DropConfig[] dropInfos;

    [UniName("指定关卡掉落", false)]
    public LevelDropConfig[] levelDrop;

    [UniName("随机出现的屋顶编号", false)]
    public int[] randomRoofList;

    /// <summary>
    /// 单面墙的掉落几率
    /// </summary>
    [UniName("单面墙的掉落概率,0-100", false)]
    public int wallDropProb = 10;

    /// <summary>
    /// 普通关卡随机掉落的上限
    /// </summary>
    [UniName("一关最多掉落数量，1-4",false)]
    public int totalDropCount = 3;

    private static DropInGameManager instance;

    //普通关卡随机掉落，出现掉落，默认添加4个方向的掉落,之后排序
    public int[] GetLevelDrop()
    {
        // One slot per direction; slots without a drop stay 0.
        int[] itemIds = new int[4];

        int hasneedCount = 0;
        //4个方向，每个方向 一次掉落概率
        for (int i = 0; i < itemIds.Length; i++)
        {
            //获得每次的掉落
            itemIds[i] = GetWallDropItem();
            //如果掉落，掉落数量
            if (itemIds[i] != 0)
            {
                hasneedCount++;
                //最多掉落totalDropCount 次数
                if (hasneedCount >= totalDropCount) return itemIds;
            }

        }

        List<int> itemIdList = new List<int>(itemIds);
        itemIdList.Sort(delegate(int x, int y)
        {
            // The negated comparison sorts ids in descending order.
            return -x.CompareTo(y);
        });

        return itemIdList.ToArray();
    }


    //每次判断墙派发概率，派发图纸概率
    private int GetWallDropItem()
    {
        // Integer Range(0, 100) yields 0 to 99, so wallDropProb 10 passes 10 of 100 rolls.
        int probToSend = UnityEngine.Random.Range(0, 100);

        //墙上派发概率
        if (probToSend < wallDropProb)
        {
            if (dropInfos.Length == 0)
            {
                Debug.LogError("DropInGameManager中没有配置掉落数据");
                return 0;
            }

            //通过这个概率，进行每次图纸掉落。
            probToSend = UnityEngine.Random.Range(0, 100);
            int prob = 0;
            for (int i = 0; i < dropInfos.Length; i++)
            {
                // With probs 30 and 50, rolls 0-29 give the first item, 30-79 the second, and
                // 80-99 fall through to 0.
                prob += dropInfos[i].prob;
                if (probToSend < prob)
                {
                    return dropInfos[i].itemId;
                }
            }
        }

        return 0;
    }




    /// <summary>
    /// 指定关卡推进度，派发图纸
    /// </summary>
    public int CanDropBluePrint( int levelId)
    {
        for (int i = 0; i < levelDrop.Length; i++)
        {
            if (levelDrop[i].levelId == levelId)
            {
                // Only the first entry for the level is checked; its item is offered only while
                // Var.getItemCount reports none.
                if (Var.getItemCount(levelDrop[i].itemId, 0) == 0)
                {
                    return levelDrop[i].itemId;
                }
                break;
            }
        }
        return 0;
    }

    public static DropInGameManager Instance
    {
        get
        {
            if (instance == null)
            {
                // Stays null when no such component exists, so the search repeats on the next
                // access.
                instance = FindObjectOfType<DropInGameManager>();
            }
            return instance;
        }
    }
}
