/*
 * Holds SayKit keys, ad placement names and feature flags, and starts SayKit before the first
 * scene loads. The RuntimeInitializeOnLoadMethod attribute makes Unity call init automatically, so
 * no scene object is needed. init passes the Android key as appKey on every platform and leaves
 * the other config fields at their defaults. It then shows a banner unless the player is premium.
 */
using UnityEngine;

public class SayKitApp
{
    public const string APP_KEY_IOS = "YOUR_SAYKIT_APP_KEY_IOS";
    public const string APP_KEY_ANDROID = "YOUR_SAYKIT_APP_KEY_ANDROID";

    public static bool notificationsEnabled = true;
    public static bool purchasesEnabled = true;

    public const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID";
    public const string FACEBOOK_APP_NAME = "House Paint";

    // ad id's
    public const string AD_INTERSTITIAL_WALL_COMPLETED = "ad_interstitial_wall_completed";
    public const string AD_INTERSTITIAL_LEVEL_COMPLETED = "ad_interstitial_level_completed";
    public const string AD_VIDEO_SKIP_WALL = "ad_rewarded_skip_wall";

    public const string PROMO_KEY_IOS = "undefined";

    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void init()
    {
        SayKit.init(new SayKitConfig
        {
            appKey = APP_KEY_ANDROID,
            gameAnalyticsGameKey = "YOUR_GAMEANALYTICS_GAME_KEY",
            gameAnalyticsGameSecret = "YOUR_GAMEANALYTICS_GAME_SECRET"
        });

        // show banner
        if (!SayKit.isPremium)
        {
            SayKit.showBanner();
        }
    }
}
