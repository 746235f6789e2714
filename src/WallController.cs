/*
 * Passes a drop item id to the wall's BoardController and shows or hides its painter.
 */
using UnityEngine;

public class WallController : MonoBehaviour
{
    public void prepare(int itemId)
    {
        GetComponentInChildren<BoardController>(true).prepare(itemId);
    }

    public void showPainter(bool show)
    {
        GetComponentInChildren<BoardController>(true).painter.gameObject.SetActive(show);
    }
}
