/*
 * Parents map tiles and spawns or removes building objects on the grid. GenerateBuildingToMap
 * resolves a node and loads the prefab by type and id from Resources. It then links or creates the
 * BuildingData, applies rotation, sizes the collider to the footprint and marks the footprint's
 * nodes as used. GenerateBuildingFromData feeds it saved records. RemoveBuilding frees the nodes,
 * drops the record and destroys the object.
 */
using UnityEngine;

public class MapContainer : MonoBehaviour
{
    public Transform tileContainer;
    public Transform buildContainer;

    public void AddTileToMap(GameObject obj)
    {
        obj.transform.parent = tileContainer.transform;
    }

    public void RemoveBuilding(Building building)
    {
        // Frees the footprint using the record's start node and sizes, then removes the record
        // from CityData and destroys the object.
        TileMapManager.Instance.SetNodeAndNeighborUsed(building.data.startNode, building.data.hSize, building.data.vSize, false);
        CityManager.Instance.cityData.RemoveBuilding(building.data);
        building.Clear();
        Destroy(building.gameObject);
    }

    /// <summary>
    /// Picks the config by type and places the building on the node stored in the record, so the
    /// existing record is reused and no new one is added.
    /// </summary>
    public void GenerateBuildingFromData(BuildingData buildingData)
    {
        BuildingBuildConfig config = null;
        if (buildingData.buildingType == BuildingType.Building)
        {
            config = CityManager.Instance.buildingConfig.GetBuildingConfigById(buildingData.buildingId);
        }
        else if (buildingData.buildingType == BuildingType.Ornament)
        {
            config = CityManager.Instance.buildingConfig.GetOrnamentConfigById(buildingData.buildingId);
        }
        else if (buildingData.buildingType == BuildingType.Buff)
        {
            config = CityManager.Instance.buildingConfig.GetBuffConfigById(buildingData.buildingId);
        }
        Node node = TileMapManager.Instance.nodes[buildingData.xPos, buildingData.yPos];
        GenerateBuildingToMap(config, node,buildingData);
    }

    /// <summary>
    /// 将一个建筑实例化到地图当中
    /// </summary>
    public Building GenerateBuildingToMap(BuildingBuildConfig config,Node node = null,BuildingData buildingData=null)
    {
        if (config == null)
        {
            return null;
        }

        // A node passed in keeps this flag true, while a node found here sets it false; the flag
        // is then handed to StartGenerateBuilding.
        bool needGeneOp = true;

        if (node == null)
        {
            // With no node given, a node that fits the config's footprint is requested; a null
            // result is logged and returned as null.
            node = TileMapManager.Instance.GetNewSizeSuitableNode(config.hSize, config.vSize);
            needGeneOp = false;
        }

        if (node == null)
        {
            Debug.LogError("无可用格子！");
            return null;
        }

        GameObject prefab = null;
        if (config.buildingType == BuildingType.Building)
        {
            prefab = Resources.Load<GameObject>(ConstGameData.BUILDING_PATH + config.buildingId);
        }
        else if (config.buildingType == BuildingType.Ornament)
        {
            prefab = Resources.Load<GameObject>(ConstGameData.ORNAMENT_PATH + config.buildingId);
        }
        else if (config.buildingType == BuildingType.Buff)
        {
            prefab = Resources.Load<GameObject>(ConstGameData.BUFF_PATH + config.buildingId);
        }

        GameObject obj = Instantiate(prefab, buildContainer);
        obj.name = config.buildingName;
        obj.transform.localScale = Vector3.one;
        // The object is placed one unit above the node's position, the same offset the drag code
        // uses.
        obj.transform.localPosition = node.GetNodePosition() + Vector3.up;
        config.NewBuilding();
        Building building = obj.GetComponent<Building>();
        if (building != null)
        {
            // A new placement adds a record marked tmpData, so SaveBuildingData skips it while
            // that flag stays set.
            if (buildingData == null)
            {
                buildingData = CityManager.Instance.cityData.AddBuilding(config.buildingId, config.buildingType, node);
                buildingData.tmpData = true;
            }
            building.Init(buildingData);

            if (building.data.rotated)
            {
                // Rotation turns the object -90 degrees about y, mirrors the model on x and
                // re-anchors it on the node at the far end of its v span; for example, start v 2
                // with vSize 3 uses the node at v 4.
                building.transform.localEulerAngles = new Vector3(0, -90, 0);
                building.modelContainer.localScale = new Vector3(-building.modelContainer.localScale.x, building.modelContainer.localScale.y, building.modelContainer.localScale.z);
                obj.transform.localPosition = TileMapManager.Instance.nodes[node.h, node.v+buildingData.vSize - 1].GetNodePosition() + Vector3.up;
            }

            building.StartGenerateBuilding(needGeneOp);
        }
        else
        {
            Debug.LogError(string.Format("Resources/{0}身上没有Building组件！", (config.buildingType == BuildingType.Building ? ConstGameData.BUILDING_PATH : config.buildingType == BuildingType.Buff ? ConstGameData.BUFF_PATH : ConstGameData.ORNAMENT_PATH) + config.buildingId));
            return null;
        }

        BoxCollider collider = obj.GetComponent<BoxCollider>();

        // The collider spans cellWidth per cell, taking x from vSize and z from hSize, and its
        // center shifts by half the extra length so it starts at the node; for example, cellWidth
        // 2 with hSize 1 and vSize 3 gives size (6,1,2) and center (2,0,0).
        collider.size = new Vector3(CityManager.Instance.cellWidth * config.vSize, 1, CityManager.Instance.cellWidth * config.hSize);
        collider.center = new Vector3((collider.size.x - CityManager.Instance.cellWidth) * 0.5f, 0, (collider.size.z - CityManager.Instance.cellWidth) * 0.5f);
        node.targetBuilding = building;
        TileMapManager.Instance.SetNodeAndNeighborUsed(node, buildingData.hSize, buildingData.vSize, true);

        return building;
    }
}
