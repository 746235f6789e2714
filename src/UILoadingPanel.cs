/*
 * Loading overlay with a slider: Show activates it at zero, SetProgress moves the slider, Hide
 * deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoadingPanel : MonoBehaviour {

    public Slider slider;
    public void Show()
    {
        this.gameObject.SetActive(true);
        slider.value = 0;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void SetProgress(float progress)
    {
        slider.value = progress;
    }
}
