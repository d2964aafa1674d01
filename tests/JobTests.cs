using System;
using System.Linq;
using UnityEngine;
using GameDeclare;
using Xunit;

/// <summary>One short test for each job of shared/JOBS.md, through the example's scene and commands.</summary>
public class JobTests
{
    [Fact]
    public void Launch_BuildsConfig_PlaysMenuMusic_OpensDay1_InSavedLanguage()
    {
        Shell shell = Harness.Launch();
        // The launch is expected to build a map 20 cells wide and 11 high. Later tests rely on the
        // endless head starting at (10, 5), a cell on its middle row.
        Assert.Equal(20, AllCfgGen.Instance.m_mapCfg.m_wc);
        Assert.Equal(11, AllCfgGen.Instance.m_mapCfg.m_hc);
        Assert.Contains("music: e_mainBg", shell.run("show"));
        Assert.True(SignUIPanel.Instance.isActiveAndEnabled);
        // On a fresh prefs file no day has been claimed, so the day-1 claimed mark stays hidden.
        Assert.False(Harness.IsActive("Day1Claimed"));
        // English is expected here even though Harness.Launch sets the system language to e_ch, so
        // the menu language does not come from the system setting.
        Assert.Equal("Merge equal numbers", Harness.TextOf("Menu"));

        // Relaunch keeps the prefs file, so the language saved here is the one the next launch
        // shows, the Chinese menu text.
        PlayerData.Instance.setLanType(ELanguage.e_ch);
        Harness.Relaunch();
        Assert.Equal("合并相同的数字", Harness.TextOf("Menu"));
    }

    [Fact]
    public void SignIn_ClaimGivesDayRewardOnce_AndPanelShowsOnceADay()
    {
        Shell shell = Harness.Launch();
        // On a fresh profile, Claim pays day 1's 10 coins, shows them on the reward display,
        // counts one day in a row and closes the panel.
        shell.Run("click Claim", "wait 1");
        Assert.Equal(10, PlayerData.Instance.getPlayerCoin());
        Assert.Equal("Day 1 BONUS", Harness.TextOf("GainTitle"));
        Assert.Equal("+10", Harness.TextOf("Reward"));
        Assert.Equal(1, PlayerData.Instance.getSignContinuousCount());
        Assert.False(SignUIPanel.Instance.isActiveAndEnabled);

        // A second claim on the same day is expected to pay nothing, so the coins stay at 10.
        SignUIPanel.Instance.gainReword();
        Assert.Equal(10, PlayerData.Instance.getPlayerCoin());

        // After a claim, the saved prefs keep the panel from opening again on a relaunch the same
        // day.
        Harness.Relaunch();
        Assert.False(SignUIPanel.Instance.isActiveAndEnabled);
    }

    [Fact]
    public void EndlessRound_StartsFromMenuAnimation_WithSnakeAndThreeBlocks()
    {
        Shell shell = Harness.Launch();
        // The mode click starts a menu animation: 0.2 s in, the play UI is not up yet, and by 0.6
        // s it is.
        shell.Run("click SignClose", "wait 0.5", "click Endless", "wait 0.2");
        Assert.False(PlayGameUI.Instance != null && PlayGameUI.Instance.isActiveAndEnabled);
        shell.Run("wait 0.4");
        Assert.True(PlayGameUI.Instance.isActiveAndEnabled);
        Assert.False(Harness.IsActive("MainUIPanel"));
        // A round starts with the head and three values 4, 2, 1, with the head on (10, 5). Three
        // blocks are expected within the next 0.3 s.
        Assert.Equal("H,4,2,1", Harness.Snake());
        Assert.Same(Harness.Grid(10, 5), Harness.HeadGrid());
        Assert.Equal(EGameModle.e_endless, GameGlobal.GetGameModle());
        shell.Run("wait 0.3");
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<Block>().Length);
        Assert.Contains("music: e_ig_playGame", shell.run("show"));
    }

    [Fact]
    public void Steering_SwipeTurns_ReverseIgnored_QuickTurnsQueued()
    {
        // QuietRound leaves an empty board, so nothing eaten or hit disturbs the steps being
        // checked.
        Shell shell = Harness.QuietRound();
        Harness.NextStep();
        // The head starts out moving along x. After swipe up, x stays put and y rises above the
        // start row 5.
        shell.run("swipe up");
        int x = Harness.HeadGrid().getIndexPos_x();
        Harness.NextStep();
        Assert.Equal(x, Harness.HeadGrid().getIndexPos_x());
        int y = Harness.HeadGrid().getIndexPos_y();
        Assert.True(y > 5);

        // Down reverses up, so it is ignored and the next step still adds 1 to y.
        shell.run("swipe down");
        Harness.NextStep();
        Assert.Equal(y + 1, Harness.HeadGrid().getIndexPos_y());

        Harness.NextStep();
        // Two swipes within one step are queued, not merged: the first step goes left and the next
        // one goes down. For example, from (x, y) the head goes to (x-1, y) and then to (x-1,
        // y-1).
        shell.Run("swipe left", "swipe down");
        GameGrid before = Harness.HeadGrid();
        Harness.NextStep();
        GameGrid afterLeft = Harness.HeadGrid();
        Harness.NextStep();
        Assert.Same(before.getRoundGrid(EGridRound.e_left), afterLeft);
        Assert.Same(afterLeft.getRoundGrid(EGridRound.e_down), Harness.HeadGrid());
    }

    [Fact]
    public void Eating_SmallerBlockGrowsSnake_LargerBlockEndsRound()
    {
        Shell shell = Harness.QuietRound();
        GameGrid head = Harness.HeadGrid();
        int hx = head.getIndexPos_x(), hy = head.getIndexPos_y();
        // A width-2 block with its bottom-left at (hx+2, hy-1) covers cells hx+2..hx+3 by
        // hy-1..hy. It lies in the head's path along +x and marks all four cells, checked here on
        // (hx+3, hy).
        Harness.PlaceBlock(EBlockGrade.e_L2, hx + 2, hy - 1, 2);
        Assert.Equal(EGridType.e_UseToItem, Harness.Grid(hx + 3, hy).getGridType());
        // Eating a 2 puts it right behind the head, so 4,2,1 becomes 2,4,2,1, and the score rises
        // by the block's value.
        Harness.StepUntil(() => Harness.Snake() == "H,2,4,2,1");
        Assert.Equal("2", Harness.TextOf("Score"));
        Assert.Contains("floating: +2", shell.run("show"));
        // After one more frame the head sits on the block's first cell, and the block's other
        // cells are free again.
        Host.Step(Shell.FrameSec);
        Assert.Equal(EGridType.e_Head, Harness.Grid(hx + 2, hy).getGridType());
        Assert.Equal(EGridType.e_None, Harness.Grid(hx + 3, hy - 1).getGridType());
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Block>());

        // An L4 block is not eaten: the round ends and the snake keeps the values it had.
        Harness.PlaceBlock(EBlockGrade.e_L4, hx + 4, hy);
        Harness.StepUntil(() => GameGlobal.GetCurrentGameState() == EGameState.e_gameOver);
        Assert.Equal("H,2,4,2,1", Harness.Snake());
    }

    [Fact]
    public void TapAndMerge_TapRotates_RunOfThreeMergesAfterWait_SecondMergeShowsCool()
    {
        Shell shell = Harness.QuietRound();
        Harness.NextStep();
        // A tap rotates the values one place toward the head, with the first moving to the end:
        // 4,2,1 becomes 2,1,4. Three taps bring back 4,2,1.
        shell.run("tap");
        Assert.Equal("H,2,1,4", Harness.Snake());
        shell.Run("tap", "tap");
        Assert.Equal("H,4,2,1", Harness.Snake());

        GameGrid head = Harness.HeadGrid();
        int hx = head.getIndexPos_x(), hy = head.getIndexPos_y();
        // Two 4 blocks on the next two cells make three 4s in a row behind the head. Stopping the
        // snake afterwards keeps further steps from changing the list while the match runs.
        Harness.PlaceBlock(EBlockGrade.e_L4, hx + 1, hy);
        Harness.PlaceBlock(EBlockGrade.e_L4, hx + 2, hy);
        Harness.StepUntil(() => Harness.Snake() == "H,4,4,4,2,1");
        SnakeIII.Instance.setIsMovable(false);
        Assert.True(MatchMng.Instance.getIsMatching());
        // The merge is expected not to have happened 2.5 s in. Within the next 2 s, the three 4s
        // become one 8.
        shell.run("wait 2.5");
        Assert.Equal("H,4,4,4,2,1", Harness.Snake());
        Harness.StepUntil(() => Harness.Snake() == "H,8,2,1", 2f);
        Assert.Equal("16", Harness.TextOf("Score"));
        SnakeIII.Instance.setIsMovable(true);

        head = Harness.HeadGrid();
        Harness.PlaceBlock(EBlockGrade.e_L8, head.getIndexPos_x() + 1, head.getIndexPos_y());
        Harness.PlaceBlock(EBlockGrade.e_L8, head.getIndexPos_x() + 2, head.getIndexPos_y());
        Harness.StepUntil(() => Harness.Snake() == "H,8,8,8,2,1");
        SnakeIII.Instance.setIsMovable(false);
        // This time a tap is followed by the merge within 1 s. It is the second merge, so the
        // count is 2, and the cool sprite and voice clip are expected.
        shell.run("tap");
        Harness.StepUntil(() => Harness.Snake() == "H,16,2,1", 1f);
        Assert.Equal(2, MatchMng.Instance.getCECount());
        Assert.True(PlayGameUI.Instance.m_coolShow.isActiveAndEnabled);
        Assert.Equal("cool", PlayGameUI.Instance.m_coolShow.m_showImg.sprite.name);
        Assert.Contains("e_voice_cool", Host.PlayedClips);
        // The expected score reads as the 16 from before, plus 8 + 8 for the two blocks eaten,
        // plus the new 16 doubled at merge count 2.
        Assert.Equal((16 + 16 + 16 * 2).ToString(), Harness.TextOf("Score"));
    }

    [Fact]
    public void Pickups_ScoreAndCoinTaken_UntakenPickupGoesAfter20s()
    {
        Shell shell = Harness.QuietRound();
        GameGrid head = Harness.HeadGrid();
        int hx = head.getIndexPos_x(), hy = head.getIndexPos_y();
        // A 300-point pickup and a coin on the next two cells are taken in turn. Unlike blocks,
        // pickups add no values to the snake.
        Harness.PlacePickup<AddScore>(GameItemMng.Instance.m_addScore, hx + 1, hy).init(EAddScoreType.e_add_300p);
        Harness.PlacePickup<Coin>(GameItemMng.Instance.m_coin, hx + 2, hy);
        Harness.StepUntil(() => Harness.TextOf("Coins") == "1");
        Assert.Equal("300", Harness.TextOf("Score"));
        Assert.Equal("H,4,2,1", Harness.Snake());
        SnakeIII.Instance.setIsMovable(false);

        OtherItem spawned = null;
        // genOtherItemOnMap is called up to 20 times, with 0.1 s after each call, until an item
        // shows up, so the test doesn't rely on one call placing one.
        for (int i = 0; i < 20 && spawned == null; i++)
        {
            GameItemMng.Instance.genOtherItemOnMap();
            shell.run("wait 0.1");
            spawned = UnityEngine.Object.FindObjectsOfType<OtherItem>().FirstOrDefault();
        }
        Assert.NotNull(spawned);
        // spawned == null becomes true once the item is destroyed, as Unity's == does for
        // destroyed objects. The item must go within 21 s, and afterwards no cell is still marked
        // as holding an item.
        Harness.StepUntil(() => spawned == null, 21f);
        Assert.True(GameMap.Instance.getAllGrids().All(g => g.getGridType() != EGridType.e_UseToItem));
    }

    [Fact]
    public void GameOver_ShowsScoreBestAndPaysCoinsTimesMultiplier_ThenReplayBackContinue()
    {
        Shell shell = Harness.QuietRound();
        GameGrid head = Harness.HeadGrid();
        Harness.PlacePickup<Coin>(GameItemMng.Instance.m_coin, head.getIndexPos_x() + 1, head.getIndexPos_y());
        Harness.PlaceBlock(EBlockGrade.e_L2, head.getIndexPos_x() + 2, head.getIndexPos_y());
        // The snake takes the coin and then the 2 along +x, then runs on until the round ends.
        // With the multiplier at 2, the one coin pays 2 coins, and the score and best are the 2
        // from the block.
        GameGlobal.satt_coinMult = 2;
        Harness.StepUntil(() => GameGlobal.GetCurrentGameState() == EGameState.e_gameOver, 5f);
        Assert.Equal("2", Harness.TextOf("FinalScore"));
        Assert.Equal("2", Harness.TextOf("BestScore"));
        Assert.Equal("2", Harness.TextOf("EarnedCoins"));
        Assert.Equal(2, PlayerData.Instance.getPlayerCoin());

        // (8, 5) is two cells behind the start head at (10, 5). Continue restarts the snake as
        // 4,2,1 and keeps the score, and the block placed there is expected to be gone within four
        // steps.
        Block onStart = Harness.PlaceBlock(EBlockGrade.e_L8, 8, 5);
        shell.run("click Continue");
        Assert.Equal(EGameState.e_gaming, GameGlobal.GetCurrentGameState());
        Assert.Equal("H,4,2,1", Harness.Snake());
        Assert.Equal("2", Harness.TextOf("Score"));
        for (int i = 0; i < 4; i++)
        {
            Harness.NextStep();
        }
        Assert.True(onStart == null);
        // After the restart, any cell that still holds items must be marked as holding one.
        foreach (GameGrid grid in GameMap.Instance.getAllGrids())
        {
            Assert.True(grid.getItemList().Count == 0 || grid.getGridType() == EGridType.e_UseToItem);
        }
        // A second game over pays nothing more, and Continue is no longer active, so it is offered
        // only once here.
        Harness.StepUntil(() => GameGlobal.GetCurrentGameState() == EGameState.e_gameOver, 5f);
        Assert.Equal(2, PlayerData.Instance.getPlayerCoin());
        Assert.StartsWith("no active", shell.run("click Continue"));

        // Replay starts at score 0 and sets the multiplier back to 1. By the end of that round one
        // ad has been counted, and the best is the larger of 2 and the new score.
        shell.run("click Replay");
        Assert.Equal("0", Harness.TextOf("Score"));
        Assert.Equal(1, GameGlobal.satt_coinMult);
        Harness.StepUntil(() => GameGlobal.GetCurrentGameState() == EGameState.e_gameOver, 10f);
        Assert.Equal(1, Host.AdsShown);
        Assert.Equal(Math.Max(2, int.Parse(Harness.TextOf("FinalScore"))).ToString(), Harness.TextOf("BestScore"));

        // Back returns to the menu: the main panel plays its Back state, the play UI is off and
        // the menu music is on again.
        shell.Run("click Back", "wait 1");
        Assert.True(Harness.IsActive("MainUIPanel"));
        Assert.False(PlayGameUI.Instance.isActiveAndEnabled);
        Assert.Equal("Back", UIManager.Instance.m_mainUIPanel.GetComponent<Animator>().currentState);
        Assert.Contains("music: e_mainBg", shell.run("show"));
    }

    [Fact]
    public void TimedMode_ClockCountsDown_AddTimeExtends_EndsAtZeroWithoutContinue()
    {
        Shell shell = Harness.StartRound("Timed");
        // The clock reads 60 or 59, depending on whether a second has passed while the round
        // started.
        Assert.Contains(Harness.TextOf("Time"), new[] { "59", "60" });
        GameGrid head = Harness.HeadGrid();
        // An add-1s pickup on the next cell takes the clock above 60.
        Harness.PlacePickup<AddTime>(GameItemMng.Instance.m_addTime, head.getIndexPos_x() + 1, head.getIndexPos_y()).init(EAddTimeType.e_add_1s);
        Harness.StepUntil(() => int.Parse(Harness.TextOf("Time")) > 60);
        SnakeIII.Instance.setIsMovable(false);
        // Taking 64 s off ends the round within 2 s with the clock at 0. A timed round offers no
        // Continue.
        PlayGameUI.Instance.addTime(-64);
        Harness.StepUntil(() => GameGlobal.GetCurrentGameState() == EGameState.e_gameOver, 2f);
        Assert.Equal("0", Harness.TextOf("Time"));
        Assert.StartsWith("no active", shell.run("click Continue"));
    }

    [Fact]
    public void Shop_BuyWithCoins_TooFewReselects_ChipSkinUnlocks_AdPaysTenTimes()
    {
        Shell shell = Harness.Launch();
        // With 60 coins, Dog costs 50 (60 to 10) and becomes head ID 3. Cat, in use before, now
        // shows as owned.
        PlayerData.Instance.changeCoinCount(60);
        shell.Run("click SignClose", "wait 0.5", "click Shop", "wait 0.5");
        Assert.Equal("60", Harness.TextOf("ShopCoins"));
        Assert.Equal("in use", Harness.TextOf("CatState"));
        Assert.Equal("0/5", Harness.TextOf("PandaState"));

        shell.run("click Dog");
        Assert.Equal(10, PlayerData.Instance.getPlayerCoin());
        Assert.Equal("10", Harness.TextOf("ShopCoins"));
        Assert.Equal(3, PlayerData.Instance.getCurrentHeadID());
        Assert.Equal("owned", Harness.TextOf("CatState"));

        // Police is not bought with 10 coins left: the head stays 3 and the shop toggles go back
        // to Dog.
        shell.run("click Police");
        Assert.Equal(3, PlayerData.Instance.getCurrentHeadID());
        Assert.True(shopToggle("Dog").isOn);
        Assert.False(shopToggle("Police").isOn);

        for (int i = 0; i < 10; i++)
        {
            Assert.Equal("clicked WatchAD", shell.run("click WatchAD"));
        }
        Assert.Equal(210, PlayerData.Instance.getPlayerCoin());
        Assert.StartsWith("no active", shell.run("click WatchAD"));

        // Five panda chips unlock Panda, which is used as soon as it is clicked, and the next
        // round shows it as the head.
        PlayerData.Instance.setHeadChipCount(EHeadChipType.e_pandaChip, 5);
        shell.Run("click ShopBack", "wait 0.5");
        Assert.False(Harness.IsActive("ShopUIPanel"));
        shell.Run("click Shop", "wait 0.5", "click Panda");
        Assert.Equal(2, PlayerData.Instance.getCurrentHeadID());
        Assert.Equal("in use", Harness.TextOf("PandaState"));
        shell.Run("click ShopBack", "wait 0.5", "click Endless", "wait 0.6");
        Assert.Contains("head: panda", shell.run("show"));
    }

    private static UnityEngine.UI.Toggle shopToggle(string name)
    {
        return GameObject.Find(name).GetComponent<UnityEngine.UI.Toggle>();
    }

    [Fact]
    public void Settings_SoundOffStaysOffNextLaunch_LanguageSwitchFlipsAndIsSaved()
    {
        Shell shell = Harness.StartRound();
        Assert.Equal("Score", Harness.TextOf("ScoreLabel"));
        // Without steering, the snake runs on until the round ends within 10 s. Back then leads to
        // the menu and its settings.
        Harness.StepUntil(() => GameGlobal.GetCurrentGameState() == EGameState.e_gameOver, 10f);
        shell.Run("click Back", "wait 1", "click Settings", "click Sound");
        // Sound off stops the music, and Language switches to Chinese, which also changes the
        // round's labels.
        Assert.Contains("music: none", shell.run("show"));
        shell.run("click Language");
        Assert.Equal("合并相同的数字", Harness.TextOf("Menu"));
        shell.Run("click SettingClose", "click Endless", "wait 0.6");
        Assert.Equal("分数", Harness.TextOf("ScoreLabel"));

        // Both choices are saved: a relaunch keeps them, and clicking again turns sound and
        // English back on.
        shell = Harness.Relaunch();
        Assert.Contains("music: none", shell.run("show"));
        Assert.Equal("合并相同的数字", Harness.TextOf("Menu"));
        shell.Run("click Settings", "click Sound", "click Language");
        Assert.Contains("music: e_mainBg", shell.run("show"));
        Assert.Equal("Merge equal numbers", Harness.TextOf("Menu"));
    }

    [Fact]
    public void HelpAndProducerPanels_OpenAndClose()
    {
        Shell shell = Harness.Launch();
        shell.Run("click SignClose", "click Help");
        // TextOf only finds active text, so null after closing means the panel is hidden.
        Assert.NotNull(Harness.TextOf("HelpText"));
        shell.run("click HelpClose");
        Assert.Null(Harness.TextOf("HelpText"));
        shell.run("click Producer");
        Assert.NotNull(Harness.TextOf("ProducerText"));
        shell.run("click ProducerClose");
        Assert.Null(Harness.TextOf("ProducerText"));
    }

    [Fact]
    public void Analytics_OnQuitTrackerAndCustomEventReachTheService()
    {
        // quit answers null and is expected to send the quit event first, then the custom event
        // with its two values.
        Assert.Null(Harness.Launch().run("quit"));
        Assert.Equal("app_quit", Host.AnalyticsEvents[0].Key);
        Assert.Equal("my_custom_event", Host.AnalyticsEvents[1].Key);
        Assert.Equal("cat", Host.AnalyticsEvents[1].Value["character_class"]);
        Assert.Equal(10, Host.AnalyticsEvents[1].Value["health"]);
    }

    [Fact]
    public void LetterSpacing_MovesEachCharacterAfterALinesFirst()
    {
        Harness.Launch();
        UnityEngine.UI.Text title = GameObject.Find("Title").GetComponent<UnityEngine.UI.Text>();
        // Title's effect adds 4 per place in the line to the stub's 10-wide characters, so each
        // left is i * 14. For AB\nCD, the newline is the third character at 28, and C and D start
        // the new line at 0 and 14.
        Assert.Equal(new float[] { 0, 14, 28, 42, 56 }, title.BuildGlyphLefts());
        title.text = "AB\nCD";
        Assert.Equal(new float[] { 0, 14, 28, 0, 14 }, title.BuildGlyphLefts());
    }

    [Fact]
    public void Spawning_BlocksOnlyOnFreeSquares_StepsUpOnTimer()
    {
        Shell shell = Harness.QuietRound();
        SnakeIII.Instance.setIsMovable(false);
        // There is one grade pool for each step in the config's step list.
        Assert.Equal(AllCfgGen.Instance.m_endlessBlockGenCfg.m_stepGenRateList.Count, GameItemMngPools().Count);
        // Every cell except the 2 x 2 corner at (0..1, 0..1) is marked as taken, so blocks can
        // only land there. A block's position is its centre, which for any block there is at most
        // 1 in x and y.
        foreach (GameGrid g in GameMap.Instance.getAllGrids())
        {
            if (g.getIndexPos_x() > 1 || g.getIndexPos_y() > 1)
            {
                g.setGridType(EGridType.e_UseToItem);
            }
        }
        for (int i = 0; i < 6; i++)
        {
            GameItemMng.Instance.genBlocksOnMap();
            shell.run("wait 0.2");
        }
        Block[] blocks = UnityEngine.Object.FindObjectsOfType<Block>();
        Assert.NotEmpty(blocks);
        Assert.All(blocks, b => Assert.True(b.transform.position.x <= 1 && b.transform.position.y <= 1));

        // With spawning on, 31 s of waiting is expected to bring the spawn step to 1.
        GameItemMng.Instance.startGenBlock();
        shell.run("wait 31");
        Assert.Equal(1, Harness.Field<int>(GameItemMng.Instance, "m_currentStepForGenBlock"));
    }

    private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<EBlockGrade>> GameItemMngPools()
    {
        return Harness.Field<System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<EBlockGrade>>>(GameItemMng.Instance, "m_gradePoolDict");
    }

    [Fact]
    public void Touch_AtMost12pxIsTap_ElseTheAxisWithin45Degrees_AlsoAfterARest_OtherFingersIgnored()
    {
        Harness.Launch();
        System.Collections.Generic.List<ECtrlDir> moves = new System.Collections.Generic.List<ECtrlDir>();
        int taps = 0;
        // Replacing the controller's callbacks records moves and taps without involving the snake.
        PlayerCtrl.Instance.m_onMoveFunc = dir => moves.Add(dir);
        PlayerCtrl.Instance.m_onTouchFunc = () => taps++;
        // Cases from (300, 300): 12 px is a tap and 13 px is right. (-30, 29) is left, being
        // within 45° of the x axis, and (20, -25) is down. (50, 50), exactly 45°, gives e_none, a
        // second finger gives nothing, and (0, 40) with a rest before lifting is still up.
        touch(new Vector2(12, 0));
        Assert.Equal(1, taps);
        touch(new Vector2(13, 0));
        touch(new Vector2(-30, 29));
        touch(new Vector2(20, -25));
        touch(new Vector2(50, 50));
        touch(new Vector2(0, 40), 1);
        touch(new Vector2(0, 40), 0, true);
        Assert.Equal(new[] { ECtrlDir.e_right, ECtrlDir.e_left, ECtrlDir.e_down, ECtrlDir.e_none, ECtrlDir.e_up }, moves);
        Assert.Equal(1, taps);
    }

    /// <summary>With holdStill the finger moves, then rests a frame before it lifts.</summary>
    private static void touch(Vector2 by, int finger = 0, bool holdStill = false)
    {
        // Each phase gets its own frame, so the controller sees Began, the optional Moved and
        // Stationary, and Ended in separate updates.
        Vector2 from = new Vector2(300, 300);
        Host.Touch(TouchPhase.Began, from, finger);
        Host.Step(Shell.FrameSec);
        if (holdStill)
        {
            Host.Touch(TouchPhase.Moved, from + by, finger);
            Host.Step(Shell.FrameSec);
            Host.Touch(TouchPhase.Stationary, from + by, finger);
            Host.Step(Shell.FrameSec);
        }
        Host.Touch(TouchPhase.Ended, from + by, finger);
        Host.Step(Shell.FrameSec);
    }

    [Fact]
    public void DebugAids_SplashFlashesEveryCell_HudLabelFollowsItsObject()
    {
        Shell shell = Harness.Launch();
        // SplashOn sets IsWudi on every cell's animator, and SplashOff clears it.
        shell.Run("click SplashOn", "wait 0.1");
        Assert.All(GameMap.Instance.getAllGrids(), g => Assert.True(g.m_animator.GetBool("IsWudi")));
        shell.run("click SplashOff");
        Assert.All(GameMap.Instance.getAllGrids(), g => Assert.False(g.m_animator.GetBool("IsWudi")));

        // After Cube moves, its label is expected at local position zero a moment later.
        GameObject.Find("Cube").transform.position = new Vector3(9.5f, 4, 0);
        shell.run("wait 0.1");
        Assert.Equal(Vector3.zero, GameObject.Find("CubeLabel").transform.localPosition);
    }
}
