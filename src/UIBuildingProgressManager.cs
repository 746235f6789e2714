/*
 * Creates, updates and destroys one progress widget per Building, keeping them in a dictionary
 * keyed by the building. Other code reaches it through Instace, which falls back to a scene search
 * when Awake has not yet set the static instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBuildingProgressManager : MonoBehaviour
{
    public GameObject progressItemPrefab;
    Dictionary<Building, UIBuildingProgress> widgetList = new Dictionary<Building, UIBuildingProgress>();

    private static UIBuildingProgressManager instance;

    void Awake()
    {
        instance = this;
    }

    public void Clear()
    {
        // Only forgets the mapping; the widget objects stay in the scene.
        widgetList.Clear();
    }

    public void UpdateWidgetProgress(Building building, float progress)
    {
        // Indexes the dictionary directly, so a building without a widget throws
        // KeyNotFoundException. ProductComplete behaves the same way.
        widgetList[building].SetProgress(progress);
    }

    public void ProductComplete(Building building, float price)
    {
        widgetList[building].ProdectComplete(price);
    }

    public void RemoveProgressWidget(Building building)
    {
        if (widgetList.ContainsKey(building))
        {
            widgetList[building].Clear();
            Destroy(widgetList[building].gameObject);
            widgetList.Remove(building);
        }
    }

    public void AddProgressWidget(Building building)
    {
        var widget = Instantiate(progressItemPrefab, this.transform);
        var widgetComp = widget.GetComponent<UIBuildingProgress>();
        widgetComp.Init(building);
        // Dictionary.Add throws if the building already has a widget, so add only once per
        // building, or remove the old widget first.
        widgetList.Add(building, widgetComp);
    }

    public static UIBuildingProgressManager Instace
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<UIBuildingProgressManager>();
            }
            return instance;
        }
    }
}
