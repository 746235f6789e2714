/*
 * Checks the game rules in-process against the real data tables: event routing, XML table reading,
 * the item and currency store in Var with its PlayerPrefs backing, build and upgrade costs, remote
 * config clamping, building tables, level drops, tile-map footprint fitting and unlocking, city
 * save and load, and offline earnings. The map tests share the City and Put factories at the end.
 * City wires a CityManager with a tile prefab and activates it, leaving TileMapManager.Instance
 * with a 16x16 grid. Put registers a building in the city's data at a node and attaches the
 * matching configs. Starting values such as 800 coins assume a fresh store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using Xunit;
using static Umeng.GA;

// The rules the jobs rest on, in-process with the real data files under Resources/.
[Collection("engine")]
public class RulesTests : EngineTest
{
    [Fact]
    public void EventDispatcher_RoutesByName_RunsEachCopy_AndListenersAddedDuringDispatch()
    {
        // The dispatcher is static and shared, so a fresh name keeps this test's listeners apart
        // from any others.
        string name = "rules-" + Guid.NewGuid();
        var seen = new List<string>();
        Action<IEvent> counter = e => seen.Add("c" + ((CurrencyChangeEvent)e).value);
        Action<IEvent> late = e => seen.Add("late");
        Action<IEvent> adder = e => { seen.Add("adder"); EventDispatcher.AddEventListener(name, late); };
        var change = new CurrencyChangeEvent(null) { value = 5 };
        // Dispatching to a name with no listeners is harmless, and so is removing a listener that
        // was never added.
        EventDispatcher.DispatchEvent(name, change);
        EventDispatcher.RemoveEventListener(name, counter);
        // The same delegate added twice keeps two copies and both run, giving c5 twice. The other
        // name reaches neither.
        EventDispatcher.AddEventListener(name, counter);
        EventDispatcher.AddEventListener(name, counter);
        EventDispatcher.DispatchEvent(name, change);
        EventDispatcher.DispatchEvent(name + "-other", change);
        Assert.Equal(new[] { "c5", "c5" }, seen);
        // Removing takes away only one copy, so one c5 still runs ahead of adder.
        EventDispatcher.RemoveEventListener(name, counter);
        EventDispatcher.AddEventListener(name, adder);
        seen.Clear();
        // adder registers late in the middle of a dispatch, and late still runs in that same
        // dispatch, after adder.
        EventDispatcher.DispatchEvent(name, change);
        Assert.Equal(new[] { "c5", "adder", "late" }, seen);
        // Cleanup removes what is left, so the shared dispatcher ends with nothing under this
        // name.
        EventDispatcher.RemoveEventListener(name, counter);
        EventDispatcher.RemoveEventListener(name, adder);
        EventDispatcher.RemoveEventListener(name, late);
    }

    [Fact]
    public void DeSerialXml_ReadsTables_AndRefusesDtds()
    {
        // itemId 2 maps to DIAMOND and 7 to plain ITEM. A missing itemName stays null.
        var items = FileUtils.DeSerialXML<ItemConfig[]>("<ArrayOfItemConfig><ItemConfig><itemId>2</itemId><itemName>钻石</itemName></ItemConfig><ItemConfig><itemId>7</itemId></ItemConfig></ArrayOfItemConfig>");
        Assert.Equal(("钻石", ItemType.DIAMOND), (items[0].itemName, items[0].itemType));
        Assert.Equal((null, ItemType.ITEM), (items[1].itemName, items[1].itemType));
        var dtd = "<!DOCTYPE ArrayOfItemConfig [<!ENTITY x \"boom\">]><ArrayOfItemConfig/>";
        // A DOCTYPE is refused: XmlSerializer wraps the reader's XmlException in an
        // InvalidOperationException.
        Assert.IsType<XmlException>(Assert.Throws<InvalidOperationException>(() => FileUtils.DeSerialXML<ItemConfig[]>(dtd)).InnerException);
    }

    [Fact]
    public void Var_CountsItemsAndCurrency_RaisesCurrencyEvents_AndNotesNewBlueprints()
    {
        var events = new List<(ItemType, float)>();
        Action<IEvent> listen = e => events.Add((((CurrencyChangeEvent)e).currencyType, ((CurrencyChangeEvent)e).value));
        EventDispatcher.AddEventListener(CurrencyChangeEvent.EVENT_NAME, listen);
        // Called once first so that later results reflect only blueprints gained in this test.
        Var.IsGetNewBluePrint();
        // Coins start at 800 and are stored in PlayerPrefs under item_1. Diamonds and plain items
        // start at 0.
        Assert.Equal(800f, Var.getCurrency(ItemType.COIN));
        Assert.Equal(800f, PlayerPrefs.GetFloat("item_1"));
        Assert.Equal(0f, Var.getCurrency(ItemType.DIAMOND));
        Assert.Equal(0f, Var.getCurrency(ItemType.ITEM));
        // Only addCurrency, ReduceCurrency and the claimed diamonds raise events. setCurrency and
        // addItemCount add nothing to the list.
        Var.setCurrency(ItemType.ITEM, 5);
        Var.addCurrency(ItemType.COIN, 50, BonusSource.关卡产出);
        // Reducing 3 diamonds from 0 goes to -3. The claimed 10 then brings the total to 7.
        Var.ReduceCurrency(ItemType.DIAMOND, 3);
        Var.addItemCount(101, 2, BonusSource.关卡产出);
        // A null claim list changes nothing.
        Var.AddClaimItems(null, BonusSource.离线收益);
        Var.AddClaimItems(new List<ItemClaim> { new ItemClaim { itemId = 203, count = 1 }, new ItemClaim { itemId = 2, count = 10 } }, BonusSource.离线收益);
        EventDispatcher.RemoveEventListener(CurrencyChangeEvent.EVENT_NAME, listen);
        Assert.Equal((850f, 7f, 2f, 1f), (Var.getCurrency(ItemType.COIN), Var.getCurrency(ItemType.DIAMOND), Var.getItemCount(101), Var.getItemCount(203)));
        Assert.Equal(new[] { (ItemType.COIN, 50f), (ItemType.DIAMOND, -3f), (ItemType.DIAMOND, 10f) }, events);
        // Claiming item 203 flags it as a new blueprint, reported once and then -1. Item 300 is
        // not flagged.
        Assert.Equal(203, Var.IsGetNewBluePrint());
        Assert.Equal(-1, Var.IsGetNewBluePrint());
        Var.addItemCount(300, 1, BonusSource.关卡产出);
        Assert.Equal(-1, Var.IsGetNewBluePrint());
    }

    [Fact]
    public void Var_ConsumeChecks_TakeAllOrNothing_AndDecideBuildsAndUpgrades()
    {
        var wood = new ItemConsumeModel { itemId = 101, count = 3 };
        var bricks = new ItemConsumeModel { itemId = 102, count = 2 };
        // Item 101 covers the wood (3 of 3), but 102 holds only 1 of the 2 bricks needed.
        Var.setItemCount(101, 3);
        Var.setItemCount(102, 1);
        Assert.False(Var.ConsumeItems(null));
        // A failed consume takes nothing: 101 is still 3 afterwards.
        Assert.False(Var.ConsumeItems(new[] { wood, bricks }));
        Assert.Equal(3f, Var.getItemCount(101));
        // A null entry in the list makes the check fail.
        Assert.False(Var.IsEnoughConsume(new[] { wood, null }));
        Var.setItemCount(102, 2);
        Assert.True(Var.ConsumeItems(new[] { wood, bricks }));
        Assert.Equal((0f, 0f), (Var.getItemCount(101), Var.getItemCount(102)));

        // The build price compounds with builds made: 10 * (1 + 0.5)^1 = 15, so 14 diamonds fall
        // short and 15 suffice.
        var cafe = new BuildingBuildConfig { buildingType = BuildingType.Building, currencyType = ItemType.DIAMOND, price = 10, nextGain = 0.5f, buildedNum = 1 };
        Var.setCurrency(ItemType.DIAMOND, 14);
        Assert.False(Var.CanBuildBuilding(cafe));
        Var.setCurrency(ItemType.DIAMOND, 15);
        Assert.True(Var.CanBuildBuilding(cafe));
        // Items are checked as well: the wood needs 3 of item 101, which is now at 0.
        cafe.buildConsume = new List<ItemConsumeModel> { wood };
        Assert.False(Var.CanBuildBuilding(cafe));
        // A buff with an empty item list ignores its price of 1e9. The same row treated as a
        // Building fails on price.
        var buff = new BuildingBuildConfig { buildingType = BuildingType.Buff, price = 1e9f, buildConsume = new List<ItemConsumeModel>() };
        Assert.True(Var.CanBuildBuilding(buff));
        buff.buildingType = BuildingType.Building;
        Assert.False(Var.CanBuildBuilding(buff));

        var shop = Add<Building>("Shop", null, false);
        // The shop stays inactive, since only its data and upgrade config matter here.
        shop.data = new BuildingData(1, BuildingType.Building) { target = shop };
        shop.upgradeConfig = new BuildingUpgradeConfig { costType = ItemType.COIN, costPrice = 900 };
        Var.setCurrency(ItemType.COIN, 899);
        // An upgrade needs costPrice coins: 899 fails and 900 passes.
        Assert.False(Var.CanUpgradeBuilding(shop));
        Var.setCurrency(ItemType.COIN, 900);
        Assert.True(Var.CanUpgradeBuilding(shop));
        // The first Upgrade pays 900 and raises the level to 2. The second fails with 0 coins
        // left.
        Assert.True(shop.data.Upgrade());
        Assert.False(shop.data.Upgrade());
        Assert.Equal((2, 0f), (shop.data.level, Var.getCurrency(ItemType.COIN)));
    }

    [Fact]
    public void Var_LevelCyclesTheColours_AndRollerTypePicksTheCharacter()
    {
        // A fresh level is 1.
        Assert.Equal(1, Var.getLevel());
        // Level 1 gives SKY_BLUE and level 12 gives ROSE.
        foreach (var (level, paint) in new[] { (1, Var.WALL_PAINT.SKY_BLUE), (12, Var.WALL_PAINT.ROSE) })
        {
            Var.setLevel(level);
            Assert.Equal(paint, Var.getEnviromentColor());
        }
        // BLUE and RED share both the wall colour and the painter colour.
        Assert.True(Var.getWallColor(Var.WALL_PAINT.BLUE) == Var.getWallColor(Var.WALL_PAINT.RED));
        Assert.True(Var.getPainterColor(Var.WALL_PAINT.BLUE) == Var.getPainterColor(Var.WALL_PAINT.RED));
        foreach (var (roller, type) in new[] { (2, Var.CHARACTER_TYPE.ROLLER), (3, Var.CHARACTER_TYPE.BUCKED), (4, Var.CHARACTER_TYPE.BALL) })
        {
            // roller_type 2, 3 and 4 pick ROLLER, BUCKED and BALL.
            SayKit.gameConfig.roller_type = roller;
            Assert.Equal(type, Var.getCurrentCharacterType());
        }
    }

    [Fact]
    public void SayKitConfigAccess_PassesDefaults_AndClampsEveryRemoteValue()
    {
        // set overwrites every listed field of the live game config with one value.
        var c = SayKit.gameConfig;
        Func<float[]> read = () => new float[]
        {
            SayKitConfigAccess.GetRateUsAfterLevel(), SayKitConfigAccess.GetSkipWallButtonAppearDelay(), SayKitConfigAccess.GetRollerType(),
            SayKitConfigAccess.GetChanceForThirdWall(), SayKitConfigAccess.GetChanceForFourthWall(), SayKitConfigAccess.GetSoundEnabled(),
            SayKitConfigAccess.GetShowNoAdsGameoverInterstitialCounter(), SayKitConfigAccess.GetShowNoAdsGameoverCounter(),
            SayKitConfigAccess.GetInterstitial_show_min_level(), SayKitConfigAccess.GetAndroidRatePopupCloseDelay(),
            SayKitConfigAccess.GetMaxLevelHeightForBeginners(), SayKitConfigAccess.GetMaxLevelHeight(), SayKitConfigAccess.GetBeginnerLevelThreshold()
        };
        Action<int> set = v =>
        {
            c.rate_us_after_level = c.roller_type = c.chance_for_third_wall = c.chance_for_fourth_wall = c.sound_enabled = v;
            c.no_ads_gameover_appear_int_count = c.no_ads_gameover_appear_min_gameover_count = c.interstitial_show_min_level = v;
            c.max_level_height_for_beginners = c.max_level_height = c.beginner_level_threshold = v;
            c.skip_wall_button_appear_delay = c.android_rate_popup_close_delay = v;
        };
        // Fresh values pass through unchanged.
        Assert.Equal(new float[] { 2, 20, 1, 40, 10, 1, 3, 3, 3, 2, 9, 12, 15 }, read());
        set(-7);
        // At -7 each getter clamps to its floor: roller type 1, interstitial minimum level 1, both
        // maximum heights 4, beginner threshold 5, and the rest 0.
        Assert.Equal(new float[] { 0, 0, 1, 0, 0, 0, 0, 0, 1, 0, 4, 4, 5 }, read());
        set(1000);
        // At 1000 each getter clamps to its ceiling: roller type 4, sound 1, rate popup close
        // delay 10, both maximum heights 12, threshold 50, and the rest 100.
        Assert.Equal(new float[] { 100, 100, 4, 100, 100, 1, 100, 100, 100, 10, 12, 12, 50 }, read());
    }

    [Fact]
    public void BuildingConfig_LoadsTheTables_SetsMaxLevels_AndFallsBackToTheLastUpgradeRow()
    {
        // Loads the real tables from Resources.
        var config = new BuildingConfig();
        config.LoadConfig();
        // There are three building rows, with maximum levels 12, 4 and 4. Ornament 11 has maximum
        // level 0.
        Assert.Equal(new[] { 12, 4, 4 }, config.buildConfigs.Select(b => b.maxLevel));
        Assert.Equal(0, config.GetOrnamentConfigById(11).maxLevel);
        // Buff 21 gives 0.2 and needs three items.
        Assert.Equal((0.2f, 3), (config.GetBuffConfigById(21).buffGain, config.GetBuffConfigById(21).buildConsume.Count));
        // Each lookup finds only its own kind, so an id from another table returns null.
        Assert.Null(config.GetBuildingConfigById(11));
        Assert.Null(config.GetOrnamentConfigById(21));
        Assert.Null(config.GetBuffConfigById(1));
        Assert.Equal(600f, config.GetUpgradeConfigByIdAndLevel(2, 3).costPrice);
        // A level past the last upgrade row for building 2 falls back to that last row, level 4.
        // An unknown building id gives null.
        Assert.Equal(4, config.GetUpgradeConfigByIdAndLevel(2, 9).level);
        Assert.Null(config.GetUpgradeConfigByIdAndLevel(7, 1));
    }

    [Fact]
    public void BuildingBuildConfig_PriceCompounds_LockFollowsBlueprints_AndDescribesTheCost()
    {
        var config = new BuildingConfig();
        config.LoadConfig();
        var cafe = config.GetBuildingConfigById(3);
        // Cafe 3 costs 10 diamonds. After two builds the price is 10 * 1.5 * 1.5 = 22.5.
        Assert.Equal("钻石x10", cafe.GetBuildConsumeDesc());
        cafe.NewBuilding();
        cafe.NewBuilding();
        Assert.Equal("钻石x22.5", cafe.GetBuildConsumeDesc());
        // With an item list, the description names the items instead of the currency.
        cafe.buildConsume = new List<ItemConsumeModel> { new ItemConsumeModel { itemId = 103, count = 4 } };
        Assert.Equal("油漆x4", cafe.GetBuildConsumeDesc());
        // The cafe stays locked until blueprint 203 is owned. Ornament 11 needs no blueprint.
        Assert.False(cafe.Unlocked);
        Var.setItemCount(203, 1);
        Assert.True(cafe.Unlocked);
        Assert.True(config.GetOrnamentConfigById(11).Unlocked);
        var fountain = config.GetBuffConfigById(21);
        Assert.False(fountain.Unlocked);
        // Items are joined with 、 on one line, or put one per line with \r\n in the buff form.
        Assert.Equal("木材x3、砖块x2、油漆x1", fountain.GetBuildConsumeDesc());
        Assert.Equal("木材x3\r\n砖块x2\r\n油漆x1", fountain.GetBuffBuildConsumeDesc(true));
        // Two builds reach the fountain's build cap.
        Assert.False(fountain.IsMaxBuildCount);
        fountain.buildedNum = 2;
        Assert.True(fountain.IsMaxBuildCount);
        // A null item list describes as empty.
        fountain.buildConsume = null;
        Assert.Equal("", fountain.GetBuildConsumeDesc());
    }

    [Fact]
    public void DropInGameManager_RollsWallDrops_AndDropsALevelBlueprintOnce()
    {
        var drops = Add<DropInGameManager>("Drops");
        // With a wall chance of 0, all four slots are empty. At 100 with one certain drop, the
        // first three slots get 101 and the fourth stays 0.
        drops.dropInfos = new[] { new DropConfig { itemId = 101, prob = 100 } };
        drops.wallDropProb = 0;
        Assert.Equal(new int[4], drops.GetLevelDrop());
        drops.wallDropProb = 100;
        Assert.Equal(new[] { 101, 101, 101, 0 }, drops.GetLevelDrop());
        // With five drops to share, each roll comes back sorted high to low with empty slots last,
        // holding only 101, 103 or 0.
        drops.totalDropCount = 5;
        drops.dropInfos = new[] { new DropConfig { itemId = 101, prob = 30 }, new DropConfig { itemId = 103, prob = 30 } };
        for (int i = 0; i < 20; i++)
        {
            int[] got = drops.GetLevelDrop();
            Assert.Equal(got.OrderByDescending(x => x), got);
            Assert.All(got, x => Assert.Contains(x, new[] { 0, 101, 103 }));
        }
        // An empty drop table yields four zeros.
        drops.dropInfos = new DropConfig[0];
        Assert.Equal(new int[4], drops.GetLevelDrop());

        // Level 3 offers 201 first. Once 201 is owned it offers 0 rather than 202. A level with no
        // rows gives 0.
        drops.levelDrop = new[] { new LevelDropConfig { levelId = 3, itemId = 201 }, new LevelDropConfig { levelId = 3, itemId = 202 } };
        Assert.Equal(201, drops.CanDropBluePrint(3));
        Var.setItemCount(201, 1);
        Assert.Equal(0, drops.CanDropBluePrint(3));
        Assert.Equal(0, drops.CanDropBluePrint(4));
    }

    [Fact]
    public void TileMapManager_FitsFootprintsInsideTheUnlockedArea_AndUnlocksRings()
    {
        var city = City();
        var map = TileMapManager.Instance;
        var n = map.nodes;
        // Tiles 0 to 7 on both axes start unlocked. Index 8 on either axis is locked and shows its
        // unlock object.
        Assert.Equal((false, true, true), (n[7, 7].locked, n[8, 0].locked, n[0, 8].locked));
        Assert.Equal((false, true), (n[7, 7].tile.unlock.activeSelf, n[8, 0].tile.unlock.activeSelf));
        // Node 0,0 sits at (-32, 0, 32), and TR marks the last unlocked node, 7,7.
        Near(new Vector3(-32, 0, 32), n[0, 0].GetNodePosition());
        Near(n[7, 7].GetNodePosition(), map.TR.localPosition);

        // The first free 2x2 spot is node 3,3.
        Assert.Same(n[3, 3], map.GetNewSizeSuitableNode(2, 2));
        var own = Add<Building>("Own", null, false);
        var other = Add<Building>("Other", null, false);
        own.data = new BuildingData(1, BuildingType.Building);
        other.data = new BuildingData(2, BuildingType.Building);
        n[3, 3].targetBuilding = own;
        // A 2x2 footprint at 3,3 covers h 2 to 3 and v 3 to 4. Node 2,4 is used and points at own,
        // while node 4,3 is not used.
        map.SetNodeAndNeighborUsed(n[3, 3], 2, 2, true);
        Assert.Equal((true, true, false), (n[2, 4].used, n[3, 3].used, n[4, 3].used));
        Assert.Same(own, n[2, 4].targetBuilding);
        Assert.Same(n[3, 2], map.GetNewSizeSuitableNode(1, 1));
        // From 0,0, a width of 2 would reach h -1. From 1,7, a height of 2 reaches the locked v 8.
        // A width of 2 from 1,7 fits in h 0 to 1.
        Assert.False(map.CheckNodeCanFitSize(n[0, 0], 2, 1, true, null));
        Assert.False(map.CheckNodeCanFitSize(n[1, 7], 1, 2, true, null));
        Assert.True(map.CheckNodeCanFitSize(n[1, 7], 2, 1, true, null));
        Assert.False(map.CheckNodeCanFitSize(n[8, 0], 1, 1, true, null));
        // With the flag false, nodes used by the given building count as free, so own can sit on
        // its own nodes. With the flag true, or for another building, those nodes block.
        Assert.True(map.CheckNodeCanFitSize(n[3, 4], 2, 2, false, own));
        Assert.False(map.CheckNodeCanFitSize(n[3, 4], 2, 2, true, own));
        Assert.False(map.CheckNodeCanFitSize(n[3, 4], 2, 2, false, other));
        // Locked nodes block whatever the flag.
        Assert.False(map.CheckNodeCanFitSize(n[8, 0], 1, 1, false, other));
        // The nearest free single node around 3,3 for another building is 3,2.
        Assert.Same(n[3, 2], map.GetSuitableNodeAroundTargetNode(n[3, 3], 1, 1, other));
        // Releasing clears both used and targetBuilding.
        map.SetNodeAndNeighborUsed(n[3, 3], 2, 2, false);
        Assert.False(n[2, 4].used);
        Assert.Null(n[2, 4].targetBuilding);
        n[0, 0].targetBuilding = own;
        // A 2x2 at 0,0 covers 0,0 and 0,1, so the first unused node is 0,2.
        map.SetNodeAndNeighborUsed(n[0, 0], 2, 2, true);
        Assert.True(n[0, 1].used);
        Assert.Same(n[0, 2], map.GetUnusedNode());
        n[6, 0].targetBuilding = own;
        // A 7x8 footprint at 6,0 fills h 0 to 6 and v 0 to 7. That leaves column 7, where the
        // first 1x1 spot is 7,3.
        map.SetNodeAndNeighborUsed(n[6, 0], 7, 8, true);
        Assert.Same(n[7, 3], map.GetNewSizeSuitableNode(1, 1));
        map.SetNodeAndNeighborUsed(n[6, 0], 7, 8, false);

        var corner = map.TR;
        // Unlocking adds one ring. After a step the width is 9, node 8,8 opens and 9,0 stays
        // locked. TR moves to 8,8 and the old marker is destroyed, which Unity's == null reports.
        map.UnlockNewTiles();
        Engine.Step();
        Assert.Equal((9, false, true), (city.hlength, n[8, 8].locked, n[9, 0].locked));
        Near(n[8, 8].GetNodePosition(), map.TR.localPosition);
        Assert.True(corner == null);
        n[7, 0].targetBuilding = own;
        // Filling h 0 to 7 and v 0 to 8 leaves column 8, so the search around 0,0 lands on 8,0.
        map.SetNodeAndNeighborUsed(n[7, 0], 8, 9, true);
        Assert.Same(n[8, 0], map.GetSuitableNodeAroundTargetNode(n[0, 0], 1, 1, other));
        // At an unlock count of 8, adding leaves the count at 8 and the vertical length at the
        // full 16.
        PlayerPrefs.SetInt("MapUnlockCount", 8);
        Var.AddMapUnlockCount();
        Assert.Equal((8, 16), (Var.GetMapUnlockCount(), city.vlength));
    }

    [Fact]
    public void CityData_SumsBuffGains_AndSavesAndLoadsItsBuildings()
    {
        var city = City();
        var data = city.cityData;
        // With no buffs the factor is 1. Each buff 21 adds its 0.2, so two buffs give 1.4.
        Assert.Equal(1f, data.GetBuildingBuffAdded());
        var bakery = Put(city, 1, BuildingType.Building, 3, 3);
        Put(city, 21, BuildingType.Buff, 5, 5);
        Put(city, 21, BuildingType.Buff, 6, 6);
        Assert.Equal(1.4f, data.GetBuildingBuffAdded(), 4);
        // The bakery's final cycle, read with the two buffs in place, is 14.
        Assert.Equal(14f, bakery.upgradeConfig.FinalCycle, 3);
        var removed = Put(city, 21, BuildingType.Buff, 7, 7);
        // A third buff makes 1.6. Once it is removed, placing an ornament leaves the sum at 1.4.
        Assert.Equal(1.6f, data.GetBuildingBuffAdded(), 4);
        data.RemoveBuilding(removed.data);
        var lamp = Put(city, 11, BuildingType.Ornament, 7, 7);
        Assert.Equal(1.4f, data.GetBuildingBuffAdded(), 4);
        data.RemoveBuilding(lamp.data);
        var shop = Put(city, 2, BuildingType.Building, 4, 1);
        // Rotating swaps the footprint to 1x2.
        shop.data.Rotate();
        shop.data.level = 3;
        Assert.Equal((1, 2), (shop.data.hSize, shop.data.vSize));
        // A building marked tmpData is left out of the save. Four of the five listed remain: the
        // bakery, two buffs and the shop.
        Put(city, 11, BuildingType.Ornament, 0, 0).data.tmpData = true;
        data.SaveData();
        Assert.Equal(4, Var.getAllBuildingCount());

        // A fresh CityData reads back the saved shop at index 3 with its level, position,
        // rotation, size and index, tied to the same node.
        var loaded = new CityData();
        loaded.LoadData();
        var s = loaded.buildingDatas[3];
        Assert.Equal((2, BuildingType.Building, 3, 4, 1, true), (s.buildingId, s.buildingType, s.level, s.xPos, s.yPos, s.rotated));
        Assert.Equal((1, 2, 3), (s.hSize, s.vSize, s.serializeIndex));
        Assert.Same(TileMapManager.Instance.nodes[4, 1], s.startNode);
        // Saving after trimming to one building lowers the count to 1 and clears the slot at index
        // 1.
        data.buildingDatas.RemoveRange(1, 4);
        data.SaveData();
        Assert.Equal((1, ""), (Var.getAllBuildingCount(), Var.getBuildingData(1)));
    }

    [Fact]
    public void OfflineManager_PaysProducingBuildingsForTheTimeAway_CappedAtADay_Once()
    {
        var city = City();
        var offline = Add<OfflineManager>("Offline");
        Put(city, 1, BuildingType.Building, 3, 3);
        Put(city, 1, BuildingType.Building, 2, 2);
        Put(city, 3, BuildingType.Building, 5, 5);
        Put(city, 21, BuildingType.Buff, 1, 1);
        Put(city, 11, BuildingType.Ornament, 0, 0);
        // Writes the logout time as ticks, the given number of hours in the past.
        Action<double> away = hours => PlayerPrefs.SetString("LastLogoutTime", DateTime.Now.AddHours(-hours).Ticks + "");
        Func<IEnumerable<(int, int)>> claim = () => offline.GetItemClaims()?.Select(c => (c.itemId, c.count));
        away(0.01);
        // Being away 0.01 hours gives nothing.
        Assert.Null(claim());
        away(2);
        // Two hours away pays 34560 of item 1 and 432 of item 2. A second claim right after
        // returns null.
        Assert.Equal(new[] { (1, 34560), (2, 432) }, claim());
        Assert.Null(claim());
        away(48);
        // 48 hours pays twelve times the two-hour amounts: 34560 * 12 = 414720 and 432 * 12 =
        // 5184, which is 24 hours' worth.
        Assert.Equal(new[] { (1, 414720), (2, 5184) }, claim());
        PlayerPrefs.DeleteKey("LastLogoutTime");
        // Saving the city writes a new logout time.
        city.cityData.SaveData();
        Assert.NotEqual("", PlayerPrefs.GetString("LastLogoutTime"));
    }

    // A city as its scene holds one: 16x16 tiles under a map, 8x8 of them unlocked.
    static CityManager City()
    {
        // The tile stays inactive and serves as the prefab. Its normal, unlock and selected
        // children are the parts each map tile carries.
        var tile = Add<Tile>("Tile", null, false);
        Func<string, GameObject> part = name => Add<Transform>(name, tile.transform).gameObject;
        tile.normal = part("normal");
        tile.unlock = part("unlock");
        tile.selectedObj = part("selected");
        // The city is wired while inactive and then activated, after which TileMapManager.Instance
        // holds the grid the tests read.
        var city = Add<CityManager>("City", null, false);
        city.mainCam = Add<Camera>("Camera");
        city.mapContainer = Add<MapContainer>("Map");
        city.mapContainer.tileContainer = city.mapContainer.transform;
        city.tilePrefab = tile.gameObject;
        city.gameObject.SetActive(true);
        return city;
    }

    /// <summary>
    /// Registers a building with the city's data at node h,v, links the data back to the component,
    /// and attaches the config for its kind. Only Buildings get a level-1 upgrade row.
    /// </summary>
    static Building Put(CityManager city, int id, BuildingType type, int h, int v)
    {
        var b = Add<Building>("Building" + id, null, false);
        var config = city.buildingConfig;
        b.data = city.cityData.AddBuilding(id, type, TileMapManager.Instance.nodes[h, v]);
        b.data.target = b;
        b.buildingConfig = type == BuildingType.Buff ? config.GetBuffConfigById(id) : type == BuildingType.Ornament ? config.GetOrnamentConfigById(id) : config.GetBuildingConfigById(id);
        b.upgradeConfig = type == BuildingType.Building ? config.GetUpgradeConfigByIdAndLevel(id, 1) : null;
        return b;
    }
}
