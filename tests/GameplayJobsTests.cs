/*
 * Plays the start, menu, paint and composer scenes end to end. Each test hands HostRun.Play a
 * command script, a starting scene and optional PlayerPrefs JSON, then checks the printed text.
 * Screens cuts that text at each gameplay level label, Wall reads one board's rows out of a piece,
 * and InOrder and Count check the order and number of log lines. SkipAll, Swipes and Prefs build
 * the scripts and saves the tests share.
 */
using System;
using System.Linq;
using Xunit;

// The jobs of the start, the menu, the paint game and the composer, each played from the start in
// its own host process as a user would: commands in, log and screen text out.
public class GameplayJobsTests
{
    /// <summary>
    /// Passed as HostRun.Play's scene argument: null starts the run from the first scene,
    /// LoadingScene before GameplayScene, as the start test checks.
    /// </summary>
    const string Fresh = null;
    /// <summary>
    /// The skip button shows between 19.5 and 20.1 seconds after Play, so each 21-second wait
    /// reaches it and the click skips one wall for a video; four rounds cover a four-wall level.
    /// </summary>
    static readonly string SkipAll = string.Concat(Enumerable.Repeat("wait 21; click Skip; ", 4));

    // Level 1's four walls, swipe by swipe, each swipe given time to slide.
    static string Swipes(string sides)
    {
        // "right down" becomes "swipe right; wait 0.3; swipe down; wait 0.3", and callers add
        // their own separators around it.
        return string.Join("; ", sides.Split(' ').Select(side => "swipe " + side + "; wait 0.3"));
    }

    static string Prefs(string ints)
    {
        // Only ints can be set this way;
        // FiveGuidesAcrossMenuAndCityTypeOutAndTheLastTapTurnsTheBannerOn writes its own JSON to
        // give item_201.
        return "{\"ints\":{" + ints + "},\"floats\":{},\"strings\":{}}";
    }

    // The screens printed, each with the log that follows it (a screen starts with the gameplay UI's level label).
    static string[] Screens(string output)
    {
        // Skip(1) drops the start-up log before the first screen; a click's log lands in the piece
        // of the screen before it, which is why the settings test finds the consent revoke in
        // screens[0].
        return output.Split("text   Canvas/Gameplay/Level").Skip(1).ToArray();
    }

    static void InOrder(string text, params string[] parts)
    {
        var at = 0;
        foreach (var part in parts)
        {
            // Each part is searched from the end of the previous match, ordinally, so parts cannot
            // share text, and a failure prints the missing part with the whole output.
            var found = text.IndexOf(part, at, StringComparison.Ordinal);
            Assert.True(found >= 0, "not found in order: " + part + "\n" + text);
            at = found + part.Length;
        }
    }

    static int Count(string text, string part)
    {
        // Split gives one more piece than there are non-overlapping matches: "a b a" split on "a"
        // yields three pieces, so the count is 2.
        return text.Split(part).Length - 1;
    }

    // The grid rows of the n-th wall board on a screen.
    static string Wall(string screen, int n)
    {
        // Piece n + 1 follows the n-th "wall   " marker, counting from 0; its first line, the rest
        // of the marker line, is skipped, and the board rows are the following lines indented by
        // seven spaces.
        var board = screen.Split("wall   ")[n + 1];
        return string.Join("\n", board.Split('\n').Skip(1).TakeWhile(row => row.StartsWith("       ")).Select(row => row.Trim()));
    }

    [Fact]
    public void StartRunsSayKitThenLoadsGameplaySceneWithProgress()
    {
        // Screens at 0 and 0.02 seconds catch the loading slider at 0 and then 0.3 before
        // GameplayScene loads.
        var output = HostRun.Play("screen; wait 0.02; screen; wait 1", Fresh);
        InOrder(output, "SayKit.init", "Tenjin init YOUR_TENJIN_API_KEY", "SayKit.showBanner", "scene LoadingScene",
            "text   Canvas/LoadingPanel/Text: 加载中...", "slider Canvas/LoadingPanel/Slider: 0\n", "slider Canvas/LoadingPanel/Slider: 0.3", "scene GameplayScene");
        // A saved saykit_premium of 1 keeps the banner call out of the log.
        Assert.DoesNotContain("SayKit.showBanner", HostRun.Play("wait 1", Fresh, Prefs("\"saykit_premium\":1")));
    }

    [Fact]
    public void MenuStartsSdkGuidesFirstRunAndPlaysOnlyTheFirstPicture()
    {
        // Play on the second picture gives the locked message and only the first picture starts a
        // level, so exactly one level start is logged; no banner is shown on this first run.
        var output = HostRun.Play("wait 2; screen; click Right; click Play; click Left; click Play", Fresh);
        InOrder(output, "Umeng start umeng_app_key common", "scene GameplayScene", "[Android] LoadVideoAd(video)", "[Android] LoadFullVideoAd(full_video)",
            "GuideDialog/Text: 点击开始游戏，粉刷墙面吧！", "button Canvas/Menu/Pictures/Right", "该城市尚未解锁！", "AnalyticLevel,IsFinish:False");
        Assert.DoesNotContain("CityGroup/City", output);
        Assert.DoesNotContain("[Android] ShowBannerAd", output);
        Assert.Equal(1, Count(output, "AnalyticLevel,IsFinish:False"));
    }

    [Fact]
    public void SettingsToggleSoundRevokeConsentAndHideBoughtRemoveAds()
    {
        // purchasedNoAds hides the remove-ads button; Sound flips the label to off and saves
        // sound_enabled 0, and closing removes the settings from the screen.
        var screens = Screens(HostRun.Play("wait 2; click Settings; screen; click Sound; click Gdpr; screen; click Settings/Close; screen", Fresh, Prefs("\"purchasedNoAds\":1")));
        Assert.Contains("Settings/Sound/On: 声音：开", screens[0]);
        Assert.Contains("button Canvas/Settings/Gdpr", screens[0]);
        Assert.DoesNotContain("Vibration", screens[0]);
        Assert.DoesNotContain("RemoveAds", screens[0]);
        Assert.Contains("SayKit.revokeGdprConsent", screens[0]);
        Assert.Contains("Settings/Sound/Off: 声音：关", screens[1]);
        Assert.DoesNotContain("Canvas/Settings", screens[2]);
        Assert.Contains("\"sound_enabled\":0", screens[2]);
    }

    [Fact]
    public void RemoveAdsEndsUnpaidWithNothingGranted()
    {
        // The stub store fails every purchase unless TestPaid is set, so the loading panel shows,
        // the failure is logged, the panel is gone a second later and neither purchase flag is
        // saved.
        var output = HostRun.Play("wait 2; click Settings; click Settings/RemoveAds; screen; wait 1; screen", Fresh);
        InOrder(output, "Purchasing product asychronously: '", "PurchasesLoading/Title: 正在购买...", "OnPurchaseFailed: FAIL", "button Canvas/Settings/RemoveAds");
        Assert.DoesNotContain("PurchasesLoading", Screens(output)[1]);
        Assert.DoesNotContain("purchasedNoAds", output);
        Assert.DoesNotContain("saykit_premium", output);
    }

    [Fact]
    public void BackKeyShowsExitPopupNoHidesYesQuits()
    {
        // Three screen commands print only two screens: the log after the second holds
        // Application.Quit and no third level label follows.
        var output = HostRun.Play("wait 2; key Escape; screen; click No; screen; key Escape; click Yes; screen", Fresh);
        var screens = Screens(output);
        Assert.Equal(2, screens.Length);
        Assert.Contains("button Canvas/ExitPopup/Popup/Yes", screens[0]);
        Assert.DoesNotContain("ExitPopup", screens[1]);
        Assert.Contains("Application.Quit", screens[1]);
    }

    [Fact]
    public void SwipesPaintLevelOneAndCompleteItWithDropsAndBlueprint()
    {
        // The swipe before Play must not place the painter; after Play and a left swipe the
        // painter is in row 1 of wall 0, five swipes paint wall 0 ('o') around its two '#' cells
        // and bring the painter to wall 1, and the long run finishes all four walls.
        var output = HostRun.Play("wait 2; swipe up; screen; click Play; swipe left; wait 0.3; screen; " + Swipes("right down left up right") + "; screen; "
            + Swipes("up right down left up left up down up right down right up left up right left up left up right left down right down left up") + "; wait 2; screen", Fresh);
        var screens = Screens(output);
        Assert.DoesNotContain("P", Wall(screens[0], 0));
        // 'i' and '.' count alike here and in the [.i] checks: a finished wall has neither.
        Assert.Equal("....\nP...\n.##.\n....", Wall(screens[1], 0).Replace('i', '.'));
        Assert.Equal("oooP\noooo\no##o\noooo", Wall(screens[2], 0));
        Assert.Contains("P", Wall(screens[2], 1));
        Assert.All(Enumerable.Range(0, 4), n => Assert.DoesNotMatch("[.i]", Wall(screens[3], n)));
        // Picked-up items are the log lines starting with the five-character 获取道具: prefix before
        // the level finishes; Substring(5) leaves the id, each must show on the result screen, and
        // the reward list holds one more entry, blueprint 201.
        var picked = output.Substring(0, output.IndexOf("AnalyticLevel,IsFinish:True")).Split('\n').Where(line => line.StartsWith("获取道具:")).ToList();
        Assert.All(picked, line => Assert.Contains("ItemId: 编号:" + line.Substring(5), screens[3]));
        Assert.Equal(picked.Count + 1, Count(screens[3], "RewardItem(Clone)/ItemId"));
        InOrder(screens[3], "关卡完成！", "ItemId: 编号:201", "button Canvas/LevelCompleted/Next", "\"level\":2", "\"item_201\":1");
        Assert.Contains("Umeng finish level level1", output);
        Assert.DoesNotContain("RatePopup", output);
    }

    [Fact]
    public void PainterWearsTheConfiguredSkinInTheLevelsColour()
    {
        // Starting in GameplayScene at level 3, the painter appears as Character_Sponge in GREEN.
        var output = HostRun.Play("click Play; wait 0.5; screen", "GameplayScene", Prefs("\"level\":3"));
        Assert.Contains("(painter Character_Sponge GREEN)", output);
    }

    [Fact]
    public void SkipButtonAfterDelayFinishesTheWallForAVideo()
    {
        // Play comes 2 seconds in; the skip button is absent 19.5 seconds after Play and shown at
        // 20.1, and using it plays a video, finishes wall 0 and puts the painter on wall 1.
        var output = HostRun.Play("wait 2; click Play; wait 19.5; screen; wait 0.6; screen; click Skip; wait 0.5; screen", Fresh);
        var screens = Screens(output);
        Assert.DoesNotContain("Gameplay/Skip", screens[0]);
        InOrder(output, "Skip/Android: 看视频跳过", "button Canvas/Gameplay/Skip\n", "[Android] ShowVideoAd(video)", "OnVideoReward:true", "button Canvas/Gameplay/Skip (not interactable)");
        Assert.DoesNotMatch("[.i]", Wall(screens[2], 0));
        Assert.Contains("P", Wall(screens[2], 1));
    }

    [Fact]
    public void LevelRewardDoublesOnceThenNextLevel()
    {
        // Double is clicked twice but only one LevelReward video plays; later the game loads level
        // 2 on its own, a second GameplayScene load, and item 201 stands at 2.
        var output = HostRun.Play("wait 2; click Play; " + SkipAll + "wait 3; click Double; click Double; wait 1; screen; wait 6; screen", Fresh);
        var screens = Screens(output);
        Assert.Equal(1, Count(output, "Umeng event ShowVideo LevelReward"));
        Assert.Contains("Tips/Text: 额外获得：", screens[0]);
        Assert.Contains("面包店图纸x1", screens[0]);
        Assert.Equal(2, Count(output, "scene GameplayScene"));
        Assert.Contains(": 关卡 2", screens[1]);
        Assert.Contains("\"item_201\":2", screens[1]);
    }

    [Fact]
    public void NextLevelAndBackToMenuReloadTheSceneThroughTheFader()
    {
        // Next is clicked twice yet reloads once, then Back reloads again: three GameplayScene
        // loads in all, the first from start-up.
        var output = HostRun.Play("wait 2; click Play; " + SkipAll + "wait 3; click Next; click Next; wait 2; screen; "
            + "click UnlockBuildingTip/Close; click Play; click Back; wait 2; screen", Fresh);
        Assert.Equal(3, Count(output, "scene GameplayScene"));
        InOrder(output, "[Android] HideInFeedAd()", "scene GameplayScene", "关卡:2", "解锁新建筑", "[Android] ShowFeedAd(feed)",
            "UnlockBuildingTip/Item/ItemId: 编号:201", ": 关卡 2", "[Android] HideFeedAd()", "AnalyticLevel,IsFinish:False", "[Android] HideInFeedAd()", "scene GameplayScene");
        var menu = output.Substring(output.LastIndexOf("scene GameplayScene"));
        Assert.Contains("button Canvas/Menu/PlayGroup/Play", menu);
        Assert.DoesNotContain("UnlockBuildingTip", menu);
    }

    [Fact]
    public void RatePopupAtItsLevelLightsStarsAndOpensTheStore()
    {
        // The first Rate click finds no button, so a star must be picked first; after Star3, Star3
        // is on and Star4 off, and Rate opens the store page and closes the popup.
        var output = HostRun.Play("click Play; " + SkipAll + "wait 3; click Rate; click Star3; screen; click Rate; screen", "GameplayScene", Prefs("\"level\":2"));
        var screens = Screens(output);
        InOrder(output, "AnalyticLevel,IsFinish:True", "no button: Rate", "Star3/On", "Star4/Off", "Rate/On: 去评分", "button Canvas/RatePopup/Popup/Rate\n",
            "Application.OpenURL market://details?id=");
        Assert.DoesNotContain("RatePopup", screens[1]);
    }

    [Fact]
    public void FiveGuidesAcrossMenuAndCityTypeOutAndTheLastTapTurnsTheBannerOn()
    {
        // item_201 is given so the first building can be built; the guides run across menu and
        // city, and the tap at (540, 1700) ends the last one.
        var output = HostRun.Play("wait 0.9; screen; wait 1.5; screen; click Play; click Back; wait 3; screen; click City; wait 4; screen; click BuildButton; wait 2; screen; "
            + "click BuildItem(Clone); wait 1; click BuildOkButton; wait 2; screen; tap 540 1700; wait 1; screen; click HomeButton; wait 3", Fresh,
            "{\"ints\":{},\"floats\":{\"item_201\":1},\"strings\":{}}");
        // The guide text printed at 0.9 seconds must be a proper prefix of the full sentence, so
        // it is typed out rather than shown at once.
        var typed = output.Split("GuideDialog/Text: ")[1].Split('\n')[0];
        Assert.StartsWith(typed, "点击开始游戏，粉刷墙面吧！");
        Assert.NotEqual("点击开始游戏，粉刷墙面吧！", typed);
        InOrder(output, "GuideDialog/Text: 点击开始游戏，粉刷墙面吧！", "GuideDialog/Text: 点击我的家园，去建设你的城市吧！", "scene CityScene", "DialogText: 点击建造，建造你的第一座建筑！",
            "DialogText: 选择一座建筑进行建造！", "DialogText: 建造完成！建筑会自动生产金币，点击任意位置继续。\n", "scene GameplayScene", "[Android] ShowBannerAd(banner)", "\"guideComplete\":5");
        var tapped = output.Substring(output.IndexOf("点击任意位置继续。\n"));
        // Between the final guide and the next scene load no guide dialog comes back, and the
        // banner is shown just once, after the guides.
        Assert.DoesNotContain("DialogText", tapped.Substring(0, tapped.IndexOf("scene GameplayScene")));
        Assert.Equal(1, Count(output, "[Android] ShowBannerAd"));
    }

    [Fact]
    public void AdsReachTheAndroidBridgeAndEachVideoPaysOnce()
    {
        var output = HostRun.Play("click Play; " + SkipAll + "wait 3; click Next; wait 2; click UnlockBuildingTip/Close", "GameplayScene",
            Prefs("\"level\":3,\"guideComplete\":5,\"IntoPaintCount\":1,\"IntoCityCount\":1"));
        InOrder(output, "[Android] ShowBannerAd(banner)", "[Android] LoadVideoAd(video)", "[Android] LoadFullVideoAd(full_video)", "[Android] ShowVideoAd(video)",
            "[Android] ShowInterstitialAd(interstitial)", "[Android] HideBannerAd()", "[Android] ShowFeedAd(feed)", "[Android] HideFeedAd()", "[Android] ShowBannerAd(banner)");
        // The wall count is read from the ", "-separated list after the first "墙:"; SkipAll skips
        // every wall, so each wall must get one video and one reward.
        var walls = output.Split("墙:")[1].Split('\n')[0].Split(", ").Length;
        Assert.Equal(walls, Count(output, "[Android] ShowVideoAd"));
        Assert.Equal(walls, Count(output, "OnVideoReward:true"));
    }

    [Fact]
    public void ComposerPreparesEveryWallWithoutPainterOrItem()
    {
        // Starting in ComposerScene prints four walls, with no painter and no 'P' or 'i' cell on
        // any.
        var output = HostRun.Play("screen", "ComposerScene");
        Assert.Equal(4, Count(output, "wall   Level/"));
        Assert.DoesNotContain("(painter", output);
        Assert.All(Enumerable.Range(0, 4), n => Assert.DoesNotMatch("[Pi]", Wall(output, n)));
    }
}
