/*
 * Forwards ad requests from SDKManager to Java methods on the current Android activity. The jo
 * property looks up UnityPlayer.currentActivity on first use and caches it. Every show or hide
 * method calls a method of that activity by name, passing the ad id or no arguments. When the
 * activity cannot be obtained, each call is skipped silently.
 */
using UnityEngine;

public class XinDongAdvertisement
{
    private AndroidJavaObject _jo;
    AndroidJavaObject jo
    {
        get
        {
            // The activity is cached after the first successful lookup. While it is still null,
            // each access tries the lookup again.
            if (_jo == null)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                if (jc != null)
                {
                    _jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                }
            }
            return _jo;
        }
    }

    /// <summary>
    /// 展示横屏小广告
    /// </summary>
    public void ShowBanner(string bannerId) {
        if (null != this.jo)
        {
            // Show calls pass the id as one string argument, so the Java method must accept a
            // single string.
            this.jo.Call("ShowBannerAd", new object[] { bannerId });
        }
    }

    /// <summary>
    /// 隐藏横屏小广告
    /// </summary>
    public void HideBanner() {
        if (null != this.jo)
        {
            // Hide calls pass an empty argument array, so they reach the parameterless Java
            // method.
            this.jo.Call("HideBannerAd", new object[] { });
        }
    }

    /// <summary>
    /// 展示信息流
    /// </summary>
    public void ShowFeed(string feedId){
        if (null != this.jo)
        {
            this.jo.Call("ShowFeedAd", new object[] { feedId });
        }
    }

    /// <summary>
    /// 隐藏信息流
    /// </summary>
    public void HideFeed() {
        if (null != this.jo)
        {
            this.jo.Call("HideFeedAd", new object[] { });
        }
    }

    ///展示视屏广告
    public void ShowVideo(string videoId) {
        if (null != this.jo)
        {
            this.jo.Call("ShowVideoAd", new object[] { videoId });
        }
    }

    ///加载视屏广告
    public void LoadVideo(string videoId) {
        if (null != this.jo)
        {
            this.jo.Call("LoadVideoAd", new object[] { videoId });
        }
    }

    ///展示全屏视屏广告
    public void ShowFullVideoAd(string videoId) {
        if (null != this.jo)
        {
            // Full-screen video has its own load and show Java methods, separate from the rewarded
            // video pair.
            this.jo.Call("ShowFullVideoAd", new object[] { videoId });
        }
    }
    ///加载全屏视屏广告
    public void LoadFullVideoAd(string videoId) {
        if (null != this.jo)
        {
            this.jo.Call("LoadFullVideoAd", new object[] { videoId });
        }
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    public void ShowInterstitial(string interstitalId) {
        if (null != this.jo)
        {
            this.jo.Call("ShowInterstitialAd", new object[] { interstitalId });
        }
    }

    /// <summary>
    /// 展示贴片广告
    /// </summary>
    public void ShowInFeed(string inFeedId) {
        if (null != this.jo)
        {
            this.jo.Call("ShowInFeedAd", new object[] { inFeedId });
        }
    }
    /// <summary>
    /// 隐藏贴片广告
    /// </summary>
    public void HideInFeed() {
        if (null != this.jo)
        {
            this.jo.Call("HideInFeedAd", new object[] { });
        }
    }

    /// <summary>
    /// 初始化信动广告
    /// </summary>
    public void Init() {

    }

    public void OnDestroy() {

    }
}
