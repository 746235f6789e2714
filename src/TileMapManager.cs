/*
 * Owns the city grid: a square array of nodes, each with one tile object, of which only the
 * hlength by vlength rectangle starting at index 0 is unlocked. GenerateMap builds the tiles and
 * bounds markers, then places saved buildings. Building code uses the fit checks and node searches
 * to find room for a footprint of hSize by vSize cells. It uses the used and selected setters to
 * mark a placed or dragged footprint. In the fit checks and SetNodeAndNeighborUsed, footprints run
 * from a node toward lower h and higher v.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class TileMapManager {

    /// <summary>
    /// Indexed nodes[h, v] and built in GenerateNormalMap, which must run before any other member
    /// reads it.
    /// </summary>
    public Node[,] nodes;

    /// <summary>
    /// Empty marker transforms at the four corner nodes of the unlocked rectangle, rebuilt by
    /// GenerateBounds.
    /// </summary>
    public Transform TL, TR, BL, BR;

    int unlockCountThisTime = 0;

    private CityManager cityManager
    {
        get { return CityManager.Instance; }
    }
    /// <summary>
    /// A plain class, not a MonoBehaviour, created lazily on first access.
    /// </summary>
    private static TileMapManager instance;
    public static TileMapManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TileMapManager();
            }
            
            return instance;
        }
    }

    public void GenerateMap()
    {
        // Tiles and nodes must exist before saved buildings are placed onto them.
        GenerateNormalMap();

        //生成动态建筑
        GererateDynamicBuilding();
    }

    public void GererateDynamicBuilding()
    {
        for (int i = 0; i < cityManager.cityData.buildingDatas.Count; i++)
        {
            cityManager.mapContainer.GenerateBuildingFromData(cityManager.cityData.buildingDatas[i]);
        }
    }

    public void GenerateNormalMap()
    {
        // Allocates MAX_CELL_COUNT squared nodes; which ones are locked depends only on hlength
        // and vlength at this moment.
        nodes = new Node[CityManager.MAX_CELL_COUNT, CityManager.MAX_CELL_COUNT];

        GameObject tileObj = null;

        Tile tile = null;

        for (var i = 0; i < CityManager.MAX_CELL_COUNT; i++)
        {
            for (var j = 0; j < CityManager.MAX_CELL_COUNT; j++)
            {
                tileObj = GameObject.Instantiate(cityManager.tilePrefab);

                tileObj.name = i + "_" + j;

				cityManager.mapContainer.AddTileToMap(tileObj);
                tileObj.transform.localEulerAngles = Vector3.zero; 
                tileObj.transform.localScale = new Vector3(cityManager.cellWidth, tileObj.transform.localScale.y, cityManager.cellWidth);
                // Row i moves toward -z and column j toward +x: with MAX_CELL_COUNT 16 and
                // cellWidth 2, node [0, 0] sits at (-32, 0, 32) and [15, 15] at (-2, 0, 2).
                tileObj.transform.localPosition = new Vector3((j-CityManager.MAX_CELL_COUNT) * cityManager.cellWidth, 0,
                                                     (CityManager.MAX_CELL_COUNT-i) * cityManager.cellWidth);

                tile = tileObj.GetComponent<Tile>();

                nodes[i, j] = new Node(i, j, tile, false);

                // A node is locked when its row is at or past hlength or its column at or past
                // vlength; with hlength 5 and vlength 4, [4, 3] is open while [5, 0] and [0, 4]
                // are locked.
                if ((i >= cityManager.hlength || j >= cityManager.vlength))
                {
                    nodes[i, j].locked = true;
                }
                else
                {
                    nodes[i, j].locked = false;
                }

                tile.RefreshTile();                
            }
        }

        GenerateBounds();
    }


    public void AddUnlockTiles()
    {
        unlockCountThisTime += 1;
        //再次进行边界计算，为了后续生成的楼
        GenerateBounds();
        
    }
    public void UnlockNewTiles()
    {
        // The unlock count is raised first, and the loop then reads hlength and vlength and
        // unlocks every node in that rectangle; nodes that were already unlocked are refreshed and
        // get OnTileUnlock again too.
        Var.AddMapUnlockCount();

        for (var i = 0; i < cityManager.hlength; i++)
        {
            for (var j = 0; j < cityManager.vlength; j++)
            {
                nodes[i, j].locked = false;
                nodes[i, j].tile.RefreshTile();
                nodes[i, j].tile.OnTileUnlock();
            }
        }
        Debug.Log("解锁新区域");

        AddUnlockTiles();

    }

    public void OnDragOverUnSelectAll()
    {
        int inlLength = nodes.GetLength(0);
        int intWidth;
        for (int h = 0; h < inlLength; ++h)
        {
            intWidth = nodes.GetLength(1);
            for (int w = 0; w < intWidth; ++w)
            {                              
                // Clears selection on every tile of the full grid, locked ones included.
                nodes[h, w].tile.OnCancelSelected();
            }
        }

    }

    private void GenerateBounds()
    {
        // Old markers are destroyed before new ones with the same names are made; Unity's Destroy
        // waits until the frame ends, so both sets exist for the rest of this frame.
        if (BL != null && BL.gameObject != null)
        {
            GameObject.Destroy(BL.gameObject);
        }
        if (TL != null && TL.gameObject != null)
        {
            GameObject.Destroy(TL.gameObject);
        }

        if (BR != null && BR.gameObject != null)
        {
            GameObject.Destroy(BR.gameObject);
        }
        if (TR != null && TR.gameObject != null)
        {
            GameObject.Destroy(TR.gameObject);
        }

        // Corners by node index: BL [0, 0], TL [0, vlength-1], BR [hlength-1, 0], TR [hlength-1,
        // vlength-1].
        GenerateBoundsTransform(0, 0, "BL", out this.BL);
        GenerateBoundsTransform((0), cityManager.vlength - 1, "TL", out this.TL);

        GenerateBoundsTransform(cityManager.hlength - 1, 0, "BR", out this.BR);
        GenerateBoundsTransform((cityManager.hlength - 1), cityManager.vlength - 1, "TR", out this.TR);

    }
    private void GenerateBoundsTransform(int i, int j, string transName, out Transform target)
    {
        GameObject go = new GameObject(transName);
        target = go.transform;
        target.parent = cityManager.mapContainer.tileContainer;
        target.localPosition = nodes[i, j].GetNodePosition();
    }

    public void SetNodeAndNeighborUsed(Node node, int hSize, int vSize, bool used)
    {
        // The caller must already have set node.targetBuilding, because every covered node, this
        // one included, copies it when used is true.
        node.used = used;

        // Covers rows node.h down to node.h - hSize + 1 and columns node.v up to node.v + vSize -
        // 1. On running off the grid it logs and returns, and cells already visited stay changed.
        for (var i = 0; i < hSize; i++)
        {
            if (node.h - i < 0)
            {
                Debug.LogError("超过边界!");
                return;
            }
            for (var j = 0; j < vSize; j++)
            {
                if (node.v + j >= cityManager.vlength)
                {
                    Debug.LogError("超过边界!");
                    return;
                }
                nodes[node.h - i, node.v + j].used = used;
                nodes[node.h - i, node.v + j].targetBuilding = used ? node.targetBuilding : null;

                // isDrag is read only when used is true, since && stops at the first false; a
                // dragged building's cells are highlighted and all others cleared.
                if (used && nodes[node.h - i, node.v + j].targetBuilding.isDrag)
                {
                    nodes[node.h - i, node.v + j].tile.OnSelected();
                }
                else
                {
                    nodes[node.h - i, node.v + j].tile.OnCancelSelected();
                }
            }
        }
    }
    public void SetNodeAndNeighborSelected(Node node, int hSize, int vSize,  bool selected)
    {

        // Unlike the used setter, this covers rows node.h up to node.h + hSize - 1, checked
        // against hlength; columns are the same. A partial run stays applied when it stops at the
        // edge.
        for (var i = 0; i < hSize; i++)
        {
            if (node.h + i >= cityManager.hlength)
            {
                Debug.LogError("超过边界!");
                return;
            }
            for (var j = 0; j < vSize; j++)
            {
                if (node.v + j >= cityManager.vlength)
                {
                    Debug.LogError("超过边界!");
                    return;
                }

                if (selected)
                {
                    nodes[node.h + i, node.v + j].tile.OnSelected();
                }
                else
                {
                    nodes[node.h + i, node.v + j].tile.OnCancelSelected();
                }
            }
        }
    }

    //建立新建筑准备时调用取得节点
    public Node GetNewSizeSuitableNode(int hSize, int vSize)
    {

        int HMin = 0;
        // The search covers only the unlocked rectangle, rows 0 to hlength-1 and columns 0 to
        // vlength-1.
        int HMax = cityManager.hlength-1;
        int HLength = HMax + 1 - HMin;
        // Rows are tried from the centre outward: offsets 0,-1,+1,-2,+2. With hlength 5 the centre
        // is 2 and the order is 2,1,3,0,4; with 4 it is 1,0,2,-1,3, so one offset more than the
        // length is tried. Columns use the same pattern.
        int HCenter = (HMin + HMax) >> 1;

        for (var h = 0; h <= HLength; h++)
        {
            int HIndex = HCenter + (h % 2 == 0 ? (h / 2): -(h / 2 + 1));

            int VMin = 0;
            int VMax = cityManager.vlength-1;
            int VLength = VMax + 1 - VMin;
            int VCenter = (VMin + VMax) >> 1;

 
            for (var v = 0; v <= VLength; v++)
            {

                int VIndex = VCenter + (v % 2 == 0 ? (v / 2) : -(v / 2 + 1));

                //检查该点是否超出边界，因为对称划分中心点在边界时会出现越界,如果超过边界则继续
                if (HIndex >= HMin && HIndex <= HMax && VIndex >= VMin && VIndex <= VMax && CheckNodeCanFitSize(nodes[HIndex, VIndex], hSize, vSize, true, null))
                {

                    // The first fitting cell in centre-out order is returned. newBuildingCheck
                    // true rejects any used or locked cell in the footprint, and null comes back
                    // when nothing in the unlocked rectangle fits.
                    return nodes[HIndex, VIndex];

                }
            }

        }

        return null;
    }

    /// <summary>
    /// Same outward search over the full 16x16 grid, centred on _centerNode when given; twice the
    /// grid's length of offsets reach every cell from a centre at an edge. Cells held
    /// by _target itself count as free, so a building can shift over its own footprint.
    /// </summary>
    public Node GetSuitableNodeAroundTargetNode(Node _centerNode, int _hSize, int _vSize, Building _target)
    {
        int HMin = 0;
        int HMax = nodes.GetLength(0) - 1;
        int HLength = HMax + 1 - HMin;
        int HCenter = (HMin + HMax) >> 1;

        //指定中心点
        if (_centerNode != null)
        {
            // With a centre given, both axes spread out from its row and column instead of from
            // the grid's middle.
            HCenter = _centerNode.h;
        }

        for (var h = 0; h < HLength * 2; h++)
        {
            int HIndex = HCenter + (h % 2 == 0 ? (h / 2) : -(h / 2 + 1));

            int VMin = 0;
            int VMax = nodes.GetLength(1) - 1;
            int VLength = VMax + 1 - VMin;
            int VCenter = (VMin + VMax) >> 1;

            //指定中心点
            if (_centerNode != null)
            {
                VCenter = _centerNode.v;
            }

            for (var v = 0; v < VLength * 2; v++)
            {

                int VIndex = VCenter + (v % 2 == 0 ? (v / 2) : -(v / 2 + 1));

                //检查该点是否超出边界，因为对称划分中心点在边界时会出现越界,如果超过边界则继续
                if (HIndex >= HMin && HIndex <= HMax && VIndex >= VMin && VIndex <= VMax && CheckNodeCanFitSize(nodes[HIndex, VIndex], _hSize, _vSize, false, _target))
                 {

                    // Bounds here are the full grid, but the fit check still stops columns at
                    // vlength and rejects used or locked cells whose targetBuilding is not
                    // _target.
                    return nodes[HIndex, VIndex];

                }
            }
        }

        return null;
    }
    public bool CheckNodeCanFitSize(Node startNode, int hSize, int vSize, bool newBuildingCheck, Building targetBuilding)
    {
        // Rotated buildings take the reverse check; both variants test the same cells, rows down
        // from startNode.h and columns up from startNode.v.
        if (targetBuilding != null && targetBuilding.data.rotated)
        {
            return CheckNodeReverseFitable(startNode, hSize, vSize, newBuildingCheck, targetBuilding);
        }

        return CheckNodeFitable(startNode, hSize, vSize, newBuildingCheck, targetBuilding);
    }
    private bool CheckNodeReverseFitable(Node startNode, int hSize, int vSize, bool newBuildingCheck, Building targetBuilding)
    {
        // For a new building, an occupied or locked start cell fails at once.
        if ((startNode.used || startNode.locked) && newBuildingCheck)
        {
            return false;
        }

        // Example: start [3, 5] with hSize 2 and vSize 3 covers rows 3 and 2 and columns 5 to 7;
        // with vlength 7, column 7 fails. Rows are checked only against 0, since they only
        // decrease.
        for (var h = 0; h < hSize; h++)
        {
            if (startNode.h - h < 0)
            {
                return false;
            }

            for (var v = 0; v < vSize; v++)
            {
                if (startNode.v + v >= cityManager.vlength)
                {
                    return false;
                }

                if (nodes[startNode.h - h, startNode.v + v].used || nodes[startNode.h - h, startNode.v + v].locked)
                {

                    // A new building fails on any occupied or locked cell; a moved building passes
                    // cells whose targetBuilding is itself.
                    if (newBuildingCheck)
                    {
                        return false;
                    }
                    else
                    {
                        //Node 不是建筑自己,颜色变红
                        if (nodes[startNode.h - h, startNode.v + v].targetBuilding != targetBuilding)
                        {
                            return false;
                        }
                    }
                }
            }
        }
        return true;
    }
    private bool CheckNodeFitable(Node startNode, int hSize, int vSize, bool newBuildingCheck, Building targetBuilding)
    {
        // Same rules as the reverse check above.
        if ((startNode.used || startNode.locked) && newBuildingCheck)
        {
            return false;
        }

        for (var h = 0; h < hSize; h++)
        {
            if (startNode.h - h < 0)
            {
                return false;
            }

            for (var v = 0; v < vSize; v++)
            {
                if (startNode.v + v >= cityManager.vlength)
                {
                    return false;
                }
                if (nodes[startNode.h - h, startNode.v + v].used || nodes[startNode.h - h, startNode.v + v].locked )
                {
                    
                    if (newBuildingCheck)
                    {
                        return false;
                    }
                    else
                    {
                        //Node 不是建筑自己,颜色变红
                        if (nodes[startNode.h - h, startNode.v + v].targetBuilding != targetBuilding)
                        {
                            return false;
                        }
                    }
                }
            }
        }

        return true;
    }
    public Node GetUnusedNode()
    {
        // Scans row by row and returns the first node that is neither used nor locked, or null
        // when every node is used or locked.
        int inlLength = nodes.GetLength(0);
        int intWidth;
        for (int h = 0; h < inlLength; ++h)
        {
            intWidth = nodes.GetLength(1);
            for (int w = 0; w < intWidth; ++w)
            {
                if (!nodes[h, w].used && !nodes[h, w].locked)
                {
                    return nodes[h, w];
                }
            }
        }
        return null;
    }
}
