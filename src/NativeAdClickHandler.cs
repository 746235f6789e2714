/*
 * Receives pointer-down events from the UI event system and ignores them.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class NativeAdClickHandler : MonoBehaviour, IPointerDownHandler
{

    public void OnPointerDown( PointerEventData eventData )
    {
    }

}
