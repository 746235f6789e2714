/*
 * A grid tile that can hold one dropped item. SetDropItem spawns the item's prefab above the tile.
 * MoveTriggerThis collects it once, shrinking the model away and playing a sound.
 */
using DG.Tweening;
using static Umeng.GA;
using UnityEngine;

public class TileController : MonoBehaviour {

    private int itemId;
    /// <summary>
    /// Set on the first collection so that later triggers on the same tile do nothing; SetDropItem
    /// resets it.
    /// </summary>
    private bool goted = false;
    private GameObject buildingGO;

    public int x_pos;

    public int z_pos;

    public bool isUsed;

    public bool isPainted;

    public bool isPainterStartTile;

    public void SetDropItem(int _itemId)
    {
        goted = false;
        itemId = _itemId;
        // An item id of 0 means the tile holds nothing, so no prefab is loaded.
        if (itemId != 0)
        {
            ItemConfig config = ItemManager.Instance.GetItem(itemId);
            // The prefab path is ITEM_PATH followed by the id as text, and the spawned object sits
            // one unit above the tile's origin.
            GameObject itemPref= Resources.Load<GameObject>(ConstGameData.ITEM_PATH + itemId);
            buildingGO = Instantiate(itemPref);
            buildingGO.name = config.itemName;
            buildingGO.transform.parent = transform;
            buildingGO.transform.localPosition = new Vector3(0, 1, 0);
        }
    }

    public void MoveTriggerThis()
    {
        if (goted) return;
        if (itemId!=0)
        {
            goted = true;
            Debug.Log("获取道具:"+ itemId);
            if (buildingGO!=null)
            {
                // The model shrinks to zero over 0.3s with a bounce and is deactivated when the
                // tween finishes, not destroyed.
                buildingGO.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.OutBounce).onComplete = () =>
                {
                    buildingGO.SetActive(false);
                };
            }
            SoundSingleton.Instance.playSound("New_BuildingComplete",false);
        }
    }
}
