// Stand-in for the SayKit SDK (ads, remote config, consent): keeps the config, serves the default game config, logs ad and consent calls.
using System;
using UnityEngine;

public static class SayKit
{
    static SayKitConfig config;
    // No server here: the remote config is SayKitGameConfig's defaults.
    public static SayKitGameConfig gameConfig = new SayKitGameConfig();

    public static bool isPremium
    {
        get { return PlayerPrefs.GetInt("saykit_premium", 0) == 1; }
    }

    public static void init(SayKitConfig sayKitConfig)
    {
        config = sayKitConfig;
        Debug.Log("SayKit.init " + config.appKey);
        Tenjin.getInstance(config.tenjinApiKey);
    }

    public static void enablePremium()
    {
        PlayerPrefs.SetInt("saykit_premium", 1);
    }

    public static void showBanner()
    {
        Debug.Log("SayKit.showBanner");
    }

    public static void hideBanner()
    {
        Debug.Log("SayKit.hideBanner");
    }

    public static bool isGdprApplicable()
    {
        return true;
    }

    public static void revokeGdprConsent()
    {
        Debug.Log("SayKit.revokeGdprConsent");
    }
}

[Serializable]
public class SayPromoResponseLine
{
}
