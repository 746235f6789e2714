/*
 * Drives the game engine through scenes, console commands and the SDK singleton, capturing all
 * console output and asserting on that text. Each test runs its steps inside Logged. The purchase
 * test also switches global flags (UnityPurchasing.TestPaid, Application.platform) and resets them
 * to false and Android in finally, so later tests in the shared "engine" collection start from
 * those values.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

// What no user can reach from the start: the paid purchase (only a test may switch the store to
// paid) and the ad placements the scenes never show.
[Collection("engine")]
public class StoreAndAdsTests : EngineTest
{
    /// <summary>
    /// Swaps Console.Out for a StringWriter while the action runs and returns what it wrote; the
    /// finally puts the previous writer back even if the action throws, so a failed assertion
    /// inside never leaves the console captured.
    /// </summary>
    static string Logged(Action action)
    {
        var console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void PaidRemoveAdsGrantsPremiumHidesBannerAndRefreshesButtons()
    {
        Host.Scenes.Register();
        SceneManager.LoadScene("GameplayScene");
        Engine.Run(2);
        var purchaser = UnityEngine.Object.FindObjectOfType<Purchaser>();
        // Set only after two frames have run and the Purchaser was found in the loaded scene.
        UnityPurchasing.TestPaid = true;
        var log = "";
        try
        {
            log = Logged(() =>
            {
                Host.Program.Command("click Settings", Console.Out);
                Host.Program.Command("click Settings/RemoveAds", Console.Out);
                Engine.Run(1);
                // The product id is a private static field, so it is read by reflection and passed
                // to GetPrice.
                Console.WriteLine("price " + purchaser.GetPrice((string)typeof(Purchaser).GetField("pNoAds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)));
                // The first restore runs on Android and must log the FAIL line; the second runs
                // after switching to iPhone.
                purchaser.RestorePurchases();
                Application.platform = RuntimePlatform.IPhonePlayer;
                purchaser.RestorePurchases();
                Engine.Step();
                Console.Write(Host.Program.Screen());
            });
        }
        finally
        {
            UnityPurchasing.TestPaid = false;
            Application.platform = RuntimePlatform.Android;
        }
        Assert.Contains("::ProcessPurchase: PASS. Product: '", log);
        Assert.Contains("SayKit.hideBanner", log);
        Assert.True(SayKit.isPremium);
        Assert.Equal(1, Purchaser.didPurchasedNoAds());
        Assert.Contains("price $1.99", log);
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform. Current = Android", log);
        Assert.Contains("RestorePurchases continuing: False", log);
        Assert.Contains("button Canvas/Settings/Close", log);
        // Only the screen dump after the Close button is checked, since earlier log lines
        // legitimately mention the RemoveAds click.
        Assert.DoesNotContain("RemoveAds", log.Substring(log.IndexOf("button Canvas/Settings/Close")));
    }

    [Fact]
    public void MidFeedInFeedAndFullScreenVideoReachTheAndroidBridge()
    {
        // No scene is loaded here; the ad calls go straight to the singleton after InitSDK.
        var sdk = SDKManager.Instance;
        var log = Logged(() =>
        {
            sdk.InitSDK();
            sdk.ShowMidFeed();
            sdk.HideMidFeed();
            sdk.ShowInFeed();
            sdk.HideInFeed();
            sdk.ShowFullScnVideo();
        });
        Assert.Contains("[Android] ShowFeedAd(", log);
        Assert.Contains("[Android] HideFeedAd()", log);
        Assert.Contains("[Android] ShowInFeedAd(", log);
        Assert.Contains("[Android] HideInFeedAd()", log);
        Assert.Contains("[Android] ShowFullVideoAd(", log);
    }
}
