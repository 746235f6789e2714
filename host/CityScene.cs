/*
 * Builds the city scene from code: the camera, the managers, the map containers, a 1080x1920
 * canvas with the city UI and its panels, and the prefabs those objects copy at run time. Build
 * creates each object and then wires it into the fields of the objects that use it. A panel must
 * exist before its buttons can bind to its handlers, and before it is stored on UICity. The helper
 * methods below build one prefab or widget each, always under the given holder, and return its
 * root.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
    // CityScene: the map, its camera and managers, the city UI with its panels, and the prefabs
    // the scene hands to them (kept under an inactive holder, so only their copies run).
    public static class CityScene
    {
        public static void Build()
        {
            // Inactive holder: the prefabs built under it never run their own scripts, only the
            // copies that the managers instantiate do.
            var prefabs = Obj("Prefabs", null, false).transform;

            var cam = Add<Camera>("Main Camera");
            cam.gameObject.tag = "MainCamera";
            cam.orthographic = true;
            // An orthographic size of 15 is the half-height in world units, so the view is 30
            // units tall.
            cam.orthographicSize = 15;
            // Straight down on the middle of the 8x8 area (nodes 0..7 lie at x -32..-18, z 18..32).
            cam.transform.position = new Vector3(-25, 30, 25);
            // A 90 degree pitch turns the camera's forward axis to point down the world Y axis,
            // onto the map plane.
            cam.transform.rotation = Quaternion.Euler(90, 0, 0);
            cam.gameObject.AddComponent<NewCameraFollow>();
            // The same UI camera is handed to both UICity and CityManager below.
            var uiCam = Add<Camera>("UI Camera");
            uiCam.orthographic = true;

            Add<EasyTouch>("EasyTouch");
            Add<ItemManager>("ItemManager");
            Add<OfflineManager>("OfflineManager");
            var drop = Add<DropInGameManager>("DropInGameManager");
            // Levels 1, 3, 5 and 7 drop items 201 to 204, the same table that GameplayScene builds
            // with Blueprint; these ids are also listed in the material panel.
            drop.levelDrop = new[]
            {
                new LevelDropConfig { levelId = 1, itemId = 201 }, new LevelDropConfig { levelId = 3, itemId = 202 },
                new LevelDropConfig { levelId = 5, itemId = 203 }, new LevelDropConfig { levelId = 7, itemId = 204 },
            };

            var map = Add<MapContainer>("Map");
            // The tile and building containers are children of the Map object, so moving the map
            // moves both.
            map.tileContainer = Obj("Tiles", map.transform).transform;
            map.buildContainer = Obj("Buildings", map.transform).transform;

            var canvas = Ui<Canvas>("Canvas", null);
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
            // The progress manager sits directly on the canvas, outside UICity, and copies the
            // widget prefab from the inactive holder.
            var progress = Ui<UIBuildingProgressManager>("BuildingProgress", canvas.transform);
            progress.progressItemPrefab = ProgressWidget(prefabs);
            var ui = Ui<UICity>("UICity", canvas.transform);
            ui.uiCam = uiCam;

            var city = Add<CityManager>("CityManager");
            city.mapContainer = map;
            city.mainCam = cam;
            city.uiCam = uiCam;
            city.tilePrefab = TilePrefab(prefabs);
            // One unlock model for each cell between defaultH and MAX_CELL_COUNT; if the two are
            // equal, the array is empty and the loop below never runs.
            city.unlockTileModels = new UnlcokTileModel[CityManager.MAX_CELL_COUNT - city.defaultH];
            for (var i = 0; i < city.unlockTileModels.Length; i++)
            {
                // The cost grows with the index: i = 0 gives unlock level 2 at 2 each of items 101
                // and 102, and i = 3 gives level 5 at 8 each.
                var count = 2 * (i + 1);
                city.unlockTileModels[i] = new UnlcokTileModel
                {
                    unlockLevel = i + 2,
                    unlockConsumes = new[] { new ItemConsumeModel { itemId = 101, count = count }, new ItemConsumeModel { itemId = 102, count = count } },
                };
            }

            // The top bar holds the two currency readouts and the home button, which calls
            // UICity's back handler.
            var top = Ui("TopBar", ui.transform).transform;
            Currency("Coin", top, ItemType.COIN);
            Currency("Diamond", top, ItemType.DIAMOND);
            Button("HomeButton", top, ui.OnBackMenuClick);

            var main = Ui<MainPanel>("MainPanel", ui.transform);
            // The main panel rests 300 units lower, while the slide panels made by Panel rest 1200
            // units lower.
            main.originalPos = new Vector3(0, -300, 0);
            main.buttonContainer = Ui("Buttons", main.transform).transform;
            Button("BuildButton", main.buttonContainer, main.OnBuildClick);
            Button("UpgradeButton", main.buttonContainer, main.OnUpgradeClick);
            Button("PaintButton", main.buttonContainer, main.OnPaintClick);
            ui.mainMenu = main;
            // The material button is a child of UICity and not of the main panel, but it still
            // calls the main panel's handler.
            ui.materialBtn = Button("MaterialButton", ui.transform, main.OnMaterialClick).gameObject;

            var build = Panel<BuildingPanel>("BuildingPanel", ui.transform);
            // Each tab lambda captures build and passes its own index, 0 to 2, to OnTableClick.
            build.tables = new[]
            {
                Button("BuildingsTab", build.transform, () => build.OnTableClick(0)),
                Button("OrnamentsTab", build.transform, () => build.OnTableClick(1)),
                Button("BuffsTab", build.transform, () => build.OnTableClick(2)),
            };
            build.itemContainer = Ui("Items", build.transform).transform;
            build.buildItemPrefab = BuildItem(prefabs);
            Button("BuildCloseButton", build.transform, build.Hide);
            ui.buildGroup = build;

            var upgrade = Panel<UpgradePanel>("UpgradePanel", ui.transform);
            upgrade.scrollRect = Ui<ScrollRect>("Scroll", upgrade.transform);
            upgrade.itemContainer = Ui("Items", upgrade.scrollRect.transform).transform;
            // The cast throws InvalidCastException unless the Items object carries a
            // RectTransform; ScrollRect.content needs one.
            upgrade.scrollRect.content = (RectTransform)upgrade.itemContainer;
            upgrade.upgradeItemPrefab = UpgradeItem(prefabs);
            Button("UpgradeCloseButton", upgrade.transform, upgrade.Hide);
            ui.upgradeGroup = upgrade;

            var materials = Panel<MaterialPanel>("MaterialPanel", ui.transform);
            // Items 101 to 103 are the materials (101 and 102 pay for tile unlocks), and 201 to
            // 204 are the level drops.
            materials.itemIds = new[] { 101, 102, 103, 201, 202, 203, 204 };
            materials.itemContainer = Ui("Items", materials.transform).transform;
            materials.matItemPrefab = RewardItem("MaterialItem", prefabs, true).gameObject;
            Button("MaterialCloseButton", materials.transform, materials.OnCloseBtnClick);
            ui.materialPanel = materials;

            // The offline panel starts inactive; its claim and double buttons bind to its
            // handlers.
            var offline = Ui<OfflinePanel>("OfflinePanel", ui.transform, false);
            offline.rewardGroup = Ui<UIRewardGroup>("Rewards", offline.transform);
            offline.rewardGroup.rewardTipGroup = Label("Tip", offline.rewardGroup.transform, "离线收益").gameObject;
            offline.rewardGroup.content = Ui("Content", offline.rewardGroup.transform).transform;
            offline.rewardGroup.itemClaimPrefab = RewardItem("RewardItem", prefabs).gameObject;
            Button("OfflineClaimButton", offline.transform, offline.OnClaimClick);
            Button("OfflineDoubleButton", offline.transform, offline.OnAdClaimClick);
            ui.offlinePanel = offline;

            var pop = Ui<PopBuildingItemPanel>("PopBuildingMenu", ui.transform, false);
            pop.upgradeBtn = Button("MenuUpgradeButton", pop.transform, pop.OnUpgradeClick).gameObject;
            Button("MenuDestroyButton", pop.transform, pop.OnDetroyClick);
            Button("MenuRotateButton", pop.transform, pop.OnRotateClick);
            Button("MenuCloseButton", pop.transform, pop.OnCloseClick);
            ui.popBuildItemMenu = pop;

            // The confirm-build popup starts hidden, with OK, cancel and rotate buttons.
            var confirmBuild = Ui<PopConfirmBuildMenu>("PopConfirmBuild", ui.transform, false);
            Button("BuildOkButton", confirmBuild.transform, confirmBuild.OnOkClick);
            Button("BuildCancelButton", confirmBuild.transform, confirmBuild.OnCancelClick);
            Button("BuildRotateButton", confirmBuild.transform, confirmBuild.OnRotateClick);
            ui.popConfirmBuildMenu = confirmBuild;

            var confirm = Ui<ConfirmPanel>("ConfirmPanel", ui.transform, false);
            confirm.tweenGroup = Ui("Group", confirm.transform).transform;
            confirm.descTxt = Label("Desc", confirm.tweenGroup);
            Button("ConfirmYesButton", confirm.tweenGroup, confirm.OnConirmClick);
            Button("ConfirmNoButton", confirm.tweenGroup, confirm.OnCancalClick);
            ui.confirPanel = confirm;

            var video = Ui<VideoRewardPanel>("VideoRewardPanel", ui.transform, false);
            video.rewardTxt = Label("Reward", video.transform);
            Button("VideoRewardButton", video.transform, video.OnVideoBtnClick);
            Button("VideoRewardCloseButton", video.transform, video.OnCloseBtnClick);
            ui.videoRewardPanel = video;

            // The tips item starts inactive and its text label is stored on it.
            ui.tipItem = Ui<CityTipsItem>("Tips", ui.transform, false);
            ui.tipItem.tipTxt = Label("TipText", ui.tipItem.transform);

            var test = Ui<TestMethods>("Test", ui.transform);
            Button("AddCoinButton", test.transform, test.AddCoin);
            Button("AddDiamondButton", test.transform, test.AddDiamond);

            // Guide is added to the canvas after UICity, so as a later sibling it is drawn over
            // the city UI.
            var guide = Ui<GuideManager>("Guide", canvas.transform);
            guide.container = Ui("Container", guide.transform).transform;
            guide.dialogGroup = Ui<GuideDialogGroup>("Dialog", guide.transform, false);
            guide.dialogGroup.desTxt = Label("DialogText", guide.dialogGroup.transform);
        }

        // A slide panel, hidden until shown: it comes up from below.
        static T Panel<T>(string name, Transform parent) where T : BasePanel
        {
            // The panel is created inactive and rests 1200 units below its parent.
            var panel = Ui<T>(name, parent, false);
            panel.originalPos = new Vector3(0, -1200, 0);
            return panel;
        }

        static void Currency(string name, Transform parent, ItemType type)
        {
            // The child label takes the readout's name plus "Label", for example CoinLabel for the
            // coin readout.
            var binding = Ui<CurrencyBinding>(name, parent);
            binding.type = type;
            binding.currencyIcon = Ui<Image>("Icon", binding.transform);
            binding.currencyLabel = Label(name + "Label", binding.transform);
        }

        static GameObject TilePrefab(Transform holder)
        {
            // The tile prefab is built under the inactive holder, so only the copies that
            // CityManager instantiates are active.
            var tile = Add<Tile>("Tile", holder);
            tile.gameObject.layer = LayerMask.NameToLayer("Tile");
            // A flat 1 by 0.2 by 1 collider on the Tile layer gives the tile a surface for
            // raycasts and picking.
            tile.gameObject.AddComponent<BoxCollider>().size = new Vector3(1, 0.2f, 1);
            tile.normal = Obj("Normal", tile.transform);
            // Only the Normal child starts active; the Locked and Selected children start hidden.
            tile.unlock = Obj("Locked", tile.transform, false);
            tile.selectedObj = Obj("Selected", tile.transform, false);
            return tile.gameObject;
        }

        static GameObject ProgressWidget(Transform holder)
        {
            var widget = Ui<UIBuildingProgress>("ProgressWidget", holder);
            widget.slider = Ui<Slider>("Slider", widget.transform);
            widget.addAniTxt = Label("AddText", widget.transform);
            // The widget is placed 3 units above the world point it tracks.
            widget.worldOffset = new Vector3(0, 3, 0);
            return widget.gameObject;
        }

        static GameObject BuildItem(Transform holder)
        {
            var button = Button("BuildItem", holder);
            var item = button.gameObject.AddComponent<UIBuildingItem>();
            // The click listener is added on the prefab, and Instantiate copies persistent
            // UnityEvent listeners but not runtime ones like this.
            button.onClick.AddListener(item.OnItemClick);
            item.icon = Ui<Image>("Icon", button.transform);
            item.nameTxt = Label("Name", button.transform);
            item.price = Label("Price", button.transform);
            item.currencyIcon = Ui<Image>("CurrencyIcon", button.transform);
            item.lockImg = Ui<Image>("Lock", button.transform);
            // The Free label is a child of the item button, so a click command can find this
            // button by that label's text.
            item.freeGroup = Label("Free", button.transform, "免费").gameObject;
            return button.gameObject;
        }

        static GameObject UpgradeItem(Transform holder)
        {
            var row = Ui<UIUpgradeItem>("UpgradeItem", holder);
            ((RectTransform)row.transform).sizeDelta = new Vector2(300, 400);
            row.icon = Ui<Image>("Icon", row.transform);
            row.buildingName = Label("Name", row.transform);
            row.level = Label("Level", row.transform);
            row.cycleCount = Label("Rate", row.transform);
            row.price = Label("Price", row.transform);
            row.starGroup = Ui<UIStarQualityGroup>("Stars", row.transform);
            // The array holds exactly four slots, and the loop fills each one with a star label
            // named Star1 to Star4.
            row.starGroup.stars = new GameObject[4];
            for (var i = 0; i < 4; i++)
            {
                row.starGroup.stars[i] = Label("Star" + (i + 1), row.starGroup.transform, "★").gameObject;
            }
            row.upgradeProgress = Ui<Image>("Progress", row.transform);
            row.upgradeBtn = Button("LevelUpButton", row.transform, row.OnUpgradeClick);
            // The disabled twin has no listener and is not interactable, so a click by name skips
            // it and picks LevelUpButton.
            row.disableUpgradeBtn = Button("LevelUpDisabled", row.transform);
            row.disableUpgradeBtn.interactable = false;
            // The free-upgrade label starts hidden.
            row.freeUpgradeGroup = Label("FreeUpgrade", row.transform, "免费升级", false).gameObject;
            return row.gameObject;
        }
    }
}
