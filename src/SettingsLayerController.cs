/*
 * Drives the settings panel. animateOnEnter syncs the sound, vibration, no-ads and GDPR buttons
 * with the current state, then pops the listed objects in one after another. Button handlers
 * change the setting through SoundSingleton or SayKit and refresh the matching button.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class SettingsLayerController : MonoBehaviour
{
    public Button gdprButton;
    public Button soundButton;
    public Button vibrationButton;
    public Button noAdsButton;
    public List<GameObject> listOfAnimationObjects;

    public void animateOnEnter()
    {
        refreshSoundButton();
        refreshVibrationButton();
        refreshRemoveAdsButton();
        refreshGdprButton();

        // Every entry sequence shares id 222665, so this stops a half-finished entry animation
        // before restarting. DOKill on each transform also stops any other tweens on it.
        DOTween.Kill(222665, false);

        for (int i = 0; i < listOfAnimationObjects.Count; i++)
        {
            GameObject go = listOfAnimationObjects[i];

            go.transform.DOKill(false);

            go.transform.localScale = new Vector3(0, 0, 0);


            Sequence s = DOTween.Sequence();
            // Staggers the starts by 0.05 s per index, so the fourth object (i = 3) begins at 0.15
            // s and finishes 0.5 s later.
            s.AppendInterval(0.05f * i);
            s.Append(go.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack, 1f, 0.65f));
            s.SetId(222665);
        }
    }

    private void refreshSoundButton()
    {
        soundButton.GetComponent<ToggleButtonHelper>().setActiveState(SoundSingleton.Instance.is_soundEnabled());
    }

    private void refreshVibrationButton()
    {
        // The vibration button is hidden unconditionally, including after a tap.
        vibrationButton.gameObject.SetActive(false);
    }

    public void refreshRemoveAdsButton()
    {
        // Only a return of exactly 1 hides the button, and any other value shows it.
        if (Purchaser.didPurchasedNoAds() == 1)
        {
            noAdsButton.gameObject.SetActive(false);
        }
        else
        {
            noAdsButton.gameObject.SetActive(true);
        }
    }

    public void refreshGdprButton()
    {
        // check if gdpr popup is even available
        bool? gdprAvailable = SayKit.isGdprApplicable();
        // Only a definite false hides the button. A null result leaves it as it is, and this
        // method never shows it again.
        if (gdprAvailable != null && gdprAvailable == false)
        {
            // hide gdpr button
            gdprButton.gameObject.SetActive(false);
        }
    }

    public void didSelectGdprButton()
    {
        // run gdpr popup
        SayKit.revokeGdprConsent();
    }

    public void didSelectSoundButton()
    {
        SoundSingleton.Instance.setSoundEnabled(!SoundSingleton.Instance.is_soundEnabled());
        refreshSoundButton();
    }

    public void didSelectVibrationButton()
    {
        refreshVibrationButton();
    }

}
