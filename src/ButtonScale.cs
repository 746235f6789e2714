/*
 * Shrinks a button's visual while it is pressed and restores it on release. The scale to restore
 * is read from this object's own transform at press time and applied to content_sprite when set,
 * or to this object otherwise.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EventSystem = UnityEngine.EventSystems.EventSystem;

public class ButtonScale : MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerUpHandler
{
    private Vector3 start_scale = Vector3.zero;
    public float scaleTo = 0.9f;

    public GameObject content_sprite;

    private void Start()
    {
    }




    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Read from this transform even when content_sprite is the object being scaled.
        start_scale = this.transform.localScale;

        // Disabled buttons do not shrink, but release still writes start_scale back.
        if (this.GetComponent<Button>().enabled)
        {
            // With scaleTo 0.9, a scale of (1, 1, 1) becomes (0.9, 0.9, 0.9).
            getContentSprite().transform.localScale = new Vector3(start_scale.x * scaleTo, start_scale.y * scaleTo, start_scale.z * scaleTo);
        }

    }

    public void OnPointerUp(UnityEngine.EventSystems.PointerEventData eventData)
    {
        getContentSprite().transform.localScale = start_scale;
    }

    GameObject getContentSprite()
    {
        GameObject returnedObject = this.gameObject;

        if(content_sprite != null)
        {
            returnedObject = content_sprite;
        }

        return returnedObject;
    }


}
