/*
 * Component that exposes an icon image and a count text for a material entry.
 */
using UnityEngine;

public class UIMaterialItem : MonoBehaviour
{
    public UnityEngine.UI.Image icon;
    public UnityEngine.UI.Text count;
    void Start()
    {

    }

    void Update()
    {

    }
}
