/*
 * Runs one level of wall painting. Start picks the level's walls, lays them side by side and gives
 * each its drop item. Painting begins at once when the level starts from the city, otherwise when
 * onLevelStarted is called. Each frame, Update checks the current board through currentWall, walls
 * and boards. Once all its free tiles are painted, StartWall moves to the next wall, and going
 * past the last wall completes the level. Swipes move the painter only while playing is true, and
 * the skip-wall video paints the remaining tiles so Update sees the wall as finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the level's house, moves the current wall's painter on swipes and hands over from wall
/// to wall until the level is completed.
/// </summary>
public class GameplayController : MonoBehaviour
{
    /// <summary>
    /// Set to this instance in Awake so other code can reach the running controller.
    /// </summary>
    public static GameplayController Instance;

    public Transform house;
    public UIMenu uiMenu;
    public UIGameplay uiGameplay;
    public UILevelCompleted uiLevelCompleted;
    public AndroidRateController ratePopup;
    public ExitLayerController exitPopup;
    public CityTipsItem tips;
    public UILoadingPanel loadingPanel;
    public PurchasesLoadingController purchasesLoading;
    public SettingsLayerController settingsLayer;

    /// <summary>
    /// One item id per wall index, taken from DropInGameManager. Start zeroes every entry at or
    /// past the wall count.
    /// </summary>
    [HideInInspector]
    public int[] dropItems;
    [HideInInspector]
    public bool loading = false;

    private int level;
    private bool playing = false;
    private int currentWall;
    private List<WallController> walls = new List<WallController>();
    private List<BoardController> boards = new List<BoardController>();

    void Awake()
    {
        Instance = this;
        // Each handler added here is removed in OnDestroy, so the static events do not keep
        // calling a destroyed controller.
        EasyTouch.On_SwipeEnd += OnSwipeEnd;
        Purchaser.onPurchaseLoadingActivate += OnPurchaseLoadingActivate;
        Purchaser.onPurchaseButtonsRefresh += OnPurchaseButtonsRefresh;
    }

    void OnDestroy()
    {
        EasyTouch.On_SwipeEnd -= OnSwipeEnd;
        Purchaser.onPurchaseLoadingActivate -= OnPurchaseLoadingActivate;
        Purchaser.onPurchaseButtonsRefresh -= OnPurchaseButtonsRefresh;
    }

    void Start()
    {
        level = Var.getLevel();
        List<string> wallPaths = GetHouseWalls();
        dropItems = DropInGameManager.Instance.GetLevelDrop();
        for (int i = wallPaths.Count; i < dropItems.Length; i++)
        {
            dropItems[i] = 0;
        }

        float x = 0;
        for (int i = 0; i < wallPaths.Count; i++)
        {
            GameObject wall = Instantiate(Resources.Load<GameObject>(wallPaths[i]), house);
            wall.transform.localPosition = new Vector3(x, 0, 0);
            WallController controller = wall.GetComponent<WallController>();
            controller.prepare(i < dropItems.Length ? dropItems[i] : 0);
            controller.showPainter(false);
            walls.Add(controller);
            boards.Add(wall.GetComponentInChildren<BoardController>(true));
            // Each wall starts one unit past the previous board's x scale. Boards of scale 4 and 5
            // put walls at x 0, 5 and 11. boards[i] matches wall i because both lists grow
            // together.
            x += boards[i].transform.localScale.x + 1;
        }
        Debug.Log("关卡:" + level + ", 墙:" + string.Join(", ", wallPaths));

        // Otherwise painting waits until onLevelStarted is called.
        if (Var.startGameFromCity)
        {
            SDKManager.Instance.AnalyticLevel(false);
            onLevelStarted();
        }
    }

    /// <summary>
    /// The listed house of the level without banned walls; an unlisted level gets 2 to 4 random
    /// listed walls no higher than the height allowed at this level.
    /// </summary>
    List<string> GetHouseWalls()
    {
        // Both configs are JSON strings from SayKit.gameConfig and are parsed again on every call.
        Houses houses = Var.ParseJson<Houses>(SayKit.gameConfig.levels_from_launchcer);
        List<string> banned = new List<string>(Var.ParseJson<BannedWalls>(SayKit.gameConfig.banned_walls).banned_walls);
        List<string> result = new List<string>();
        foreach (House item in houses.houses)
        {
            if (item.level == level)
            {
                foreach (string wall in item.walls)
                {
                    if (!banned.Contains(wall))
                    {
                        result.Add(wall);
                    }
                }
                // The first house listed for this level is used even if banning removes all its
                // walls. Then the list is empty, and StartWall(0) completes the level at once.
                return result;
            }
        }

        // Levels below the beginner threshold use the beginner height cap instead of the normal
        // one.
        int maxHeight = level < SayKitConfigAccess.GetBeginnerLevelThreshold() ? SayKitConfigAccess.GetMaxLevelHeightForBeginners() : SayKitConfigAccess.GetMaxLevelHeight();
        List<string> pool = new List<string>();
        foreach (House item in houses.houses)
        {
            foreach (string wall in item.walls)
            {
                // "Walls/4x5/12": the second number of "4x5" is the wall's height.
                if (!banned.Contains(wall) && !pool.Contains(wall) && int.Parse(wall.Split('/')[1].Split('x')[1]) <= maxHeight)
                {
                    pool.Add(wall);
                }
            }
        }

        // Two walls by default. If the third-wall chance hits, the fourth-wall chance picks 4 over
        // 3. Random.Range(0, 100) gives 0 to 99, so a chance of 30 succeeds 30 times in 100.
        int count = 2;
        if (Random.Range(0, 100) < SayKitConfigAccess.GetChanceForThirdWall())
        {
            count = Random.Range(0, 100) < SayKitConfigAccess.GetChanceForFourthWall() ? 4 : 3;
        }
        // Draws without replacement, so no wall repeats. A pool smaller than count gives fewer
        // walls.
        while (result.Count < count && pool.Count > 0)
        {
            int index = Random.Range(0, pool.Count);
            result.Add(pool[index]);
            pool.RemoveAt(index);
        }
        return result;
    }

    public void onLevelStarted()
    {
        uiMenu.animateOnExit();
        uiGameplay.StartGame();
        playing = true;
        StartWall(0);
    }

    void StartWall(int index)
    {
        // currentWall is set before the bound check, so after the last wall it equals walls.Count.
        // OnLevelCompleted clears playing, so Update and OnSwipeEnd never index boards with it.
        currentWall = index;
        if (currentWall >= walls.Count)
        {
            OnLevelCompleted();
            return;
        }
        walls[currentWall].showPainter(true);
        // The button appears after the configured delay unless Update's StopAllCoroutines cancels
        // the wait because the wall was finished first.
        StartCoroutine(ShowSkipWallButton());
    }

    IEnumerator ShowSkipWallButton()
    {
        yield return new WaitForSeconds(SayKitConfigAccess.GetSkipWallButtonAppearDelay());
        uiGameplay.showSkipWallButton();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            exitPopup.gameObject.SetActive(true);
            exitPopup.prepare();
        }

        // Checked every frame, whether the wall was finished by swipes or by the skip video.
        if (playing && IsWallPainted(boards[currentWall]))
        {
            boards[currentWall].boardCompleted = true;
            // Cancels this wall's pending skip-button timer before the next wall starts its own.
            StopAllCoroutines();
            uiGameplay.hideSkipWallButton();
            StartWall(currentWall + 1);
        }
    }

    /// <summary>
    /// Every tile that is not blocked is painted; the painter's start tile counts as painted.
    /// </summary>
    bool IsWallPainted(BoardController board)
    {
        foreach (TileController tile in board.tiles)
        {
            if (!tile.isUsed && !tile.isPainted && !tile.isPainterStartTile)
            {
                return false;
            }
        }
        return true;
    }

    void OnSwipeEnd(Gesture gesture)
    {
        if (!playing)
        {
            return;
        }
        // Any other direction, such as None, does nothing.
        switch (gesture.swipe)
        {
            case EasyTouch.SwipeDirection.Right:
                boards[currentWall].MovePainter(BoardController.MOVE_SIDE.RIGHT);
                break;
            case EasyTouch.SwipeDirection.Left:
                boards[currentWall].MovePainter(BoardController.MOVE_SIDE.LEFT);
                break;
            case EasyTouch.SwipeDirection.Up:
                boards[currentWall].MovePainter(BoardController.MOVE_SIDE.UP);
                break;
            case EasyTouch.SwipeDirection.Down:
                boards[currentWall].MovePainter(BoardController.MOVE_SIDE.DOWN);
                break;
        }
    }

    void OnLevelCompleted()
    {
        playing = false;
        SDKManager.Instance.AnalyticLevel(true);
        // The next level is saved before the completion UI shows, using the level read in Start.
        Var.setLevel(level + 1);
        uiLevelCompleted.gameObject.SetActive(true);
        uiLevelCompleted.OnLevelComplete();

        // The rate popup shows only on exactly the configured level, and only on Android.
        if (level == SayKitConfigAccess.GetRateUsAfterLevel() && Var.IsAndroid())
        {
            ratePopup.gameObject.SetActive(true);
            ratePopup.animate();
        }
        // An interstitial follows from the configured level onward unless didPurchasedNoAds
        // returns 1.
        if (level >= SayKitConfigAccess.GetInterstitial_show_min_level() && Purchaser.didPurchasedNoAds() != 1)
        {
            SDKManager.Instance.ShowInterstitial();
        }
    }

    /// <summary>
    /// 看视频跳过当前墙：奖励涂满剩下的格子，墙照常完成
    /// </summary>
    public void didSelectSkipWall()
    {
        // The board is captured before the video, so the reward paints that wall even if
        // currentWall moves on meanwhile.
        BoardController board = boards[currentWall];
        SDKManager.Instance.ShowVideo(() =>
        {
            foreach (TileController tile in board.tiles)
            {
                // Unlike IsWallPainted, this test does not skip the painter's start tile, so that
                // tile gets painted too.
                if (!tile.isUsed && !tile.isPainted)
                {
                    tile.isPainted = true;
                    tile.MoveTriggerThis();
                    board.PaintTile(tile);
                }
            }
        }, SayKitApp.AD_VIDEO_SKIP_WALL);
    }

    public void didSelectLevelCompletedNext()
    {
        // Once a scene change has begun, further taps are ignored.
        if (loading)
        {
            return;
        }
        loading = true;
        Var.ChangeScene("GameplayScene", new Color(0.05f, 0.05f, 0.05f, 1.0f), 3.25f);
    }

    public void ShowTips(string desc, bool showVideoReward = false, float delaycallback = 0, System.Action _callback = null)
    {
        tips.Show(desc, showVideoReward, delaycallback, _callback);
    }

    public void didSelectRateButton()
    {
        // The market scheme opens the store page for this app's own identifier.
        Application.OpenURL("market://details?id=" + Application.identifier);
        ratePopup.gameObject.SetActive(false);
    }

    void OnPurchaseLoadingActivate(bool activate)
    {
        purchasesLoading.gameObject.SetActive(activate);
    }

    void OnPurchaseButtonsRefresh()
    {
        settingsLayer.refreshRemoveAdsButton();
        uiLevelCompleted.refreshRemoveAdsButton();
    }
}
