/*
 * Runs the build menu, where three tab buttons each refill a list of item views from one config
 * array. A clicked item places a tentative building on the map, hides the menu and opens a confirm
 * popup. The popup's answer either charges the player and starts construction or removes the
 * building again. The building and ornament tabs may also mark one randomly chosen unlocked item
 * as free.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class BuildingPanel : BasePanel
{
    [UniName("视频建造概率(0-100)")]
    public int freeBuildingRate = 20;
    public Button[] tables;  //红 蓝 绿
    public GameObject buildItemPrefab;
    public Transform itemContainer;
    List<UIBuildingItem> items = new List<UIBuildingItem>();

    /// <summary>
    /// Config array of the tab being shown; CreateList and GetFreeIndexInConfigList read it, so it
    /// must be assigned before CreateList runs.
    /// </summary>
    BuildingBuildConfig[] useConfigs;  //记录当前的配置数据组

    private bool hasFreeBuilding = false;
    public override void Show()
    {
        if(GuideManager.Instance.CheckGuide(GlobalGuideIndex.建造建筑))
        {
            hideOnTouch3DWorld = false;
        }
        base.Show();
        //里面切到默认页面
        //索引0 使用红色的按钮
        OnTableClick(0);
        hideOnTouch3DWorld = true;
    }

    public override void Hide()
    {
        // base.Hide returns early while the slide-in is unfinished, but the list is still cleared
        // and the main menu still shown.
        base.Hide();
        RemoveAllListViewChild();
        UICity.instance.ShowMainMenu();
    }

    //外面是红按钮添加 蓝按钮添加 和绿按钮添加
    public void OnTableClick(int tableIndex)
    {
        // The chosen tab's button is made non-interactable to mark it active; 0 lists buildings, 1
        // ornaments, 2 buffs, and any other index changes nothing.
        if(tableIndex == 0)
        {
            tables[0].interactable = false;
            tables[1].interactable = true;
            tables[2].interactable = true;
            RefreshBuildList();
        }
        else if (tableIndex == 1)
        {
            tables[0].interactable = true;
            tables[1].interactable = false;
            tables[2].interactable = true;
            RefreshOrnamentList();
        }
        else if (tableIndex == 2)
        {
            tables[0].interactable = true;
            tables[1].interactable = true;
            tables[2].interactable = false;
            RefreshBuffList();
        }
    }

    //建造界面的item点击后
    public void OnBuildItemClick(BuildingBuildConfig config, bool freeReward = false)
    {
        // Price and affordability are taken at click time, before the confirm popup opens, and the
        // popup's callback uses these captured values; freeReward forces affordability to true.
        float price = config.CurrentPrice;
        bool currencyEnough = Var.CanBuildBuilding(config);
        if(freeReward)
        {
            currencyEnough = true;
        }

        //隐藏建造面板
        Building building = CityManager.Instance.mapContainer.GenerateBuildingToMap(config);
        if (building != null)
        {
            GuideManager.Instance.HideGuide();
            Hide();

            // On confirm with enough funds, buff items consume their buildConsume items and other
            // types pay price in their currency type, while free rewards pay nothing; the building
            // then stops being temporary and starts building. In every other case it is removed
            // and a tip is shown.
            UICity.instance.ShowPopConfirmBuildPanel(building, (result) =>
            {
                if (result)
                {
                    if (currencyEnough)
                    {
                        if (!freeReward)
                        {
                            if (config.buildingType == BuildingType.Buff)
                            {
                                Var.ConsumeItems(config.buildConsume.ToArray());
                            }
                            else
                            {
                               
                                Var.ReduceCurrency(config.currencyType, price);
                            }
                        }
                        building.data.tmpData = false;
                        building.StartGenerateBuilding(false);
                        SDKManager.Instance.AnalyticBuilding(config.buildingType, config.buildingId);
                        GuideManager.Instance.CheckGuide(GlobalGuideIndex.建造完成);
                    }
                    else
                    {
                        UICity.instance.RemoveBuilding(building);
                        UICity.instance.ShowTips(string.Format("物品不足，需要{0}", config.GetBuildConsumeDesc()), true);
                    }
                }
                else
                {
                    UICity.instance.RemoveBuilding(building);
                    UICity.instance.ShowTips("取消建造！");
                }
            });
        }
        else
        {
            UICity.instance.ShowTips("没有足够场地来建造！");
        }


    }

    //建筑列表 刷新了
    private void RefreshBuildList()
    {
        RemoveAllListViewChild();
        // Range(0, 100) yields 0 to 99, so with freeBuildingRate 20 the values 0 to 20 pass, which
        // is 21 chances in 100.
        hasFreeBuilding = UnityEngine.Random.Range(0,100) <= freeBuildingRate ? true : false;

        useConfigs = CityManager.Instance.buildingConfig.buildConfigs;
        CreateList();    

    }
    void CreateList()
    {
        UIBuildingItem item = null;

        // No item is free until the city already has at least one building.
        int _freeIndex = -1; //最少需要有一个建筑，不需要必有一个免费的选项
        if (CityManager.Instance.cityData.buildingDatas.Count > 0)
        {
            _freeIndex = GetFreeIndexInConfigList();  //取得被当前设置 允许的 建筑免费的 列表索引
        }

        // One item view per config, in config order, each instantiated under itemContainer and
        // kept in items so it can be destroyed later.
        for (var i = 0; i < useConfigs.Length; i++)
        {
            GameObject itemTmp = GameObject.Instantiate(buildItemPrefab, itemContainer);
            itemTmp.transform.localScale = Vector3.one;
            item = itemTmp.GetComponent<UIBuildingItem>();
            if (_freeIndex == i )
            {
                item.isFree = true;
            }
            item.Init(useConfigs[i]);
            items.Add(item);
        }
    }
    private int GetFreeIndexInConfigList()
    {
        if (hasFreeBuilding)
        {
            //找到解锁的个数
            int _UnlockCount = 0;
            // Counts only the leading run of unlocked configs and stops at the first locked one:
            // for Unlocked T, T, F, T the count is 2, and the free index is 0 or 1 because Range's
            // upper bound is exclusive.
            for(var i = 0;i < useConfigs.Length; i++)
            {
                if(useConfigs[i].Unlocked)
                {
                    _UnlockCount++;
                }
                else
                {
                    break;
                }


            }

            if (_UnlockCount > 0)
            {
                //随机一个小于解锁数量的项目 变成 free
                return UnityEngine.Random.Range(0, _UnlockCount);
            }

        }
        return -1;
    }
    //删除所有List里面的项
    void RemoveAllListViewChild()
    {
        // Removes from the front num times, destroying each view after its Clear call; the final
        // Clear has nothing left to remove once the loop has run.
        int num = items.Count;
        for (var i = 0; i < num; i++)
        {
            items[0].Clear();
            GameObject.Destroy(items[0].gameObject);
            items.RemoveAt(0);
        }
        items.Clear();
    }
    //刷新增益列表
    private void RefreshBuffList()
    {
        RemoveAllListViewChild();
        // Buff items never get a free entry.
        hasFreeBuilding = false;

        useConfigs = CityManager.Instance.buildingConfig.buffConfigs;
        CreateList();
    }
    //刷新装饰列表
    private void RefreshOrnamentList()
    {
        RemoveAllListViewChild();
        hasFreeBuilding = UnityEngine.Random.Range(0, 100) <= freeBuildingRate ? true : false;

        useConfigs = CityManager.Instance.buildingConfig.ornamentConfigs;
        CreateList();
    }
}
