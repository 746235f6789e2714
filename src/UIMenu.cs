/*
 * Runs the main menu. Awake starts the SDK, and every Awake runs before any Start in the scene.
 * Start can therefore show the banner and preload videos. Start also routes the tutorial guide,
 * shows a pending blueprint unlock and begins looped background music. Play starts a level in
 * place, but only for the first picture. The city button loads CityScene while driving the shared
 * loading panel.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class UIMenu : MonoBehaviour
{
    public Image logo;

    public Button settings;

    public GameObject playBtnGroup;

    public GameObject cityBtnGroup;

    public MainUIPicShow pictureShow;

    public UnlockBuildingTip unlockBuildingTip;

    void Awake()
    {
        SDKManager.Instance.InitSDK();
    }

    void Start()
    {
        // The flag is static, so this runs once per app session, not on every menu load.
        if (!Var.did_see_main_menu)
        {
            Var.did_see_main_menu = true;
            this.animateOnEnter();
        }

        // While this guide step is active the city buttons are hidden. Otherwise a blueprint
        // granted since the last check is shown once, because IsGetNewBluePrint clears it.
        if (GuideManager.Instance.CheckGuide(GlobalGuideIndex.点击开始游戏))
        {
            this.cityBtnGroup.SetActive(false);
        }
        else
        {
            int buidingId = Var.IsGetNewBluePrint();
            if (buidingId>0)
            {
                Debug.Log("解锁新建筑");
                unlockBuildingTip.Show(buidingId);
            }
            GuideManager.Instance.CheckGuide(GlobalGuideIndex.点击我的家园);
        }

        // The looping volume works out to 0.3 * 0.5 = 0.15 inside SoundSingleton.
        SoundSingleton.Instance.playSound("New_Background", true, 0.5f);


        SDKManager.Instance.ShowBanner();
        SDKManager.Instance.LoadVideo();
        SDKManager.Instance.LoadFullVideo();
    }

    public void OnPlayClick()
    {
        // Any picture other than index 0 is treated as locked.
        if (pictureShow.currentIndex!=0)
        {
            Debug.Log("该城市尚未解锁！");
            return;
        }
        Var.AddIntoPaintCount();


        GuideManager.Instance.HideGuide();

        this.pictureShow.gameObject.SetActive(false);
        GameplayController.Instance.onLevelStarted();
        SDKManager.Instance.AnalyticLevel(false);
    }

    public void OnCityClick()
    {
        Var.AddIntoCityCount();
        GuideManager.Instance.HideGuide();

        // The loading panel takes progress reports during the fade and hides when the scene change
        // completes.
        Var.ChangeScene("CityScene", new Color(0.05f, 0.05f, 0.05f, 1.0f), 3.25f, () =>
        {
            GameplayController.Instance.loadingPanel.Hide();
        }, (float progress) =>
        {

            GameplayController.Instance.loadingPanel.SetProgress(progress);

        });
        GameplayController.Instance.loadingPanel.Show();
    }

    public void animateOnEnter()
    {

    }

    public void animateOnExit()
    {
        logo.DOFade(0, 0.25f);
        settings.interactable = false;
        settings.GetComponent<Image>().DOFade(0, 0.25f);

        // Invoke finds destroyMe by its name, so renaming that method silently stops this call.
        this.Invoke("destroyMe", 2.0f);

        this.playBtnGroup.SetActive(false);
        this.cityBtnGroup.SetActive(false);
    }

    /// <summary>
    /// Only deactivates the menu; the object is not destroyed.
    /// </summary>
    public void destroyMe()
    {
        this.gameObject.SetActive(false);
    }
}
