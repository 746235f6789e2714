/*
 * In-game HUD: the label shows the stored level, the back button appears when play starts, and the
 * skip-wall button slides in and out with DOTween. Going back clears startGameFromCity and reloads
 * GameplayScene through Var.ChangeScene.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIGameplay : MonoBehaviour
{
    public Text levelLabel;

    public GameObject skipWallButton;

    public GameObject backBtn;

    void Start()
    {
        levelLabel.text = "关卡 "+ Var.getLevel().ToString();
    }

    public void StartGame()
    {
        backBtn.SetActive(true);
    }

    public void OnBackMenuClick()
    {
        Var.startGameFromCity = false;
        backBtn.SetActive(false);
        Var.ChangeScene ("GameplayScene", new Color(0.05f, 0.05f, 0.05f, 1.0f), 3.25f, null);
    }

    public void showSkipWallButton()
    {
        RectTransform trans = skipWallButton.GetComponent<RectTransform>();
        // Killing running tweens first stops a half-finished hide from fighting the slide-in.
        trans.DOKill();
        // Snaps the button off-screen at x 200, then springs it to x -80 over 0.5s.
        trans.anchoredPosition3D = new Vector3(200, trans.anchoredPosition3D.y, trans.anchoredPosition3D.z );
        trans.DOAnchorPosX(-80, 0.5f).SetEase(Ease.OutElastic, 1, 0.75f);
        skipWallButton.SetActive(true);
        skipWallButton.GetComponent<Button>().interactable = true;
    }

    public void hideSkipWallButton()
    {
        RectTransform trans = skipWallButton.GetComponent<RectTransform>();
        trans.DOKill();
        // Only slides the button out and blocks clicks; the object itself stays active.
        trans.DOAnchorPosX(200, 0.5f).SetEase(Ease.InOutSine, 1, 2.3f);
        skipWallButton.GetComponent<Button>().interactable = false;
    }
}
