/*
 * Hub for the city scene's UI. It holds the panels, exposes itself through the static instance set
 * in Awake, and routes button actions to the panels, CityManager and TileMapManager. Most menu
 * actions hide the main menu and the material panel before showing a sub-panel. City data is saved
 * before either scene change, when S is pressed and on application quit. It also removes and
 * rotates placed buildings, and allows unlocking a new map area only if the map limit, cleared
 * level and item stock all permit it.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using System;

public class UICity : MonoBehaviour
{
    public MainPanel mainMenu;
    public OfflinePanel offlinePanel;
    public BuildingPanel buildGroup;
    public UpgradePanel upgradeGroup;
    public PopBuildingItemPanel popBuildItemMenu;
    public ConfirmPanel confirPanel;
    public CityTipsItem tipItem;
    public PopConfirmBuildMenu popConfirmBuildMenu;
    public VideoRewardPanel videoRewardPanel;
    public MaterialPanel materialPanel;
    public GameObject materialBtn;
    public Camera uiCam;
    public static UICity instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // OnPaintClick sets this flag when leaving for the gameplay scene. On return it is
        // consumed here, so the offline panel shows only on other kinds of entry.
        if (Var.startGameFromCity)
        {
            Var.startGameFromCity = false;
        }
        else
        {
            offlinePanel.Show();
        }
        mainMenu.Show();
    }

    public void OnBuildClick()
    {
        mainMenu.Hide();
        buildGroup.Show();
        materialPanel.Hide();
    }

    public void UpgradeBuilding(Building _target = null)
    {
        mainMenu.Hide();
        upgradeGroup.ShowWithBuilding(_target);
        materialPanel.Hide();
    }

    public void OnMateriaBtnClick()
    {
        materialBtn.SetActive(false);
        materialPanel.Show();
    }

    public void OnPaintClick()
    {
        CityManager.Instance.cityData.SaveData();
        Var.startGameFromCity = true;
        Var.ChangeScene("GameplayScene", new Color(0.05f, 0.05f, 0.05f), 3.25f);
    }

    public void RemoveBuilding(Building _target)
    {
        popBuildItemMenu.OnHide();
        // Lowers the built count first so the next copy's compounded price drops back, then
        // removes the progress widget and the map object.
        _target.buildingConfig.buildedNum--;
        UIBuildingProgressManager.Instace.RemoveProgressWidget(_target);
        CityManager.Instance.mapContainer.RemoveBuilding(_target);
        if (null != SoundSingleton.Instance)
        {
            SoundSingleton.Instance.playSound("paint_6", false, 10f);
        }
    }

    public void OnUnlockTileClick()
    {
        if (CanUnlockNewTile())
        {
            // The cost is read again at confirm time, using the same unlock count, and it is spent
            // before the new tiles are unlocked.
            confirPanel.Show(string.Format("是否消耗 {0} 解锁一块新区域？", CityManager.Instance.unlockTileModels[Var.GetMapUnlockCount()].ToString()), () =>
             {
                 Var.ConsumeItems(CityManager.Instance.unlockTileModels[Var.GetMapUnlockCount()].unlockConsumes);
                 TileMapManager.Instance.UnlockNewTiles();
             });
        }
    }

    /// <summary>
    /// 判断是否可以解锁新地块
    /// 1.是否已解锁最大地图
    /// 2.是否通过关卡
    /// 3.消耗是否足够
    /// </summary>
    /// <returns></returns>
    bool CanUnlockNewTile()
    {
        int mapUnlockCount = Var.GetMapUnlockCount();
        // Checks run in order: map limit, cleared level, then each required item. The first
        // failure shows a tip and stops.
        if (mapUnlockCount >= CityManager.Instance.unlockTileModels.Length)
        {
            Debug.Log("已经无法再扩建!");
            ShowTips("已经扩建到最大啦！", false);
            return false;
        }
        int needLevelId = CityManager.Instance.unlockTileModels[mapUnlockCount].unlockLevel;
        if (Var.getLevel() < needLevelId)
        {
            Debug.Log(string.Format("需要通过关卡{0}", needLevelId));
            ShowTips(string.Format("解锁新区域需要通过关卡{0}", needLevelId), false);
            return false;
        }
        ItemConsumeModel consumeItem = null;
        for (int i = 0; i < CityManager.Instance.unlockTileModels[mapUnlockCount].unlockConsumes.Length; i++)
        {
            consumeItem = CityManager.Instance.unlockTileModels[mapUnlockCount].unlockConsumes[i];
            if (consumeItem == null)
            {
                Debug.Log("消耗条件配置错误！");
                return false;
            }
            // Any single item below its required count fails the whole check, for example needing
            // 50 of an item while holding 49.
            float _itemCount = Var.getItemCount(consumeItem.itemId, 0);
            if (_itemCount < consumeItem.count)
            {
                ShowTips(string.Format("解锁该区域需要 {0}！", CityManager.Instance.unlockTileModels[mapUnlockCount].ToString()), false);
                Debug.Log(string.Format("需要 {0}x{1}！", ItemManager.Instance.GetItem(consumeItem.itemId).itemName, consumeItem.count));
                return false;
            }
        }
        return true;
    }

    public void RotateBuilding(Building _target)
    {
        //确定下一个位置，是否可以摆放
        Node nextStartNode = null;
        // An unrotated building's anchor is its start node. A rotated one is anchored vSize-1
        // steps along v from the start node, so the search begins at that node.
        if (!_target.data.rotated)
        {
            nextStartNode = _target.data.startNode;
        }
        else
        {
            nextStartNode = TileMapManager.Instance.nodes[_target.data.startNode.h, _target.data.startNode.v + _target.data.vSize - 1];
        }
        // The sizes are passed swapped (vSize, hSize) to look for room for the rotated footprint
        // around that node. Null means there is no fit, and nothing changes.
        Node targetNode = TileMapManager.Instance.GetSuitableNodeAroundTargetNode(nextStartNode, _target.data.vSize, _target.data.hSize, _target);
        if (null != targetNode)
        {
            // Frees the old cells using the current sizes, then moves and rotates the data. After
            // that it marks cells from the new node, using the sizes as they stand after Rotate.
            TileMapManager.Instance.SetNodeAndNeighborUsed(_target.data.startNode, _target.data.hSize, _target.data.vSize, false);
            _target.data.SetNode(targetNode);
            _target.data.Rotate();
            TileMapManager.Instance.SetNodeAndNeighborUsed(targetNode, _target.data.hSize, _target.data.vSize, true);
            Debug.Log("可以旋转");
        }
        else
        {
            Debug.Log("不可以旋转");
            return;
        }
        popBuildItemMenu.OnHide();
        var eulerAngles = new Vector3(_target.transform.localEulerAngles.x, _target.data.rotated ? -90 : 0, _target.transform.localEulerAngles.z);
        // Mirrors the model on x on every turn, alongside the yaw tween between 0 and -90 degrees.
        _target.modelContainer.transform.localScale = new Vector3(_target.modelContainer.localScale.x * -1, _target.modelContainer.localScale.y, _target.modelContainer.localScale.z);
        _target.transform.DOLocalRotate(eulerAngles, 0.3f);
        //设置自动位移坐标
        if (!_target.data.rotated)
        {
            // The object sits one unit above its node. For a rotated building, the node used is
            // vSize-1 steps along v from the new start node.
            _target.transform.localPosition = targetNode.GetNodePosition() + Vector3.up;
            return;
        }
        _target.transform.localPosition = TileMapManager.Instance.nodes[targetNode.h, targetNode.v + _target.data.vSize - 1].GetNodePosition() + Vector3.up;
    }

    public void ShowPopBuildPanel(Building builiding)
    {
        popBuildItemMenu.OnShow(builiding);
    }

    public void ShowPopConfirmBuildPanel(Building building, System.Action<bool> resault)
    {
        popConfirmBuildMenu.Show(building, resault);
    }

    public void ShowMainMenu()
    {
        mainMenu.Show();
    }

    public void OnPanelHide(BasePanel panel)
    {
        if (panel)
        {
            panel.OnHide();
        }
    }

    public void ShowVideoRewardPanel()
    {
        videoRewardPanel.Show();
    }

    public void ShowTips(string desc, bool showVideoReward = false)
    {
        tipItem.Show(desc, showVideoReward, 0f, null);
    }

    public void OnBackMenuClick()
    {
        CityManager.Instance.cityData.SaveData();
        // Unlike OnPaintClick, this leaves startGameFromCity unset, so the next entry into the
        // city shows the offline panel.
        Var.ChangeScene("GameplayScene", new Color(0.05f, 0.05f, 0.05f), 3.25f);
    }

    void Update()
    {
        TestCommand();
    }

    void TestCommand()
    {
        // Pressing S saves the city data at any time.
        if (Input.GetKeyDown(KeyCode.S))
        {
            //存储建造数据
            CityManager.Instance.cityData.SaveData();
        }
    }

    void OnApplicationQuit()
    {
        CityManager.Instance.cityData.SaveData();
    }
}
