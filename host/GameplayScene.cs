/*
 * Builds the paint-game scene from code: the SDK, sound, item, drop, purchase and touch managers,
 * a camera, and the GameplayController with its house parent. It then builds every screen on one
 * canvas and wires each screen into a field of the controller: the menu, the gameplay bar, level
 * complete, tips, loading, settings, rate, exit, purchase progress and guides. Each button is
 * bound as it is created, either to its panel's handler or to a lambda that toggles a panel. The
 * one exception is the menu's Settings button, which is bound only after the settings panel
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    // GameplayScene: the managers, the house the controller fills, the menu and every popup of the paint game.
    public static class GameplayScene
    {
        /// <summary>
        /// Eleven clip names; Build turns each of them into an AudioClip for SoundSingleton, in the
        /// same order.
        /// </summary>
        static readonly string[] Clips = { "New_Background", "New_TouchButton", "New_BuildingComplete", "upgrade_area", "gem_reward_count",
            "paint_1", "paint_2", "paint_3", "paint_4", "paint_5", "paint_6" };

        public static void Build()
        {
            // SDKManager receives one id string for each kind of ad placement it uses.
            var sdk = Add<SDKManager>("SDKManager");
            sdk.umengKey = "umeng_app_key";
            sdk.bannerId = "banner";
            sdk.interstitalId = "interstitial";
            sdk.videoId = "video";
            sdk.feedId = "feed";
            sdk.inFeedId = "in_feed";
            sdk.fullScnVideoId = "full_video";
            sdk.midFeedId = "mid_feed";
            var source = Add<AudioSource>("SoundSingleton");
            var sound = source.gameObject.AddComponent<SoundSingleton>();
            sound.audio = source;
            // Each clip is one second of mono audio at 44100 Hz, created with no sample data set.
            sound.audioSources = System.Array.ConvertAll(Clips, c => AudioClip.Create(c, 44100, 1, 44100, false));
            Add<ItemManager>("ItemManager");
            var drops = Add<DropInGameManager>("DropInGameManager");
            drops.wallDropProb = 50;
            // The three probabilities add up to 100; wallDropProb is set apart from them.
            drops.dropInfos = new[] { new DropConfig { itemId = 101, prob = 40 }, new DropConfig { itemId = 102, prob = 30 }, new DropConfig { itemId = 103, prob = 30 } };
            // These level drops match the table built in CityScene.
            drops.levelDrop = new[] { Blueprint(1, 201), Blueprint(3, 202), Blueprint(5, 203), Blueprint(7, 204) };
            var purchaser = Add<Purchaser>("Purchaser");
            Add<EasyTouch>("EasyTouch");
            // This is the same camera setup ComposerScene uses, centred at x 7.5 with size 18. Its
            // MainCamera tag is what lets Camera.main find it for taps.
            ComposerScene.Camera(new Vector3(7.5f, 20, 0), 18);
            var game = Add<GameplayController>("GameplayController");
            // An empty House object that the controller is given as a parent.
            game.house = Obj("House").transform;
            var canvas = Ui<Canvas>("Canvas", null).transform;

            var menu = game.uiMenu = Ui<UIMenu>("Menu", canvas);
            menu.logo = Ui<Image>("Logo", menu.transform);
            // Settings gets no listener here; its two listeners are added once the settings panel
            // exists, further down.
            menu.settings = Button("Settings", menu.transform);
            menu.playBtnGroup = Ui("PlayGroup", menu.transform);
            Button("Play", menu.playBtnGroup.transform, menu.OnPlayClick);
            menu.cityBtnGroup = Ui("CityGroup", menu.transform);
            Button("City", menu.cityBtnGroup.transform, menu.OnCityClick);
            var pictures = menu.pictureShow = Ui<MainUIPicShow>("Pictures", menu.transform);
            pictures.container = Ui("Container", pictures.transform).transform;
            // The three pictures are all children of one container, and left/right buttons page
            // through them.
            pictures.images = new[] { Ui("Picture1", pictures.container), Ui("Picture2", pictures.container), Ui("Picture3", pictures.container) };
            pictures.leftBtn = Button("Left", pictures.transform, pictures.OnLastClick).gameObject;
            pictures.rightBtn = Button("Right", pictures.transform, pictures.OnNextClick).gameObject;
            // The unlock tip starts hidden; its close button calls Hide.
            var unlock = menu.unlockBuildingTip = Ui<UnlockBuildingTip>("UnlockBuildingTip", menu.transform, false);
            Label("Title", unlock.transform, "解锁新建筑！");
            unlock.item = RewardItem("Item", unlock.transform);
            Button("Close", unlock.transform, unlock.Hide);

            var gameplay = game.uiGameplay = Ui<UIGameplay>("Gameplay", canvas);
            gameplay.levelLabel = Label("Level", gameplay.transform);
            // The skip button calls the controller's skip handler, and its iOS and Android
            // contents both use the same label text.
            var skip = Button("Skip", gameplay.transform, game.didSelectSkipWall, false);
            var skipContent = skip.gameObject.AddComponent<SkipWallButtonScript>();
            skipContent.iosContent = Label("Ios", skip.transform, "看视频跳过").gameObject;
            skipContent.androidContent = Label("Android", skip.transform, "看视频跳过").gameObject;
            gameplay.skipWallButton = skip.gameObject;
            gameplay.backBtn = Button("Back", gameplay.transform, gameplay.OnBackMenuClick, false).gameObject;

            var done = game.uiLevelCompleted = Ui<UILevelCompleted>("LevelCompleted", canvas, false);
            Label("Title", done.transform, "关卡完成！");
            done.topRibbon = Ui<Image>("TopRibbon", done.transform);
            // The confetti particle system starts inactive under the level-complete panel.
            done.confetiRain = Add<ParticleSystem>("Confetti", done.transform, false);
            var rewards = done.rewardGroup = Ui<UIRewardGroup>("Rewards", done.transform);
            rewards.rewardTipGroup = Label("Tip", rewards.transform, "获得道具").gameObject;
            rewards.content = Ui("Content", rewards.transform).transform;
            // A second inactive Prefabs holder is created here just for the reward item prefab.
            rewards.itemClaimPrefab = RewardItem("RewardItem", Obj("Prefabs", null, false).transform).gameObject;
            done.nextButton = Button("Next", done.transform, game.didSelectLevelCompletedNext);
            done.nextButton.gameObject.AddComponent<NextButtonScript>().content = Label("Text", done.nextButton.transform, "下一关").gameObject;
            // Both remove-ads buttons, here and in settings, call the same purchaser method.
            done.removeAdsButton = Button("RemoveAds", done.transform, purchaser.BuyRemoveAds);
            done.videoBtn = Button("Double", done.transform, done.OnVideoClaimClick).gameObject;
            Label("Text", done.videoBtn.transform, "看视频双倍奖励");

            game.tips = Ui<CityTipsItem>("Tips", canvas, false);
            game.tips.tipTxt = Label("Text", game.tips.transform);
            // The same loading panel builder that LoadingScene uses, placed on this canvas.
            game.loadingPanel = LoadingScene.Panel(canvas);

            var settings = game.settingsLayer = Ui<SettingsLayerController>("Settings", canvas, false);
            settings.gdprButton = Button("Gdpr", settings.transform, settings.didSelectGdprButton);
            settings.soundButton = Button("Sound", settings.transform, settings.didSelectSoundButton);
            var toggle = settings.soundButton.gameObject.AddComponent<ToggleButtonHelper>();
            // The sound toggle starts with its On label visible and its Off label hidden.
            toggle.activeToggle = Label("On", settings.soundButton.transform, "声音：开").gameObject;
            toggle.inactiveToggle = Label("Off", settings.soundButton.transform, "声音：关", false).gameObject;
            settings.vibrationButton = Button("Vibration", settings.transform, settings.didSelectVibrationButton);
            settings.noAdsButton = Button("RemoveAds", settings.transform, purchaser.BuyRemoveAds);
            var close = Button("Close", settings.transform, () => settings.gameObject.SetActive(false));
            // The five settings buttons, close included, in the order the panel animates them.
            settings.listOfAnimationObjects = new List<GameObject> { settings.gdprButton.gameObject, settings.soundButton.gameObject,
                settings.vibrationButton.gameObject, settings.noAdsButton.gameObject, close.gameObject };
            menu.settings.onClick.AddListener(() => settings.gameObject.SetActive(true));
            // UnityEvent calls listeners in the order they were added, so the panel is activated
            // before animateOnEnter runs.
            menu.settings.onClick.AddListener(settings.animateOnEnter);

            var rate = game.ratePopup = Ui<AndroidRateController>("RatePopup", canvas, false);
            rate.popup = Ui("Popup", rate.transform);
            Label("Title", rate.popup.transform, "喜欢这个游戏吗？给我们评个分吧！");
            // Stars are numbered 1 to 5; each one starts with its filled On state hidden and its
            // hollow Off state shown.
            for (var i = 1; i <= 5; i++)
            {
                var star = Button("Star" + i, rate.popup.transform).gameObject.AddComponent<StarScript>();
                star.index = i;
                star.activeState = Label("On", star.transform, "★", false).gameObject;
                star.inactiveState = Label("Off", star.transform, "☆").gameObject;
                rate.stars.Add(star.gameObject);
            }
            rate.rateButton = Button("Rate", rate.popup.transform, game.didSelectRateButton);
            // The rate button starts disabled, so click skips it and the screen dump marks it
            // "(not interactable)". Its visible Off label is shown until something enables it.
            rate.rateButton.enabled = false;
            var rateState = rate.rateButton.gameObject.AddComponent<AndroidRateButtonHelper>();
            rateState.activeState = Label("On", rate.rateButton.transform, "去评分", false).gameObject;
            rateState.inactiveState = Label("Off", rate.rateButton.transform, "请选择星级").gameObject;
            rate.closeButton = Button("Close", rate.popup.transform, () => rate.gameObject.SetActive(false));

            var exit = game.exitPopup = Ui<ExitLayerController>("ExitPopup", canvas, false);
            exit.popup = Ui("Popup", exit.transform);
            Label("Title", exit.popup.transform, "确定要退出游戏吗？");
            // Yes quits through Application.Quit; No only hides the popup.
            exit.yesButton = Button("Yes", exit.popup.transform, Application.Quit).gameObject;
            exit.noButton = Button("No", exit.popup.transform, () => exit.gameObject.SetActive(false)).gameObject;

            var buying = game.purchasesLoading = Ui<PurchasesLoadingController>("PurchasesLoading", canvas, false);
            buying.progressCircle = Ui<Image>("ProgressCircle", buying.transform);
            buying.titleLabel = Label("Title", buying.transform, "正在购买...");

            // Unlike in CityScene, the guide manager is its own object outside the canvas, while
            // its guide container and dialog sit on the canvas.
            var guides = Add<GuideManager>("GuideManager");
            guides.container = Ui("Guides", canvas).transform;
            guides.dialogGroup = Ui<GuideDialogGroup>("GuideDialog", canvas, false);
            guides.dialogGroup.desTxt = Label("Text", guides.dialogGroup.transform);
        }

        static LevelDropConfig Blueprint(int level, int itemId)
        {
            // Builds one level drop row: completing the given level drops the given item.
            return new LevelDropConfig { levelId = level, itemId = itemId };
        }
    }
}
