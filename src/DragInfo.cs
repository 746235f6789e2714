/*
 * Holds one GameObject reference, which Clear sets back to null.
 */
using UnityEngine;

public class DragInfo
{
    public GameObject target;

    public void Clear()
    {
        target = null;
    }
}
