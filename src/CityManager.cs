/*
 * Drives the city map scene. On Awake it loads building configs, builds the base map, loads the
 * saved building records and then spawns their buildings, in that order. It listens to
 * MapInputManager's static events and EasyTouch taps. Taps become building popups or unlock
 * prompts, while a long press followed by moves drags a building across tile nodes, with camera
 * drag disabled during the drag. Grid size grows with the map unlock count up to MAX_CELL_COUNT,
 * and a lazy static Instance gives other classes access.
 */
using UnityEngine;

[RequireComponent(typeof(MapInputManager))]
public class CityManager : MonoBehaviour
{
    [UniName("地图容器")]
    public MapContainer mapContainer;
    [UniName("地块预制体")]
    public GameObject tilePrefab;

    [UniName("主摄像机")]
    public Camera mainCam;
    [UniName("UI摄像机")]
    public Camera uiCam;

    [Header("解锁地块条件")]
    public UnlcokTileModel[] unlockTileModels;

    [UniName("默认列数")]
    public int defaultV = 8;
    [UniName("默认行数")]
    public int defaultH = 8;

    /// <summary>
    /// Columns in use are defaultV plus the unlock count, capped at MAX_CELL_COUNT; for example, 8
    /// + 5 gives 13, while 8 + 10 gives 16.
    /// </summary>
    public int vlength { get { if (defaultV + Var.GetMapUnlockCount() < MAX_CELL_COUNT) { return defaultV + Var.GetMapUnlockCount(); } return MAX_CELL_COUNT; } }
    public int hlength { get { if (defaultH + Var.GetMapUnlockCount() < MAX_CELL_COUNT) { return defaultH + Var.GetMapUnlockCount(); } return MAX_CELL_COUNT; } }

    [UniName("地块尺寸")]
    public int cellWidth = 2;
    /// <summary>
    /// This is the upper bound on each grid dimension, applied by vlength and hlength.
    /// </summary>
    public const int MAX_CELL_COUNT = 16;

    [HideInInspector]
    public BuildingConfig buildingConfig;
    [HideInInspector]
    public CityData cityData;

    private MapInputManager inputManager;
    /// <summary>
    /// Holds the building picked by the last click or long press; the drag handlers use it while
    /// dragInfo.target is set.
    /// </summary>
    private Building dragBuilding;

    private NewCameraFollow cameraController;

    Ray ray;
    RaycastHit hit;
    /// <summary>
    /// Holds the grid offset from the building's start node to the tile pressed when the drag
    /// began, so the building keeps its grip point while it moves.
    /// </summary>
    Vector2 pressNodeOffset;
    void Awake()
    {
        inputManager = GetComponent<MapInputManager>();

        cameraController = mainCam.GetComponent<NewCameraFollow>();
        // These handlers are static events, so OnDestroy must remove them or the destroyed manager
        // would still be called.
        MapInputManager.onMouseUp += OnInputMouseUp;
        MapInputManager.onMouseMove += OnInputMouseMove;
        MapInputManager.onMouseLongPress += OnInputLongMousePress;
        EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
        // Configs load before the data because SetNode, called in LoadData, looks up footprints
        // through buildingConfig and reads TileMapManager nodes.
        buildingConfig.LoadConfig();

        TileMapManager.Instance.GenerateNormalMap();
        cityData.LoadData();
        TileMapManager.Instance.GererateDynamicBuilding();
    }

    private void EasyTouch_On_SimpleTap(Gesture gesture)
    {
        // Taps over UI are ignored, so only taps on the 3D map reach OnInputMouseClick.
        if (EasyTouch.IsTouchOnUIObject())
        {
            return;
        }
        OnInputMouseClick(gesture.position);
    }

    public void MoveCameraToTargetPos(Vector3 pos)
    {

    }

    private void OnDestroy()
    {
        MapInputManager.onMouseUp -= OnInputMouseUp;
        MapInputManager.onMouseMove -= OnInputMouseMove;
        MapInputManager.onMouseLongPress -= OnInputLongMousePress;
        EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
    }

    void Start()
    {

    }

    DragInfo dragInfo = new DragInfo();



    /// <summary>
    /// A building under the point takes priority and opens its panel. Otherwise a locked tile under
    /// the point triggers the unlock prompt, and an unlocked tile or empty space does nothing.
    /// </summary>
    public void OnInputMouseClick(Vector2 pos)
    {
        dragBuilding = GetBuildingUnderPoint(pos);
        if (dragBuilding == null)
        {
            Tile tile = GetTileUnderPoint(pos);
            if (tile != null)
            {
                if (tile.node.locked)
                {
                    UICity.instance.OnUnlockTileClick();
                }
            }
        }
        else
        {
            UICity.instance.ShowPopBuildPanel(dragBuilding);
        }
    }

    /// <summary>
    /// Starts a drag only when a building is under the press. The building is told of the long
    /// press, then a ray on the Tile layer finds the grabbed tile to record pressNodeOffset. Camera
    /// drag is turned off only when that ray hits.
    /// </summary>
    public void OnInputLongMousePress(Vector2 pos)
    {
        dragBuilding = GetBuildingUnderPoint(pos);
        if (dragBuilding == null)
        {
            return;
        }

        dragBuilding.OnLongPress();
        dragInfo.Clear();
        dragInfo.target = dragBuilding.gameObject;

        ray = mainCam.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hit, 1000, LayerMask.GetMask(new string[] { "Tile" })))
        {
            if (hit.collider != null)
            {
                Tile tile = hit.collider.GetComponent<Tile>();
                if (tile != null)
                {
                    // For example, a building at (2,3) grabbed on tile (3,4) stores an offset of
                    // (1,1).
                    pressNodeOffset = new Vector2(tile.node.h - dragBuilding.data.startNode.h, tile.node.v - dragBuilding.data.startNode.v);
                    dragBuilding.OnDrag();
                }
            }
            cameraController.DisableDrag();
        }
    }

    public void OnInputMouseDown(Vector2 pos)
    {   
    }

    /// <summary>
    /// Runs on every release, whether or not a drag happened. It notifies any dragged building,
    /// clears the selection around its final node, resets dragInfo, re-enables camera drag and
    /// unselects all tiles.
    /// </summary>
    public void OnInputMouseUp(Vector2 pos)
    {
        if (dragInfo.target != null)
        {
            dragInfo.target.GetComponent<Building>().OnDragOver();
            if(dragBuilding != null)
            {
                TileMapManager.Instance.SetNodeAndNeighborSelected(dragBuilding.data.startNode, dragBuilding.data.hSize, dragBuilding.data.vSize, false);
            }
        }
        dragInfo.Clear();
        cameraController.EnableDrag();

        TileMapManager.Instance.OnDragOverUnSelectAll();
    }

    /// <summary>
    /// While dragging, maps the pointer to a tile, subtracts the grip offset and clamps the result
    /// to the grid. The building moves only if its footprint fits there; otherwise it stays on its
    /// last valid node.
    /// </summary>
    public void OnInputMouseMove(Vector2 pos)
    {
        if (dragInfo.target != null)
        {
            ray = mainCam.ScreenPointToRay(pos);
            if (Physics.Raycast(ray, out hit, 1000, LayerMask.GetMask(new string[] { "Tile" })))
            {
                if(hit.collider != null)
                {
                    Tile tile = hit.collider.GetComponent<Tile>();
                    if (tile != null)
                    {
                        Vector2 newPos = new Vector2(tile.node.h - pressNodeOffset.x, tile.node.v - pressNodeOffset.y);
                        // Clamping example: with hlength 8, tile h 1 and offset 2 give -1, which
                        // clamps to 0; tile h 6 and offset -3 give 9, which clamps to 7.
                        newPos.x = Mathf.Max(0, Mathf.Min(newPos.x, Instance.hlength - 1));
                        newPos.y = Mathf.Max(0, Mathf.Min(newPos.y, Instance.vlength - 1));
                        Node newNode = TileMapManager.Instance.nodes[(int)newPos.x, (int)newPos.y];
                        if (TileMapManager.Instance.CheckNodeCanFitSize(newNode, dragBuilding.data.hSize, dragBuilding.data.vSize, false,dragBuilding))
                        {
                            if (!dragBuilding.data.rotated)
                            {
                                dragInfo.target.transform.localPosition = newNode.GetNodePosition() + Vector3.up;
                            }
                            else
                            {
                                // A rotated building is anchored on the node at the far end of its
                                // v span, matching the placement in GenerateBuildingToMap.
                                dragInfo.target.transform.localPosition = TileMapManager.Instance.nodes[newNode.h, newNode.v + dragBuilding.data.vSize - 1].GetNodePosition() + Vector3.up;
                            }
                            // The old cells are freed before SetNode moves the start node, and
                            // then the new footprint is marked used; reversing this order would
                            // free the new cells instead.
                            TileMapManager.Instance.SetNodeAndNeighborUsed(dragBuilding.data.startNode, dragBuilding.data.hSize, dragBuilding.data.vSize, false);
                            dragBuilding.data.SetNode(newNode);
                            TileMapManager.Instance.SetNodeAndNeighborUsed(newNode, dragBuilding.data.hSize, dragBuilding.data.vSize, true);
                        }
                    }
                }
            }
        }
    }

    public void OnInputZoomUpdate(float delta)
    {
    }

    /// <summary>
    /// Both lookup helpers cast up to 1000 units against a single layer and return the hit object's
    /// component, or null when nothing is hit or the object lacks that component.
    /// </summary>
    Tile GetTileUnderPoint(Vector2 pos)
    {
        Tile tile = null;
        Ray ray = mainCam.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000, LayerMask.GetMask(new string[] { "Tile" })))
        {
            if (hit.collider != null)
            {
                tile = hit.collider.gameObject.GetComponent<Tile>();
            }
        }
        return tile;
    }

    Building GetBuildingUnderPoint(Vector2 pos)
    {
        Building b = null;
        Ray ray = mainCam.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(ray.origin, ray.direction, out hit, 1000, LayerMask.GetMask(new string[] { "Building" })))
        {
            if (hit.collider != null)
            {
                b = hit.collider.gameObject.GetComponent<Building>();
            }
        }
        return b;
    }

    /// <summary>
    /// Lazily finds an existing CityManager, or creates a new GameObject carrying one when none
    /// exists, and caches the result in the static field.
    /// </summary>
    public static CityManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<CityManager>();
                if (instance == null)
                {
                    GameObject obj = new GameObject("CityManager");
                    instance = obj.AddComponent<CityManager>();
                }
            }
            return instance;
        }
    }

    static CityManager instance;


}
