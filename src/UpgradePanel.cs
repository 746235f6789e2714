/*
 * Lists every placed producing building as an upgrade item, skipping ornaments, buff buildings and
 * tmpData entries. Showing the panel always rebuilds the list from CityManager's building data,
 * destroying the previous items first. Hiding it destroys the items and brings back the main menu.
 * ShowWithBuilding also scrolls the list toward the given building.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UpgradePanel : BasePanel
{
    List<UIUpgradeItem> items = new List<UIUpgradeItem>();
    public GameObject upgradeItemPrefab;
    public Transform itemContainer;
    public ScrollRect scrollRect;

    public void ShowWithBuilding(Building building)
    {
        base.Show();
        RefreshBuildList(building);
    }

    public override void Show()
    {
        ShowWithBuilding(null);
    }

    public override void Hide()
    {
        base.Hide();
        RemoveAllListViewChild();
        UICity.instance.ShowMainMenu();
    }

    void RefreshBuildList(Building building = null)
    {
        RemoveAllListViewChild();
        //初始化list
        int length = CityManager.Instance.cityData.buildingDatas.Count;
        UIUpgradeItem item = null;
        BuildingData data = null;
        for (int i = 0; i < length; i++)
        {
            data = CityManager.Instance.cityData.buildingDatas[i];
            if (data.target.buildingConfig.buildingType == BuildingType.Ornament ||
                data.target.buildingConfig.buildingType == BuildingType.Buff ||
                data.tmpData)
            {
                continue;
            }
            var go = GameObject.Instantiate(upgradeItemPrefab);
            go.transform.parent = itemContainer;
            go.transform.localScale = Vector3.one;
            item = go.GetComponent<UIUpgradeItem>();
            // index is the position in the full building list, including skipped entries, not the
            // position in this view.
            item.index = i;
            item.Init(data);
            items.Add(item);
        }
        if (building != null)
        {
            // Shifts the container left by one item width plus 30 for each step of serializeIndex.
            // A 200-wide item with serializeIndex 3 gives x = -690.
            itemContainer.localPosition = new Vector3(
                -(upgradeItemPrefab.GetComponent<RectTransform>().sizeDelta.x + 30) * building.data.serializeIndex,
                itemContainer.localPosition.y, itemContainer.localPosition.z);
        }
    }

    private void RemoveAllListViewChild()
    {
        int length = items.Count;
        for (int i = 0; i < length; i++)
        {
            // Always takes the head of the list, so the loop runs once per item that was in it at
            // the start.
            items[0].Clear();
            Destroy(items[0].gameObject);
            items.RemoveAt(0);
        }
        items.Clear();
    }
}
