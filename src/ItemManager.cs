/*
 * Persistent singleton that loads the item table from the data/ItemConfig XML resource in Awake
 * and looks entries up by id. A duplicate created by a later scene destroys its own GameObject, so
 * the first instance and its loaded table survive scene loads.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{

    private ItemConfig[] items;
    static ItemManager instance;
    public static ItemManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<ItemManager>();
            }
            if(instance == null)
            {
                Debug.LogError("这个场景没有ItemManager，请从主场景打开！");
            }
            return instance;
        }
    }

    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(this.gameObject);
        LoadConfig();
    }

    void LoadConfig()
    {
        string itemConfigContent = Resources.Load<TextAsset>("data/ItemConfig").text;
        items = FileUtils.DeSerialXML<ItemConfig[]>(itemConfigContent);
    }

    /// <summary>
    /// Linear search that returns the first match, or null when the id is absent.
    /// </summary>
    public ItemConfig GetItem(int itemId)
    {
        for(int i = 0;i < items.Length;i ++)
        {
            if(items[i].itemId == itemId)
            {
                return items[i];
            }
        }
        return null;
    }
}
