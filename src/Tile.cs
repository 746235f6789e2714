/*
 * Scene component for one map cell that swaps its locked and normal visuals based on its Node and
 * toggles an optional selection marker.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    public GameObject normal;
    public GameObject unlock;
    public GameObject selectedObj;
    public Node node;

    public void OnTileUnlock()
    {

    }

    public void RefreshTile()
    {
        // Does nothing until a node is assigned.
        if (node != null)
        {
            unlock.SetActive(node.locked);
            normal.SetActive(!node.locked);
        }
    }

    public void OnSelected()
    {
        if (selectedObj != null)
        {
            selectedObj.SetActive(true);
        }
    }

    public void OnCancelSelected()
    {
        if (selectedObj != null)
        {
            selectedObj.SetActive(false);
        }
    }
}
