/*
 * Drives the game through Harness and Shell to pin down its rules: turn queueing, round endings,
 * pickups, merging of equal body values, generation pools, square placement, sign-in rewards, shop
 * states, saved player data, coin payout, config loading and text spacing. Most tests start from
 * Harness.QuietRound, place blocks or pickups beside the head, then advance frames with StepUntil
 * or NextStep until Harness.Snake returns an expected string: H for the head, then each body
 * value, with _ for an empty slot. Private fields and methods are reached by reflection by name,
 * so renaming them breaks these tests. setIsMovable(false) freezes movement while timed merges and
 * gap closing carry on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using GameDeclare;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void TurnQueue_ChecksAgainstLastQueuedTurn_DropsRepeatsReversalsAndNone()
    {
        // Each turn is compared with the last queued turn, not the current heading. Trace: right
        // and left are both dropped, so the starting heading counts as right; none is dropped; up
        // is queued; down reverses up and is dropped; up repeats up and is dropped; left is
        // queued, giving [up, left].
        Harness.QuietRound();
        SnakeIII.Instance.changeDir(ECtrlDir.e_right);
        SnakeIII.Instance.changeDir(ECtrlDir.e_left);
        SnakeIII.Instance.changeDir(ECtrlDir.e_none);
        SnakeIII.Instance.changeDir(ECtrlDir.e_up);
        SnakeIII.Instance.changeDir(ECtrlDir.e_down);
        SnakeIII.Instance.changeDir(ECtrlDir.e_up);
        SnakeIII.Instance.changeDir(ECtrlDir.e_left);
        Assert.Equal(new[] { ECtrlDir.e_up, ECtrlDir.e_left }, Harness.Field<List<ECtrlDir>>(SnakeIII.Instance, "m_dirList"));
    }

    [Fact]
    public void RoundEnds_OnOwnBody_AndOnTheWall()
    {
        // The snake moves right, so a block at head x + 1 lies directly in its path.
        Shell shell = Harness.QuietRound();
        GameGrid head = Harness.HeadGrid();
        Harness.PlaceBlock(EBlockGrade.e_L1, head.getIndexPos_x() + 1, head.getIndexPos_y());
        // Eating the L1 block puts 1 at the front of the body, before the starting 4,2,1.
        Harness.StepUntil(() => Harness.Snake() == "H,1,4,2,1");
        Harness.NextStep();
        // Run takes several commands in order. Up, left and down in quick succession loop the head
        // back into its own body.
        shell.Run("swipe up", "swipe left", "swipe down");
        Harness.StepUntil(() => GameGlobal.GetCurrentGameState() == EGameState.e_gameOver, 2f);
        Assert.True(SnakeIII.Instance.getIsEatSelf());

        shell.run("click Replay");
        // Movement is paused while generation is stopped, queued generation tasks are dropped and
        // existing blocks are cleared. The replayed snake then meets nothing on its way, so the
        // only way to end is the wall.
        SnakeIII.Instance.setIsMovable(false);
        GameItemMng.Instance.stopGenBlock();
        GameItemMng.Instance.clearGenTask();
        GameItemMng.Instance.clearAllBlock();
        SnakeIII.Instance.setIsMovable(true);
        Harness.StepUntil(() => GameGlobal.GetCurrentGameState() == EGameState.e_gameOver, 5f);
        Assert.False(SnakeIII.Instance.getIsEatSelf());
        // Column 19 is where the head stands when the round ends at the wall.
        Assert.Equal(19, Harness.HeadGrid().getIndexPos_x());
    }

    [Fact]
    public void Invincible_EatsLargerBlocks_TurnsAtWallTowardLargerHalf_FlashesThenEnds()
    {
        Shell shell = Harness.QuietRound();
        GameGrid head = Harness.HeadGrid();
        // The pickup is placed one cell ahead and an L64 block two cells ahead. The pickup adds no
        // body value, but it lets the snake eat the 64, which is larger than every value it
        // carries.
        Harness.PlacePickup<Invincible>(GameItemMng.Instance.m_invincible, head.getIndexPos_x() + 1, head.getIndexPos_y());
        Harness.PlaceBlock(EBlockGrade.e_L64, head.getIndexPos_x() + 2, head.getIndexPos_y());
        Harness.StepUntil(() => Harness.Snake() == "H,64,4,2,1");
        Assert.Contains("music: e_snake_invible", shell.run("show"));
        // IsWudi is the animator flag the test reads on every body effect while the invincible
        // music plays.
        Assert.All(UnityEngine.Object.FindObjectsOfType<SnakeEffectBody>(), b => Assert.True(b.m_animator.GetBool("IsWudi")));
        Harness.StepUntil(() => Harness.HeadGrid().getIndexPos_x() == 19);
        // One step past column 19 would leave the board, but the round stays in e_gaming and the
        // head ends on row 4.
        Harness.NextStep();
        Assert.Equal(EGameState.e_gaming, GameGlobal.GetCurrentGameState());
        Assert.Equal(4, Harness.HeadGrid().getIndexPos_y());
        // After eight more seconds the normal music is back and the flag is off on every body
        // effect.
        shell.run("wait 8");
        Assert.Contains("music: e_ig_playGame", shell.run("show"));
        Assert.All(UnityEngine.Object.FindObjectsOfType<SnakeEffectBody>(), b => Assert.False(b.m_animator.GetBool("IsWudi")));
    }

    [Fact]
    public void SameNumber_EveryBlockTakesFirstBodyNumber_CappedAt128()
    {
        Harness.QuietRound();
        // This block lies far from the snake's path, so it is never eaten and only the pickup can
        // change its grade.
        Block far = Harness.PlaceBlock(EBlockGrade.e_L16, 2, 9, 3);
        GameGrid head = Harness.HeadGrid();
        Harness.PlacePickup<SameNum>(GameItemMng.Instance.m_sameNum, head.getIndexPos_x() + 1, head.getIndexPos_y());
        // The body is 4,2,1 when the pickup is eaten, so the far L16 block drops to L4, the first
        // body number, and its label shows the same value.
        Harness.StepUntil(() => far.getBlockGrade() == EBlockGrade.e_L4);
        Assert.Equal("4", far.GetComponentInChildren<TextMesh>().text);

        SnakeIII.Instance.becomeInvincible();
        head = Harness.HeadGrid();
        for (int i = 1; i <= 3; i++)
        {
            Harness.PlaceBlock(EBlockGrade.e_L128, head.getIndexPos_x() + i, head.getIndexPos_y());
        }
        // Three equal 128 values are needed so they can merge while the snake stays frozen.
        Harness.StepUntil(() => Harness.Snake() == "H,128,128,128,4,2,1");
        SnakeIII.Instance.setIsMovable(false);
        // Three 128s merge to 256, which matches value << (count − 2): 128 << 1 = 256.
        Harness.StepUntil(() => Harness.Snake() == "H,256,4,2,1", 4f);
        SnakeIII.Instance.setIsMovable(true);
        head = Harness.HeadGrid();
        Harness.PlacePickup<SameNum>(GameItemMng.Instance.m_sameNum, head.getIndexPos_x() + 1, head.getIndexPos_y());
        Harness.StepUntil(() => far.getBlockGrade() != EBlockGrade.e_L4);
        // With 256 as the first body number, the far block stops at L128, so that grade is the
        // upper limit.
        Assert.Equal(EBlockGrade.e_L128, far.getBlockGrade());
    }

    [Fact]
    public void MergeValues_LongerRunShiftsFurther_ExtendedGroupKeepsItsTimer_GapsCloseFromTail()
    {
        Shell shell = Harness.QuietRound();
        Harness.NextStep();
        // The tap moves the first body value to the end of the body, so H,4,2,1 becomes H,2,1,4.
        shell.run("tap");
        Assert.Equal("H,2,1,4", Harness.Snake());
        GameGrid head = Harness.HeadGrid();
        int hx = head.getIndexPos_x(), hy = head.getIndexPos_y();
        Harness.PlaceBlock(EBlockGrade.e_L2, hx + 1, hy);
        Harness.PlaceBlock(EBlockGrade.e_L2, hx + 2, hy);
        Harness.StepUntil(() => Harness.Snake() == "H,2,2,2,1,4");
        SnakeIII.Instance.setIsMovable(false);
        // Two seconds pass with three 2s in a row. The string checked on the next line shows the
        // run is still unmerged when a fourth 2 joins.
        shell.run("wait 2");
        head = Harness.HeadGrid();
        Harness.PlaceBlock(EBlockGrade.e_L2, head.getIndexPos_x() + 1, head.getIndexPos_y());
        SnakeIII.Instance.setIsMovable(true);
        Harness.StepUntil(() => Harness.Snake() == "H,2,2,2,2,1,4");
        SnakeIII.Instance.setIsMovable(false);
        // The 1.2 s limit is shorter than a fresh run would get. The longer run merges in time
        // only because it keeps the timer its first three 2s started.
        Harness.StepUntil(() => Harness.Snake().StartsWith("H,8"), 1.2f);
        // Four 2s merge to 2 << 2 = 8 in the first slot. The three freed slots stay as gaps for a
        // while.
        Assert.Equal("H,8,_,_,_,1,4", Harness.Snake());
        // The gaps close within one second, and the tail values 1 and 4 move up behind the 8.
        Harness.StepUntil(() => Harness.Snake() == "H,8,1,4", 1f);
        // Score trace: each eaten 2 adds 2, and the merge adds its result of 8, so 2 + 2 + 2 + 8 =
        // 14.
        Assert.Equal((2 + 2 + 2 + 8).ToString(), Harness.TextOf("Score"));
    }

    [Fact]
    public void EatingWhileGapsClose_MatchesNoGaps_RunsAreCheckedOnceTheGapsAreGone()
    {
        Harness.QuietRound();
        GameGrid head = Harness.HeadGrid();
        for (int i = 1; i <= 6; i++)
        {
            Harness.PlaceBlock(EBlockGrade.e_L2, head.getIndexPos_x() + i, head.getIndexPos_y());
        }
        Harness.StepUntil(() => Harness.Snake() == "H,2,2,2,2,2,2,4,2,1");
        SnakeIII.Instance.setIsMovable(false);
        // Six 2s merge to 2 << 4 = 32, leaving five gaps ahead of 4,2,1.
        Harness.StepUntil(() => Harness.Snake() == "H,32,_,_,_,_,_,4,2,1", 3f);
        head = Harness.HeadGrid();
        Harness.PlaceBlock(EBlockGrade.e_L1, head.getIndexPos_x() + 1, head.getIndexPos_y());
        SnakeIII.Instance.setIsMovable(true);
        Harness.NextStep();
        SnakeIII.Instance.setIsMovable(false);
        // The eaten 1 lands in front of the 32 while gaps remain, and no match check is running
        // yet.
        Assert.StartsWith("H,1,32,_,_,_,", Harness.Snake());
        Assert.False(MatchMng.Instance.getIsMatching());
        // The gaps close to H,1,32,4,2,1. The 1 and the 32 differ, so this string holds once
        // closing ends.
        Harness.StepUntil(() => Harness.Snake() == "H,1,32,4,2,1", 1f);
    }

    [Theory]
    [InlineData(6, false)]
    [InlineData(6, true)]
    [InlineData(8, false)]
    public void Merge2048_CapsAndExplodesAfterOneSecond_InTheMiddleOrAtTheTail_AlsoWhenTheSnakeStepsBeforeItsGapCloses(int blocks, bool tapToTail)
    {
        Harness.QuietRound();
        // Invincibility lets the snake eat 128 blocks that are larger than its own values.
        SnakeIII.Instance.becomeInvincible();
        GameGrid head = Harness.HeadGrid();
        for (int i = 1; i <= blocks; i++)
        {
            Harness.PlaceBlock(EBlockGrade.e_L128, head.getIndexPos_x() + i, head.getIndexPos_y());
        }
        Harness.StepUntil(() => Harness.Snake() == "H," + string.Join(",", Enumerable.Repeat("128", blocks)) + ",4,2,1");
        SnakeIII.Instance.setIsMovable(false);
        // The merged value is value << (count − 2): 128 << 4 = 2048 for six blocks. For eight it
        // would be 8192, but the string shows 2048.
        Harness.StepUntil(() => Harness.Snake().StartsWith("H,2048"), 3.5f);
        if (blocks > 6)
        {
            // The bomb fires while gaps are still closing, and the snake steps before they are gone.
            Harness.StepUntil(() => Harness.Snake() == "H,2048,_,_,4,2,1", 1f);
            SnakeIII.Instance.setIsMovable(true);
            // Once movable, the snake steps while two gaps are still open and the 2048 slot is
            // already empty.
            Harness.StepUntil(() => Harness.Snake().StartsWith("H,_,_"), 0.3f);
            Harness.NextStep();
            SnakeIII.Instance.setIsMovable(false);
        }
        else
        {
            Harness.StepUntil(() => Harness.Snake() == "H,2048,4,2,1", 1f);
            if (tapToTail)
            {
                // The gap closes just before the bomb fires, too late for a two-frame tap: the tap's own call.
                Harness.StepUntil(() => !Harness.Field<bool>(SnakeIII.Instance, "m_isStartTail"), 0.5f);
                // Rotating the 2048 to the tail must still let it explode there, as the later
                // checks show.
                SnakeIII.Instance.changeItemValueFormHeadToEnd();
                Assert.Equal("H,4,2,1,2048", Harness.Snake());
            }
            // No 2048 sound has played yet in either branch, so the explosion has not fired.
            Assert.DoesNotContain("e_2048", Host.PlayedClips);
        }
        Harness.StepUntil(() => Harness.Snake() == "H,4,2,1", 1.5f);
        Assert.Contains("e_2048", Host.PlayedClips);
        // Score counts each eaten 128 plus the uncapped merge value 256 << (blocks − 3). For 6
        // blocks that is 768 + 2048 = 2816; for 8 it is 1024 + 8192 = 9216.
        Assert.Equal((blocks * 128 + (256 << (blocks - 3))).ToString(), Harness.TextOf("Score"));
        // One more frame lets the board catch up before every grid is checked for a leftover
        // e_BodyNone type.
        Host.Step(Shell.FrameSec);
        foreach (GameGrid grid in GameMap.Instance.getAllGrids())
        {
            Assert.NotEqual(EGridType.e_BodyNone, grid.getGridType());
        }
        // Four effect bodies are expected, matching the four entries of H,4,2,1.
        Assert.Equal(4, UnityEngine.Object.FindObjectsOfType<SnakeEffectBody>().Length);
    }

    [Fact]
    public void ComboResets_WhenNoMergeFollowsWithinFiveSeconds()
    {
        Shell shell = Harness.QuietRound();
        GameGrid head = Harness.HeadGrid();
        Harness.PlaceBlock(EBlockGrade.e_L4, head.getIndexPos_x() + 1, head.getIndexPos_y());
        Harness.PlaceBlock(EBlockGrade.e_L4, head.getIndexPos_x() + 2, head.getIndexPos_y());
        Harness.StepUntil(() => Harness.Snake() == "H,4,4,4,2,1");
        SnakeIII.Instance.setIsMovable(false);
        // Two eaten 4s plus the snake's own 4 form a run of three, which merges to 4 << 1 = 8.
        Harness.StepUntil(() => Harness.Snake() == "H,8,2,1", 4f);
        Assert.Equal(1, MatchMng.Instance.getCECount());
        // A wait of 5.2 seconds with no further merge drops the combo count back to zero and hides
        // the cool display.
        shell.run("wait 5.2");
        Assert.Equal(0, MatchMng.Instance.getCECount());
        Assert.False(PlayGameUI.Instance.m_coolShow.isActiveAndEnabled);
    }

    [Fact]
    public void Pools_RatesBecomeHundredSlots_ForBlocksAndPickups()
    {
        Harness.QuietRound();
        Dictionary<int, List<EBlockGrade>> pools = Harness.Field<Dictionary<int, List<EBlockGrade>>>(GameItemMng.Instance, "m_gradePoolDict");
        // Each rate is turned into slots out of 100. The first pool's counts 40 + 30 + 20 + 5 + 5
        // add up to exactly 100.
        Dictionary<EBlockGrade, int> first = pools[0].GroupBy(g => g).ToDictionary(g => g.Key, g => g.Count());
        Assert.Equal(new Dictionary<EBlockGrade, int> { { EBlockGrade.e_L1, 40 }, { EBlockGrade.e_L2, 30 }, { EBlockGrade.e_L4, 20 }, { EBlockGrade.e_L8, 5 }, { EBlockGrade.e_L16, 5 } }, first);
        Assert.Equal(20, pools[7].Count(g => g == EBlockGrade.e_L128));
        // Pickups are pooled the same way: 100 entries, with 35 for add-score and 15 for add-time.
        List<EItemType> items = Harness.Field<List<EItemType>>(GameItemMng.Instance, "m_otherItemTypePoolList");
        Assert.Equal(100, items.Count);
        Assert.Equal(35, items.Count(t => t == EItemType.e_addScore));
        Assert.Equal(15, items.Count(t => t == EItemType.e_addTime));
    }

    [Fact]
    public void SquareSearch_NeedsAllFreeCellsOnTheBoard_AndHalvesTheGradeWhenNothingFits()
    {
        Harness.QuietRound();
        SnakeIII.Instance.setIsMovable(false);
        // The search takes a start grid, a width and a by-ref list that receives the square's
        // cells. The exact signature is needed to pick this overload.
        MethodInfo square = typeof(GameItemMng).GetMethod("isSquareGenAble", BindingFlags.Instance | BindingFlags.NonPublic, null,
            new[] { typeof(GameGrid), typeof(int), typeof(List<GameGrid>).MakeByRefType() }, null);
        Func<int, int, int, object[]> args = (x, y, w) => new object[] { Harness.Grid(x, y), w, new List<GameGrid>() };
        object[] ok = args(0, 0, 2);
        Assert.True((bool)square.Invoke(GameItemMng.Instance, ok));
        // A width of 2 fills the list with 2 × 2 = 4 cells.
        Assert.Equal(4, ((List<GameGrid>)ok[2]).Count);
        // Starting at column 18, a width of 3 would need column 20, one past the wall column 19,
        // so this fails.
        Assert.False((bool)square.Invoke(GameItemMng.Instance, args(18, 0, 3)));
        Assert.False((bool)square.Invoke(GameItemMng.Instance, args(0, 9, 3)));
        // A single occupied cell inside an otherwise free square is enough to reject it.
        Harness.Grid(1, 1).setGridType(EGridType.e_BeforeHead);
        Assert.False((bool)square.Invoke(GameItemMng.Instance, args(0, 0, 2)));

        foreach (GameGrid g in GameMap.Instance.getAllGrids())
        {
            // Every grid except (0,0) is marked as used, so only a single free cell remains.
            g.setGridType(g == Harness.Grid(0, 0) ? EGridType.e_None : EGridType.e_UseToItem);
        }
        MethodInfo genOne = typeof(GameItemMng).GetMethod("genOneBlock", BindingFlags.Instance | BindingFlags.NonPublic);
        List<EBlockGrade> grades = new List<EBlockGrade>();
        for (int i = 0; i < 8; i++)
        {
            // The second element receives the out Block. It stays null when nothing is generated
            // on that call.
            object[] call = { EBlockGrade.e_L128, null };
            genOne.Invoke(GameItemMng.Instance, call);
            Block block = (Block)call[1];
            if (block != null)
            {
                // A generated block sits on the only free cell, at z = -0.5.
                Assert.Equal(new Vector3(0, 0, -0.5f), block.transform.position);
                grades.Add(block.getBlockGrade());
                UnityEngine.Object.DestroyImmediate(block.gameObject);
            }
        }
        // Some generated block is below L128, so the requested grade is lowered until a square
        // fits. Host.Errors must stay empty throughout.
        Assert.Contains(grades, g => g < EBlockGrade.e_L128);
        Assert.Empty(Host.Errors);
    }

    /// <summary>
    /// Backdates both sign times by the given number of days plus one extra minute, so the gap read
    /// at relaunch lies clearly past that many days. The streak is also stored.
    /// </summary>
    private static void signedDaysAgo(int days, int streak)
    {
        PlayerPrefs.SetString("SignTime", DateTime.Now.AddDays(-days).AddMinutes(-1).ToString());
        PlayerPrefs.SetString("LastOpenSignTime", DateTime.Now.AddDays(-days).AddMinutes(-1).ToString());
        PlayerPrefs.SetInt("SignContinuousCount", streak);
    }

    [Fact]
    public void SignIn_NextDayContinues_LongerGapRestarts_Day3GivesMultiplier_Day7Wraps()
    {
        Harness.Launch();
        // Signed yesterday with a streak of 2, so today continues the streak as day 3.
        signedDaysAgo(1, 2);
        Shell shell = Harness.Relaunch();
        Assert.True(Harness.IsActive("Day2Claimed"));
        Assert.False(Harness.IsActive("Day3Claimed"));
        shell.run("click Claim");
        // Day 3's reward is a coin multiplier of 2, and the streak rises to 3.
        Assert.Equal(2, GameGlobal.satt_coinMult);
        Assert.Equal(3, PlayerData.Instance.getSignContinuousCount());

        // A three-day gap breaks the streak: day 1 shows unclaimed, and claiming pays 10 coins and
        // sets the count to 1.
        signedDaysAgo(3, 3);
        shell = Harness.Relaunch();
        Assert.False(Harness.IsActive("Day1Claimed"));
        shell.run("click Claim");
        Assert.Equal(10, PlayerData.Instance.getPlayerCoin());
        Assert.Equal(1, PlayerData.Instance.getSignContinuousCount());

        signedDaysAgo(1, 6);
        shell = Harness.Relaunch();
        shell.Run("click Claim", "wait 0.1");
        // The 10 coins from the earlier claim are subtracted first. Day 7 pays one of 5, 10, 15 or
        // 20 coins and 1 to 3 panda chips.
        int coins = PlayerData.Instance.getPlayerCoin() - 10;
        Assert.Contains(coins, new[] { 5, 10, 15, 20 });
        Assert.InRange(PlayerData.Instance.getHeadChipCountByType(EHeadChipType.e_pandaChip), 1, 3);
        Assert.Equal("Day 7 BONUS", Harness.TextOf("GainTitle"));
        // Day 7 wraps the streak back to 0.
        Assert.Equal(0, PlayerData.Instance.getSignContinuousCount());
    }

    [Fact]
    public void SignIn_ChipDays_GiveCurrentChips_UntilEveryChipSkinIsHad_ThenTwentyCoins()
    {
        Harness.Launch();
        // A streak of 5 makes today day 6, a chip day: it pays 2 panda chips and no coins.
        signedDaysAgo(1, 5);
        Shell shell = Harness.Relaunch();
        shell.run("click Claim");
        Assert.Equal(2, PlayerData.Instance.getHeadChipCountByType(EHeadChipType.e_pandaChip));
        Assert.Equal(0, PlayerData.Instance.getPlayerCoin());

        // With sheep chips set as the next sign chip, the same day pays 20 coins and adds no panda
        // chips.
        PlayerData.Instance.setNextSignChip(EHeadChipType.e_sheepChip);
        signedDaysAgo(1, 5);
        shell = Harness.Relaunch();
        shell.run("click Claim");
        Assert.Equal(20, PlayerData.Instance.getPlayerCoin());
        Assert.Equal(2, PlayerData.Instance.getHeadChipCountByType(EHeadChipType.e_pandaChip));
    }

    [Fact]
    public void ShopStates_ThemesBuyAndReselect_OwnedStaysOwned_AdLimitResetsAfterAnHour()
    {
        Shell shell = Harness.Launch();
        PlayerData.Instance.changeCoinCount(50);
        // The last ad watch is two hours old and no watches remain. Opening the shop refills the
        // count to 10.
        PlayerPrefs.SetString("ShopWatchTime", DateTime.Now.AddHours(-2).ToString());
        PlayerPrefs.SetInt("ShopRemainCount", 0);
        shell.Run("click SignClose", "click Shop", "wait 0.5");
        Assert.Equal("in use", Harness.TextOf("BlackState"));
        Assert.Equal("40", Harness.TextOf("PearlWhiteState"));
        Assert.Equal(10, PlayerData.Instance.getShopRemainCount());

        shell.run("click DeepBlue");
        // Selecting DeepBlue costs nothing; the coins stay at 50.
        Assert.Equal(2, PlayerData.Instance.getCurrentThemeID());
        Assert.Equal(50, PlayerData.Instance.getPlayerCoin());
        shell.run("click PearlWhite");
        Assert.Equal(1, PlayerData.Instance.getCurrentThemeID());
        // PearlWhite costs 40, so 50 − 40 = 10 coins remain, and Black's label changes from in use
        // to owned.
        Assert.Equal(10, PlayerData.Instance.getPlayerCoin());
        Assert.Equal("owned", Harness.TextOf("BlackState"));
        shell.run("click Black");
        Assert.Equal(2, PlayerData.Instance.getCurrentThemeID());

        // Leaving and reopening the shop must rebuild the same states: PearlWhite owned, Black in
        // use, DeepBlue still priced at 60.
        shell.Run("click ShopBack", "wait 0.5", "click Shop", "wait 0.5");
        Assert.Equal("owned", Harness.TextOf("PearlWhiteState"));
        Assert.Equal("in use", Harness.TextOf("BlackState"));
        Assert.Equal("60", Harness.TextOf("DeepBlueState"));
    }

    [Fact]
    public void PlayerData_DefaultsOnAFreshInstall_ClampsCoins_KeepsBestPerMode()
    {
        Harness.Launch();
        PlayerData data = PlayerData.Instance;
        Assert.Equal(1, data.getCurrentHeadID());
        Assert.Equal(2, data.getCurrentThemeID());
        Assert.Equal(ESoundState.e_open, data.getSoundSetting());
        Assert.Equal(ELanguage.e_en, data.getLanType());
        Assert.Equal(EHeadChipType.e_pandaChip, data.getCurrentSignChipType());
        Assert.Equal(EGoodsState.e_none, data.getgoodsStateByType(ESkinGoods.e_dog));
        // The first read returns true and the second returns false, so the read itself clears the
        // flag.
        Assert.True(data.getIsFirstPlay());
        Assert.False(data.getIsFirstPlay());

        data.changeCoinCount(5);
        data.changeCoinCount(-8);
        // Spending 8 with only 5 clamps the coins at 0 instead of going negative.
        Assert.Equal(0, data.getPlayerCoin());

        data.setPlayerScore(30);
        // A lower score does not replace the best of 30.
        data.setPlayerScore(20);
        GameGlobal.SetGameModle(EGameModle.e_time);
        // Each mode keeps its own best. Time mode starts at 0 and takes 10, while endless still
        // returns 30.
        Assert.Equal(0, data.getPlayerScore());
        data.setPlayerScore(10);
        Assert.Equal(10, data.getPlayerScore());
        GameGlobal.SetGameModle(EGameModle.e_endless);
        Assert.Equal(30, data.getPlayerScore());
    }

    [Fact]
    public void PayOut_MultiplierBelowTwoPaysOnce_HigherMultiplies_ContinuedRoundPaysOnlyNewCoins()
    {
        Shell shell = Harness.QuietRound();
        SnakeIII.Instance.setIsMovable(false);
        PlayGameUI.Instance.addCoin(3);
        GameGlobal.SetGameState(EGameState.e_gameOver);
        // With the default multiplier, ending the round pays the 3 coins once.
        Assert.Equal(3, PlayerData.Instance.getPlayerCoin());

        shell.run("click Continue");
        SnakeIII.Instance.setIsMovable(false);
        GameGlobal.satt_coinMult = 3;
        PlayGameUI.Instance.addCoin(2);
        GameGlobal.SetGameState(EGameState.e_gameOver);
        Assert.Equal(3 + 2 * 3, PlayerData.Instance.getPlayerCoin());
        // Only the 2 new coins are multiplied into the purse, giving 3 + 6 = 9. The label shows
        // the round's whole 5 coins times 3, which is 15.
        Assert.Equal("15", Harness.TextOf("EarnedCoins"));
        Assert.Equal(0, Host.AdsShown);
        // No ad is shown here, and the continued round raises the play count to 2.
        Assert.Equal(2, PlayerData.Instance.getPlayCounts());
    }

    [Fact]
    public void Config_EveryStepSumsToOne_StepCountsAndIntervals_DuplicateKeepsDefaults()
    {
        Harness.Launch();
        AllCfgGen cfg = AllCfgGen.Instance;
        // Every generation step in both modes must pass validate.
        Assert.All(cfg.m_endlessBlockGenCfg.m_stepGenRateList.Concat(cfg.m_timeBlockGenCfg.m_stepGenRateList), s => Assert.True(s.validate()));
        Assert.Equal(new[] { 1, 1, 2, 2, 2, 2, 2, 2 }, cfg.m_endlessBlockGenCfg.m_stepGenRateList.Select(s => s.m_blockCount));
        Assert.Equal(new[] { 1, 2, 2, 2, 2, 2, 2, 2 }, cfg.m_timeBlockGenCfg.m_stepGenRateList.Select(s => s.m_blockCount));
        Assert.Equal(0.4f, cfg.m_endlessBlockGenCfg.m_stepGenRateList[0].m_rateArr[(int)EBlockType.BT2 - 1]);
        Assert.Equal(0.2f, cfg.m_endlessBlockGenCfg.m_stepGenRateList[7].m_rateArr[(int)EBlockType.BT256 - 1]);
        Assert.Equal(30, cfg.m_endlessBlockGenCfg.m_stepUpgradeForGenBlockIntervalSec);
        Assert.Equal(3, cfg.m_timeBlockGenCfg.m_genBlockIntervalSec);
        Assert.True(cfg.m_endlessItemGenCfg.validate() && cfg.m_timeItemGenCfg.validate());
        Assert.Equal(3, cfg.m_gameCfg.m_playGameAD);
        // A new, empty pickup rate set fails validation.
        Assert.False(new GameDeclare.OtherItemGenRate().validate());

        // A second AllCfgGen keeps the first as Instance, leaves its own lists empty and logs an
        // error containing Instance != null.
        AllCfgGen second = new GameObject("Second").AddComponent<AllCfgGen>();
        Assert.Same(cfg, AllCfgGen.Instance);
        Assert.Empty(second.m_endlessBlockGenCfg.m_stepGenRateList);
        Assert.Contains("Instance != null", Host.Errors);
    }

    [Fact]
    public void TextSpacing_ShiftsAllFourVerticesOfEachLaterCharacter_NothingWhenDisabled()
    {
        Harness.Launch();
        GameObject go = new GameObject("Spaced", typeof(Text));
        go.GetComponent<Text>().text = "ab";
        TextSpacing spacing = go.AddComponent<TextSpacing>();
        spacing._textSpacing = 5;
        VertexHelper vh = new VertexHelper();
        for (int i = 0; i < 2; i++)
        {
            // Two quads are built, one per character, with vertex x positions 0 to 3 for the first
            // and 10 to 13 for the second.
            vh.AddUIVertexQuad(Enumerable.Range(0, 4).Select(k => new UIVertex { position = new Vector3(10 * i + k, 0) }).ToArray());
        }
        spacing.ModifyMesh(vh);
        List<UIVertex> stream = new List<UIVertex>();
        vh.GetUIVertexStream(stream);
        // The stream lists each quad as two triangles (0,1,2,2,3,0). The first character is
        // unchanged and the second is shifted right by the spacing of 5, from 10–13 to 15–18.
        Assert.Equal(new float[] { 0, 1, 2, 2, 3, 0, 15, 16, 17, 17, 18, 15 }, stream.Select(v => v.position.x));

        spacing.enabled = false;
        // With the component disabled, the glyph left edges stay at 0 and 10.
        Assert.Equal(new float[] { 0, 10 }, go.GetComponent<Text>().BuildGlyphLefts());
    }
}
