/*
 * Lists the player's materials. Each time the panel becomes active it creates one reward view per
 * id in itemIds, showing the current count. Each time it becomes inactive it destroys every child
 * of the container. OnHide shows UICity's material button again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MaterialPanel : BasePanel
{
    public GameObject matItemPrefab;
    public Transform itemContainer;
    public int[] itemIds;

    
    void OnEnable()
    {
        Debug.Log("Item count panle onenable");
        //刷新    
        SetRewards();


    }

    void OnDisable()
    {
        Debug.Log("Item count panle OnDisable");
        Clear();
    }

    void Clear()
    {
        // Destroy takes effect at frame end, so the children stay in the container until then.
        for (int i = itemContainer.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(itemContainer.GetChild(i).gameObject);
        }
    }
    void Update()
    {
        
    }


    public void SetRewards()
    {
        UIRewardItem claim = null;

        for (int i = 0; i < itemIds.Length; i++)
        {
            GameObject go = GameObject.Instantiate(matItemPrefab, itemContainer);
            go.transform.localScale = Vector3.one;
            go.transform.localPosition = new Vector3(0, 0.5f, 0);
            claim = go.GetComponent<UIRewardItem>();
            // Views whose prefab lacks UIRewardItem stay in the list with no data.
            if (claim != null)
            {
                ItemClaim itemclaim = new ItemClaim();
                int item_id = itemIds[i];
                itemclaim.itemId = item_id;
                itemclaim.count = (int)Var.getItemCount(item_id);
                
                claim.SetData(itemclaim);
            }
        }

    }

    public void OnCloseBtnClick()
    {
        Hide();
    }

    public override void OnHide()
    {
        UICity.instance.materialBtn.SetActive(true);
    }
}
