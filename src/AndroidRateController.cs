/*
 * Drives an animated star-rating popup. animate resets the popup, the close button and the stars
 * to zero scale, rewires each star's click to pressedStar, then chains elastic scale-ins. Stars
 * grow in one by one after the popup finishes, and the close button appears only after a
 * configured delay. pressedStar records the chosen star's index in selectedStars and, when
 * animating, enables the rate button and lights the stars up to that index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AndroidRateController : MonoBehaviour {

    public GameObject popup;

    public Button rateButton;

    public Button closeButton;

    public int selectedStars;

    public List<GameObject> stars;


    public void animate()
    {
        popup.transform.DOKill();
        popup.transform.localScale = new Vector3 (0, 0, 0);

        closeButton.transform.localScale = new Vector3(0,0,0);

        // Stops star tweens left over from a previous showing; each star sequence below is tagged
        // with this same id.
        DOTween.Kill (2226677);

        for (int i = 0; i < stars.Count; i++) {
            var star = stars [i];

            star.transform.localScale = new Vector3(0,0,0);

            var button = star.GetComponent<Button> ();

            button.onClick.RemoveAllListeners ();
            // button is declared inside the loop, so each listener captures its own star's button.
            button.onClick.AddListener (delegate() 
                {
                	pressedStar(button, true);
            });
        }

        Sequence popupSequence = DOTween.Sequence ();

        popupSequence.Append (popup.transform.DOScale (new Vector3 (1, 1, 1), 0.5f).SetEase (Ease.OutElastic, 1, 0.65f));

        popupSequence.AppendCallback (delegate {
            for (int i =  0; i < stars.Count; i++) {
                var star = stars [i];

                Sequence starSequence = DOTween.Sequence();

                // Staggers the stars by 50 ms each: the fourth star (i = 3) starts 0.15 s after
                // the popup finishes.
                starSequence.AppendInterval(0.05f * i);

                starSequence.Append (star.transform.DOScale (new Vector3 (0.9f, 0.9f, 0.9f), 0.5f).SetEase (Ease.OutElastic, 1, 0.65f));

                starSequence.SetId(2226677);
            }

        });

        // The close button stays at zero scale for this many seconds before scaling in.
        var delay = SayKitConfigAccess.GetAndroidRatePopupCloseDelay();

        Sequence closeSequence = DOTween.Sequence ();

        closeSequence.AppendInterval (delay);

        closeSequence.Append (closeButton.transform.DOScale (new Vector3 (1, 1, 1), 0.5f).SetEase (Ease.OutElastic, 1, 0.65f));

        // Preselects the first star without visuals, so selectedStars holds its index while the
        // rate button and stars are left as they are.
        pressedStar (stars[0].GetComponent<Button> (), false);
    }

    public void pressedStar(Button button, bool animate)
    {
        var star = button.gameObject.GetComponent<StarScript> ();

        var rateButtonHelper = rateButton.gameObject.GetComponent<AndroidRateButtonHelper> ();
        selectedStars = star.index;

        // Only real taps update the visuals; the preselect made at the end of animate skips this
        // block.
        if(animate)
        {
            rateButton.enabled = true;
            rateButtonHelper.refreshState (true);

            for (int i = 0; i < stars.Count; i++) {
                var star2 = stars [i];

                bool state = false;

                // star.index acts as a count: a pressed star with index 3 lights list positions 0,
                // 1 and 2 and unlights the rest.
                if(i < star.index)
                {
                    state = true;
                }

                star2.gameObject.GetComponent<StarScript> ().refreshState (state);

            }
        }

    }

}
