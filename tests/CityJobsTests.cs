/*
 * Plays the city scene end to end: each test builds a PlayerPrefs JSON with Prefs and hands
 * HostRun.Play a command script, then asserts on the printed text. The script starts either right
 * in CityScene (City) or from the first scene through the menu (Menu). Coins, materials, level and
 * saved buildings go in only through that JSON. They come back out as UI labels, grid characters
 * and the saved prefs that appear in the output. Screens cuts the output at the "\ncity\n" marker
 * before each printed grid, and Grid reads the sixteen rows after the last marker.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// The city's jobs, each played through the host as a user would. The camera shows 64
// pixels a unit: node (h, v) is on screen at (540 + 128 * (v - 3.5), 960 - 128 * (h - 3.5)).
public class CityJobsTests
{
    // Level 1 played (blueprint 201), guides done, last seen `ago` seconds back, buildings saved as (id, h, v).
    static string Prefs(string floats, int ago = 0, params (int id, int h, int v)[] saved)
    {
        // Each saved building becomes one more string entry whose value is a JSON object escaped
        // inside the outer JSON, and each entry starts with its own comma so it can follow
        // LastLogoutTime directly; buildingType is id / 10 by integer division, so (21, 5, 5) is
        // saved as id 21, type 2, xPos 5, yPos 5, and (1, 3, 3) as id 1, type 0.
        var data = string.Concat(saved.Select((b, i) => $",\"buildingData_{i}\":\"{{\\\"buildingId\\\":{b.id},\\\"buildingType\\\":{b.id / 10},"
            + $"\\\"level\\\":1,\\\"xPos\\\":{b.h},\\\"yPos\\\":{b.v}}}\""));
        // floats is pasted in raw after "item_201":1 and a comma, so it must hold at least one
        // well-formed member and no leading comma; buildingDataCount always equals the number of
        // entries written, and LastLogoutTime is the local time `ago` seconds before this call, in
        // ticks.
        return "{\"ints\":{\"level\":2,\"IntoPaintCount\":1,\"IntoCityCount\":2,\"guideComplete\":5,\"buildingDataCount\":" + saved.Length
            + "},\"floats\":{\"item_201\":1," + floats + "},\"strings\":{\"LastLogoutTime\":\"" + DateTime.Now.AddSeconds(-ago).Ticks + "\"" + data + "}}";
    }

    /// <summary>
    /// Every City script thus runs one second later than its own waits add up to, which the timing
    /// checks below count in.
    /// </summary>
    static string City(string commands, string prefs) => HostRun.Play("wait 1; " + commands, "CityScene", prefs);

    // Through the menu, where the SDK is set up, so videos play.
    static string Menu(string commands, string prefs) => HostRun.Play("wait 3; click City; wait 1; " + commands, null, prefs);

    /// <summary>
    /// Element 0 is the text before the first marker, so s[k] starts with the grid printed for
    /// screen k - 1 and then holds the text of screen k; BuildPaysOnConfirmOnly relies on this when
    /// it reads the grid at the head of s[4].
    /// </summary>
    static string[] Screens(string output) => output.Split("\ncity\n");

    // The rows of the last city grid printed, row h at index h (x locked, B used, . free).
    static string[] Grid(string output) => output[(output.LastIndexOf("\ncity\n") + 6)..].Split('\n').Take(16).Select(r => r.Trim()).ToArray();

    /// <summary>
    /// Plain concatenation: each copy must end with its own "; " so the copies stay separate
    /// commands.
    /// </summary>
    static string Repeat(string commands, int times) => string.Concat(Enumerable.Repeat(commands, times));

    [Fact]
    public void EnterTheCityFromTheMenu()
    {
        // Only IntoPaintCount is saved, so coins read 800 and diamonds 0 with no saved values, and
        // the loading slider must be printed before the CityScene load.
        var output = HostRun.Play("wait 3; click City; screen; wait 2; screen", null, "{\"ints\":{\"IntoPaintCount\":1}}");
        Assert.True(output.IndexOf("slider Canvas/LoadingPanel/Slider") < output.IndexOf("scene CityScene"));
        Assert.Contains("CoinLabel: 800\n", output);
        Assert.Contains("DiamondLabel: 0\n", output);
        Assert.Contains("button Canvas/UICity/MainPanel/Buttons/BuildButton", output);
        // With no map unlocks, rows 0 to 7 have their first eight cells free and the rest locked,
        // and rows 8 to 15 are wholly locked.
        Assert.Equal(Enumerable.Range(0, 16).Select(h => h < 8 ? "........xxxxxxxx" : new string('x', 16)), Grid(output));
    }

    [Fact]
    public void BuildPaysOnConfirmOnly()
    {
        // Coins start at 150: cancelling the bakery leaves 150, confirming it takes its price of
        // 100 and leaves 50, and the item on the buffs tab then fails for want of the materials
        // listed as its price.
        var output = City("click BuildButton; wait 0.5; screen; click OrnamentsTab; screen; click BuffsTab; screen; click BuildingsTab; "
            + "click 面包店; wait 0.5; click BuildCancelButton; wait 0.5; screen; click BuildButton; wait 0.5; click 面包店; wait 0.5; "
            + "click BuildOkButton; wait 0.5; screen; click BuildButton; wait 0.5; click BuffsTab; click 喷泉; wait 0.5; click BuildOkButton; "
            + "wait 0.5; screen; wait 2; screen", Prefs("\"item_1\":150,\"item_204\":1"));
        var s = Screens(output);
        Assert.Contains("Name: 面包店\ntext   Canvas/UICity/BuildingPanel/Items/BuildItem(Clone)/Price: 100\n", s[0]);
        Assert.Contains("Name: 花店\ntext   Canvas/UICity/BuildingPanel/Items/BuildItem(Clone)/Price: 通过3关解锁\n", s[0]);
        Assert.Contains("Name: 路灯\ntext   Canvas/UICity/BuildingPanel/Items/BuildItem(Clone)/Price: 50\n", s[1]);
        Assert.Contains("Price: 木材x3\r\n砖块x2\r\n油漆x1\n", s[2]);
        Assert.Contains("TipText: 取消建造！", s[3]);
        Assert.Contains("CoinLabel: 150\n", s[3]);
        // Prefixing a marker makes Grid read the grid at the head of s[4], the one printed after
        // the cancel and before the confirm; no cell may be B there.
        Assert.DoesNotContain("B", string.Concat(Grid("\ncity\n" + s[4])));
        Assert.Contains("CoinLabel: 50\n", s[4]);
        Assert.Contains("TipText: 物品不足，需要木材x3、砖块x2、油漆x1", s[5]);
        // Two seconds after the failed build, the video offer of 120 shows, the same amount
        // TooFewCoinsOffersAMinuteOfProduction sees.
        Assert.Contains("Reward: x120.00", s[6]);
        Assert.Single(string.Concat(Grid(output)), c => c == 'B');
    }

    [Fact]
    public void FreeBuildForAVideo()
    {
        // Coins are 0 and one bakery already stands at (3, 3); the free button is clicked sixty
        // times with a tab switch between tries, and the build that follows must still place a
        // second building, after a FreeBuilding video, and save two.
        var output = Menu("click BuildButton; wait 0.5; " + Repeat("click 免费; wait 0.5; click OrnamentsTab; click BuildingsTab; ", 60)
            + "click BuildOkButton; wait 0.5; screen", Prefs("\"item_1\":0", 0, (1, 3, 3)));
        Assert.Contains("Umeng event ShowVideo FreeBuilding", output);
        Assert.Equal(2, string.Concat(Grid(output)).Count(c => c == 'B'));
        Assert.Contains("\"buildingDataCount\":2", output);
    }

    [Fact]
    public void ProductionFillsTheBarAndPaysWithTheBuff()
    {
        // With City's extra second the screens fall 2.5 and 5.1 seconds in: at the first the bar
        // is half full and nothing is paid, at the second 12 coins have come in, taking 800 to
        // 812.
        var s = Screens(City("wait 1.5; screen; wait 2.6; screen", Prefs("\"item_1\":800", 0, (1, 3, 3), (21, 5, 5))));
        Assert.Contains("ProgressWidget(Clone)/Slider: 0.5\n", s[0]);
        Assert.Contains("CoinLabel: 800\n", s[0]);
        Assert.Contains("ProgressWidget(Clone)/AddText: +12\n", s[1]);
        Assert.Contains("CoinLabel: 812\n", s[1]);
    }

    [Fact]
    public void UpgradeTenTimesThenFreeToTheMaximum()
    {
        // Ten paid upgrades take the bakery from level 1 to 11 and coins from 2760 to 10, 2750 in
        // all; the eleventh click goes through the free video upgrade to level 12, the maximum,
        // after which the level-up button is gone and the reopened panel shows Star4 lit.
        var s = Screens(Menu("click UpgradeButton; wait 0.4; " + Repeat("click LevelUpButton; ", 10) + "screen; click LevelUpButton; wait 0.2; screen; "
            + "click UpgradeCloseButton; wait 0.5; click UpgradeButton; wait 0.4; screen",
            Prefs("\"item_1\":2760", 0, (1, 3, 3))));
        Assert.Contains("Level: 等级:11\n", s[0]);
        Assert.Contains("Rate: 12.00/秒\n", s[0]);
        Assert.DoesNotContain("Star2", s[0]);
        Assert.Contains("FreeUpgrade: 免费升级", s[0]);
        Assert.Contains("CoinLabel: 10\n", s[0]);
        Assert.Contains("Umeng event ShowVideo FreeUpgrade", s[1]);
        Assert.Contains("Level: 等级:12\n", s[1]);
        Assert.Contains("Price: 已满级", s[1]);
        Assert.DoesNotContain("LevelUpButton", s[1]);
        Assert.Contains("Stars/Star4: ★", s[2]);
    }

    [Fact]
    public void TappingABuildingPopsItsMenu()
    {
        // The bakery (id 1) pops upgrade, destroy, rotate and close buttons, while the building
        // saved as id 11 offers destroy but no upgrade.
        var s = Screens(City("tap 面包店; wait 0.5; screen; click MenuUpgradeButton; wait 0.5; screen; click UpgradeCloseButton; wait 0.5; "
            + "tap 路灯; wait 0.5; screen", Prefs("\"item_1\":800", 0, (1, 3, 3), (11, 5, 5))));
        foreach (var name in new[] { "MenuUpgradeButton", "MenuDestroyButton", "MenuRotateButton", "MenuCloseButton" })
        {
            Assert.Contains("button Canvas/UICity/PopBuildingMenu/" + name, s[0]);
        }
        Assert.Contains("UpgradeItem(Clone)/Name: 面包店", s[1]);
        Assert.Contains("MenuDestroyButton", s[2]);
        Assert.DoesNotContain("MenuUpgradeButton", s[2]);
    }

    [Fact]
    public void LongPressDragsABuilding()
    {
        // By the class comment's mapping, (476, 1024) is node (3, 3), the bakery, since 540 + 128
        // * (3 - 3.5) = 476 and 960 - 128 * (3 - 3.5) = 1024, and (220, 1280) is node (1, 1); a
        // one-second hold moves the bakery to row 1, column 1, and the save gets xPos 1, yPos 1.
        var output = City("drag 476 1024 220 1280 1; screen", Prefs("\"item_1\":800", 0, (1, 3, 3)));
        Assert.Equal(".B......xxxxxxxx", Grid(output)[1]);
        Assert.Equal("........xxxxxxxx", Grid(output)[3]);
        Assert.Contains("\\\"xPos\\\":1,\\\"yPos\\\":1", output);
        // (860, 640) is node (1, 6), empty ground; two 0.3-second presses, one there and one on
        // the bakery, move nothing, so the bakery stays in row 3, column 3.
        var shortPresses = City("drag 860 640 860 640 0.3; drag 476 1024 220 1280 0.3; screen", Prefs("\"item_1\":800", 0, (1, 3, 3)));
        Assert.Equal("...B....xxxxxxxx", Grid(shortPresses)[3]);
    }

    [Fact]
    public void RotateTurnsTheFootprint()
    {
        // Building id 2 is saved at (6, 5); after rotating, row 6 holds B in columns 5 and 6, row
        // 5 is clear, and the save carries rotated true.
        var output = City("tap 花店; wait 0.5; click MenuRotateButton; wait 0.5; screen", Prefs("\"item_1\":800", 0, (2, 6, 5)));
        Assert.Contains("可以旋转", output);
        Assert.Equal(".....BB.xxxxxxxx", Grid(output)[6]);
        Assert.Equal("........xxxxxxxx", Grid(output)[5]);
        Assert.Contains("\\\"rotated\\\":true", output);
    }

    [Fact]
    public void RemoveFreesTheGroundAndThePrice()
    {
        // After destroying the only building the grid has no B, the build panel still shows the
        // bakery at 100 and the save records zero buildings.
        var output = City("tap 面包店; wait 0.5; click MenuDestroyButton; wait 0.5; click BuildButton; wait 0.5; screen",
            Prefs("\"item_1\":800", 0, (1, 3, 3)));
        Assert.DoesNotContain("B", string.Concat(Grid(output)));
        Assert.Contains("Name: 面包店\ntext   Canvas/UICity/BuildingPanel/Items/BuildItem(Clone)/Price: 100\n", output);
        Assert.Contains("\"buildingDataCount\":0", output);
    }

    [Fact]
    public void UnlockTakesTheItemsThenWantsTheNextLevel()
    {
        // 8_0 and 9_0 are tapped by object name; the first unlock spends both pairs of items 101
        // and 102 and leaves rows 0 to 8 with nine free cells, and the second is refused until
        // level 3 is passed.
        var output = City("tap 8_0; wait 1; screen; click ConfirmYesButton; wait 0.5; tap 9_0; wait 0.5; screen",
            Prefs("\"item_101\":2,\"item_102\":2"));
        var s = Screens(output);
        Assert.Contains("Desc: 是否消耗 木材x2、砖块x2 解锁一块新区域？", s[0]);
        Assert.Contains("TipText: 解锁新区域需要通过关卡3", s[1]);
        Assert.Equal(Enumerable.Range(0, 16).Select(h => h < 9 ? ".........xxxxxxx" : new string('x', 16)), Grid(output));
        Assert.Contains("\"item_101\":0,\"item_102\":0", s[2]);
        Assert.Contains("\"MapUnlockCount\":1", s[2]);
    }

    [Fact]
    public void OfflineEarningsDoubledForAVideo()
    {
        var s = Screens(Menu("screen; click OfflineDoubleButton; wait 0.5; screen", Prefs("\"item_1\":800", 3600, (1, 3, 3))));
        var earned = int.Parse(Regex.Match(s[0], @"RewardItem\(Clone\)/Count: x(\d+)").Groups[1].Value);
        // The logout was an hour back when Prefs ran; the range fits two coins a second over 3600
        // seconds, 7200, plus up to 20 more seconds of play and start-up, the menu's three-second
        // wait included.
        Assert.InRange(earned, 7200, 7240);
        Assert.Contains("TipText: 额外获得：金币x" + earned, s[1]);
        // Doubling adds the same amount again, so coins end at 800 + 2 * earned.
        Assert.Contains("CoinLabel: " + (800 + 2 * earned) + "\n", s[1]);
        Assert.DoesNotContain("OfflinePanel", s[1]);
    }

    [Fact]
    public void TooFewCoinsOffersAMinuteOfProduction()
    {
        // With 10 coins the first level-up fails; two seconds later the video offer of 120
        // appears, and taking it gives 10 + 120 = 130 and closes the panel.
        var s = Screens(Menu("click UpgradeButton; wait 0.4; click LevelUpButton; wait 0.5; screen; wait 2; screen; click VideoRewardButton; wait 0.5; screen",
            Prefs("\"item_1\":10", 0, (1, 3, 3))));
        Assert.Contains("TipText: 金币不足!", s[0]);
        Assert.Contains("VideoRewardPanel/Reward: x120.00", s[1]);
        Assert.Contains("CoinLabel: 130\n", s[2]);
        Assert.DoesNotContain("VideoRewardPanel", s[2]);
    }

    [Fact]
    public void MaterialsPanelListsCounts()
    {
        // Item 101 is set to 3 here and item 201 to 1 by Prefs; the materials button is hidden
        // while the panel is open and back, with no items listed, once it closes.
        var s = Screens(City("click MaterialButton; wait 0.5; screen; click MaterialCloseButton; wait 0.5; screen", Prefs("\"item_101\":3")));
        const string item = "text   Canvas/UICity/MaterialPanel/Items/MaterialItem(Clone)/";
        Assert.Contains(item + "Count: x3\n" + item + "ItemId: 编号:101\n", s[0]);
        Assert.Contains(item + "Count: x1\n" + item + "ItemId: 编号:201\n", s[0]);
        Assert.DoesNotContain("button Canvas/UICity/MaterialButton", s[0]);
        Assert.Contains("button Canvas/UICity/MaterialButton", s[1]);
        Assert.DoesNotContain("MaterialItem", s[1]);
    }

    [Fact]
    public void LeavingAndComingBackKeepsTheCity()
    {
        // The bakery is built where the build puts it and raised to level 2, then the run paints,
        // returns to the menu and enters the city again; the bakery must still be in row 3, column
        // 3 at level 2.
        var output = City("click BuildButton; wait 0.5; click 面包店; wait 0.5; click BuildOkButton; click UpgradeButton; wait 0.5; click LevelUpButton; "
            + "click UpgradeCloseButton; wait 0.5; click PaintButton; wait 3; click Back; wait 3; click City; wait 2; click UpgradeButton; wait 0.5; screen", Prefs("\"item_1\":800"));
        // Loads must be exactly CityScene, GameplayScene for painting, GameplayScene again for the
        // menu, then CityScene.
        Assert.Equal("CityScene GameplayScene GameplayScene CityScene", string.Join(" ", Regex.Matches(output, @"scene (\w+)").Select(m => m.Groups[1].Value)));
        Assert.Equal("...B....xxxxxxxx", Grid(output)[3]);
        Assert.Contains("UpgradeItem(Clone)/Level: 等级:2\n", output);
    }

    [Fact]
    public void CameraPansButNotWhileABuildingIsDragged()
    {
        // The unheld drag pans: moving the finger 128 pixels left brings the bakery at (3, 3) to
        // (348, 1024); the held drag from there to (220, 1024) moves it one column left to (3, 2),
        // and the tap at its new spot opens its menu.
        var output = City("drag 540 960 412 960; drag 348 1024 220 1024 1; tap 220 1024; wait 0.5; screen", Prefs("\"item_1\":800", 0, (1, 3, 3)));
        Assert.Equal("..B.....xxxxxxxx", Grid(output)[3]);
        Assert.Contains("button Canvas/UICity/PopBuildingMenu/MenuDestroyButton", output);
    }

    [Fact]
    public void HomeGoesToTheMenuAndPaintStartsAtOnce()
    {
        var output = City("click HomeButton; wait 3; screen; click City; wait 2; click PaintButton; wait 3; screen", Prefs("\"item_1\":800"));
        // The menu text runs from the first GameplayScene load to the next CityScene load; the
        // paint text is everything after the last GameplayScene load, where the painter is shown
        // and the menu's Play button is not.
        var menu = output[output.IndexOf("scene GameplayScene")..output.IndexOf("scene CityScene", output.IndexOf("scene GameplayScene"))];
        Assert.Contains("button Canvas/Menu/PlayGroup/Play", menu);
        var game = output[output.LastIndexOf("scene GameplayScene")..];
        Assert.Contains("(painter", game);
        Assert.DoesNotContain("Menu/PlayGroup/Play", game);
    }

    [Fact]
    public void TestButtonsAddCoinsAndDiamonds()
    {
        // Each test button is pressed once: 800 + 100 coins and 0 + 10 diamonds.
        var output = City("click AddCoinButton; click AddDiamondButton; screen", Prefs("\"item_1\":800"));
        Assert.Contains("CoinLabel: 900\n", output);
        Assert.Contains("DiamondLabel: 10\n", output);
    }

    // The bakery's blueprint is missing, so no free item is rolled.
    [Fact]
    public void AClickWhoseHandlerThrowsIsLoggedAndTheGameGoesOn()
    {
        var build = "click BuildButton; wait 0.5; click 花店; wait 0.5; ";
        // Hand-written prefs rather than Prefs: level 6, 2000 coins, item 202 but no item 201, no
        // saved buildings and no LastLogoutTime.
        var output = City(build + build + "click BuildOkButton; wait 0.5; " + build
            + "tap 3_4; wait 0.5; click MenuDestroyButton; wait 0.5; click BuildOkButton; wait 0.5; click BuildButton; wait 0.5; screen",
            "{\"ints\":{\"IntoPaintCount\":1,\"IntoCityCount\":2,\"guideComplete\":5,\"level\":6},\"floats\":{\"item_1\":2000,\"item_202\":1}}");
        // IndexOf gives -1 when no such line is logged, so error > 0 demands the exception line,
        // and the panel check then reads only what follows it.
        var error = output.IndexOf("[Error] System.NullReferenceException");
        Assert.True(error > 0);
        Assert.Contains("BuildingPanel/Items/BuildItem(Clone)/Name: 花店", output[error..]);
    }
}
