/*
 * Routes the game's ad and analytics requests through one persistent MonoBehaviour. InitSDK starts
 * Umeng analytics with umengKey and creates the XinDong wrapper. Until InitSDK runs, xingdongAD is
 * null, and every ad method logs and returns without showing anything. Ad ids are inspector fields
 * passed straight to the wrapper, while isFeedShow and the guide state decide whether a banner may
 * appear. A rewarded video keeps its callback in rewardCallback until OnVideoReward reports
 * success, and Awake with Instance keeps a single surviving object across scene loads.
 */
using UnityEngine;
using Umeng;

public class SDKManager : MonoBehaviour {
    /// <summary>
    /// Set by ShowFeed and cleared by HideFeed, even when no ad object exists. While it is true,
    /// ShowBanner does nothing.
    /// </summary>
    public bool isFeedShow = false;
    [UniName("友盟APPKey", false)]
    public string umengKey = "";
    public string bannerId = "";
    public string interstitalId = "";
    public string videoId = "";
    public string feedId = "";
    public string inFeedId = "";
    public string fullScnVideoId = "";
    public string midFeedId = "";
    /// <summary>
    /// Created only by InitSDK, and checked for null by every ad method.
    /// </summary>
    XinDongAdvertisement xingdongAD;
    /// <summary>
    /// Pending reward for the last ShowVideo request, run and cleared by OnVideoReward.
    /// </summary>
    System.Action rewardCallback;

    private static SDKManager instance;

    //初始化SDK
    public void InitSDK() {
        InitUMeng();
        InitXinDong();
    }

    /// <summary>
    /// 初始化信动广告
    /// </summary>
    void InitXinDong() {
        xingdongAD = new XinDongAdvertisement();
        xingdongAD.Init();
    }

    /// <summary>
    /// 初始化友盟
    /// </summary>
    void InitUMeng() {
        Analytics.StartWithAppKeyAndChannelId(umengKey, "common");
    }

    /// <summary>
    /// 隐藏除视频广告外的所有广告
    /// </summary>
    public void HideAllAd() {
        // Hiding the feed here also clears isFeedShow, which lets a later ShowBanner through
        // again.
        HideBanner();
        HideFeed();
        HideInFeed();
    }

    /// <summary>
    /// 展示横屏小广告
    /// </summary>
    public void ShowBanner() {
        Debug.Log("ShowBanner, " + isFeedShow + GuideManager.Instance.IsCompleteGuide());
        // Banners are blocked while a feed is showing and until the guide is completed, so
        // isFeedShow false with an incomplete guide still returns.
        if (isFeedShow || !GuideManager.Instance.IsCompleteGuide())
            return;

        Debug.Log("播放横幅");
        if (xingdongAD == null)
            return;
        xingdongAD.ShowBanner(bannerId);
    }

    /// <summary>
    /// 隐藏横屏小广告
    /// </summary>
    public void HideBanner() {
        Debug.Log("掩藏横幅");
        if (xingdongAD == null)
            return;
        xingdongAD.HideBanner();
    }

    /// <summary>
    /// 各种建筑进入统计
    /// </summary>
    public void AnalyticBuilding(BuildingType buildingType,int buildingId) {
        Debug.Log("AnalyticBuilidng:" + buildingType + ", id:" + buildingId);
        // Uses the same ShowVideoEntry event name as AnalyticVideoEntry. The label joins the type
        // text and the id with no separator, so a type printing as A with id 12 gives A12.
        Analytics.Event("ShowVideoEntry", buildingType + "" + buildingId);
    }
    /// <summary>
    /// 记录道具统计
    /// </summary>
    public void AnalyticItem(string itemId,int count, Umeng.GA.BonusSource source)
    {
        Debug.Log("AnalyticItem:" + itemId + ", count:" + count + ", source:" + source);
        Umeng.GA.Bonus(itemId, count, 0, source);
    }
    /// <summary>
    /// 关卡统计
    /// </summary>
    public void AnalyticLevel(bool finish)
    {
        Debug.Log("AnalyticLevel,IsFinish:" + finish);
        // Both calls label the level as "level" plus Var.getLevel(), so level 5 is recorded as
        // level5. A finish value of false marks the start.
        if (!finish)
            Umeng.GA.StartLevel("level" + Var.getLevel());
        else
            Umeng.GA.FinishLevel("level" + Var.getLevel());
    }
    /// <summary>
    /// 视频入口统计
    /// </summary>
    public void AnalyticVideoEntry(string place)
    {
        Debug.Log("AnalyticVideo:" + place);
        Analytics.Event("ShowVideoEntry",place);
    }
    ///播放视屏广告
    public void ShowVideo(System.Action _rewardCallback,string analyticLable) {
        Debug.Log("播放视频广告");
        // In the Windows editor the reward is granted at once, with no analytics event and no
        // native call.
        if (Application.platform == RuntimePlatform.WindowsEditor) {
            _rewardCallback();
            return;
        }

        Analytics.Event("ShowVideo", analyticLable);
        // The callback is stored before the null check, so it stays pending even without an ad
        // object until the next ShowVideo replaces it.
        rewardCallback = _rewardCallback;
        if (xingdongAD == null)
            return;
        xingdongAD.ShowVideo(videoId);
    }

    ///加载全屏视频广告
    public void LoadFullVideo() {
        Debug.Log("加载全屏视频广告");
        if (xingdongAD == null)
            return;
        xingdongAD.LoadFullVideoAd(fullScnVideoId);
    }

    ///播放全屏视屏广告
    public void ShowFullScnVideo() {
        Debug.Log("展示全屏视频广告");
        if (xingdongAD == null)
            return;
        xingdongAD.ShowFullVideoAd(fullScnVideoId);
    }

    ///加载视屏广告
    public void LoadVideo() {
        Debug.Log("加载视频广告");
        if (xingdongAD == null)
            return;
        xingdongAD.LoadVideo(videoId);
    }

    /// <summary>
    /// 展示信息流
    /// </summary>
    public void ShowFeed() {
        Debug.Log("展示信息流");
        isFeedShow = true;
        if (xingdongAD == null)
            return;
        xingdongAD.ShowFeed(feedId);
    }

    /// <summary>
    /// 隐藏信息流
    /// </summary>
    public void HideFeed() {
        Debug.Log("掩藏信息流");
        isFeedShow = false;
        if (xingdongAD == null)
            return;
        xingdongAD.HideFeed();
    }

    /// <summary>
    /// 中间入口展示信息流
    /// </summary>
    public void ShowMidFeed()
    {
        Debug.Log("展示中间信息流");
        if (xingdongAD == null)
            return;
        // Uses the same native feed call as ShowFeed but with midFeedId, and leaves isFeedShow
        // unchanged, so it does not block banners.
        xingdongAD.ShowFeed(midFeedId);
    }

    /// <summary>
    /// 隐藏中间信息流 
    /// </summary>
    public void HideMidFeed()
    {
        Debug.Log("隐藏中间信息流");
        if (xingdongAD == null)
            return;
        // Uses the same argument-less native hide as HideFeed but, unlike it, does not clear
        // isFeedShow.
        xingdongAD.HideFeed();
    }

    /// <summary>
    /// 展示贴片广告
    /// </summary>
    public void ShowInFeed() {
        Debug.Log("展示贴片");
        if (xingdongAD == null)
            return;
        xingdongAD.ShowInFeed(inFeedId);
    }
    /// <summary>
    /// 隐藏贴片广告
    /// </summary>
    public void HideInFeed() {
        Debug.Log("隐藏贴片");
        if (xingdongAD == null)
            return;
        xingdongAD.HideInFeed();
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void ShowInterstitial() {
        Debug.Log("展示插屏");
        if (xingdongAD == null)
            return;
        xingdongAD.ShowInterstitial(interstitalId);
    }

    /// <summary>
    /// A substring match on "true" runs and clears the stored callback. Any other result leaves the
    /// callback pending.
    /// </summary>
    public void OnVideoReward(string result) {
        Debug.Log("OnVideoReward:" + result);
        if (result.Contains("true")) {
            if (rewardCallback != null) {
                rewardCallback();
            }
            rewardCallback = null;
        }
    }

    #region instance

    void Awake()
    {
        // A later SDKManager destroys its whole GameObject, and the surviving one is kept across
        // scene loads.
        if (Instance != null && Instance != this)
            Object.Destroy(this.gameObject);
        else
            Object.DontDestroyOnLoad(this.gameObject);
    }

    public static SDKManager Instance {
        get {
            // Looks up a scene instance first and creates a new GameObject only when none exists.
            // A created one has empty ids and key, and its own Awake keeps it across loads.
            if (instance == null) {
                instance = FindObjectOfType<SDKManager>();
            }
            if (instance == null) {
                GameObject go = new GameObject("SDKManager");
                instance = go.AddComponent<SDKManager>();
            }
            return instance;
        }
    }
    #endregion
}
