/*
 * Plays a named sound at a set volume whenever the Button on the same GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonAudio : MonoBehaviour
{
    public string audioName = "New_TouchButton";
    public float volum = 2.0F;

    private Button target;

    private void Awake()
    {
        target = this.gameObject.GetComponent<Button>();
        // Without a Button the component does nothing, since no listener is added.
        if(target != null)
        {
            target.onClick.AddListener(OnButtonClick);
        }
    }

    private void OnButtonClick()
    {
        if(SoundSingleton.Instance != null)
        {
            SoundSingleton.Instance.playSound(this.audioName, false, volum);
        }
    }
}
