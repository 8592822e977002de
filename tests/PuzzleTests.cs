/*
 * Drives the bubble puzzle controller through whole levels and checks both the board and the
 * events it raises. Each test resets the engine, builds a fresh controller and records every event
 * as a short string in a shared log. It then loads a level, aims, shoots and lets game time pass
 * before asserting. Load picks a level of the first package and starts it, and Shot aims, fires
 * and waits. Has reads whether a grid cell still holds a bubble, and Widgets collects effect
 * components under the controller so the tests can check how long they last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using UnityEngine;
using Xunit;

public class PuzzleTests
{
    private readonly PuzzleCtrl puzzle;
    /// <summary>
    /// Every handler appends here in firing order, so assertions can compare the whole sequence or
    /// only its last entry.
    /// </summary>
    private readonly List<string> log = new List<string>();

    public PuzzleTests()
    {
        // Engine.Reset comes first so no object or timer from an earlier test reaches this
        // controller.
        Engine.Reset();
        puzzle = new GameObject("puzzleCtrl").AddComponent<PuzzleCtrl>();
        puzzle.onPuzzleReady += () => log.Add("ready");
        puzzle.onPuzzleClearStart += () => log.Add("clearstart");
        puzzle.onPuzzleClear += s => log.Add("clear " + s.score + " " + s.star);
        puzzle.onPuzzleFail += () => log.Add("fail");
        puzzle.onMoveCount += n => log.Add("move " + n);
        puzzle.onRemainCount += n => log.Add("remain " + n);
        puzzle.onMoveLeft += n => log.Add("left " + n);
        puzzle.onClearRemainCount += n => log.Add("count " + n);
        puzzle.onItemReset += () => log.Add("reset");
        // Item events log the item name and the combo flag, so their entries end in True or False,
        // and later tests filter on that suffix.
        puzzle.onUseItem += (item, combo) => log.Add(item + " " + combo);
    }

    // Forest levels: 0 all-burst red, 1 babies, 2 carrots, 3 wolf, 5 the one-move fail, 6 and 7 full boards.
    private void Load(int level)
    {
        puzzle.LoadLevel(DataContainer<Root>.Data.packages[0].levels[level]);
        // LoadLevel alone raises the remain and move events, and GameStart then raises ready, as
        // the first test's log order shows.
        puzzle.GameStart();
    }

    private void Shot(int x, int y)
    {
        puzzle.Aim(new Point(x, y));
        puzzle.Shoot();
        // 0.4 s is the time these tests give a shot to fly, land and finish popping;
        // ShootNeedsAnAimThatCanLand shows the shooter back at NONE after it.
        Engine.RunSeconds(0.4f);
    }

    private bool Has(int x, int y)
    {
        // A cell counts as occupied only while its grid object carries a BubbleHandler.
        return puzzle.GetGridPointGameObject(new Point(x, y)).GetComponent<BubbleHandler>() != null;
    }

    [Fact]
    public void FirstLevelClearsInTwoShotsWithBonusAndStars()
    {
        Load(0);
        Shot(4, 0);
        Assert.False(Has(2, 0) || Has(3, 0) || Has(4, 0));
        Assert.True(Has(7, 0));
        Shot(6, 0);
        Engine.RunSeconds(1f);

        // 6 pops of 10, then 8 moves left of 10 each: 140 reaches all of 20, 60, 100.
        string countdown = string.Join(",", Enumerable.Range(0, 8).Reverse().Select(n => "count " + n));
        // Each shot logs move, remain and left. The second shot empties the board, so clearstart
        // follows, and the 8 leftover moves count down from 7 to 0 before the final score.
        Assert.Equal("remain 10,move 0,ready,move 1,remain 9,left 9,move 2,remain 8,left 8,clearstart," + countdown + ",clear 140 3",
            string.Join(",", log));
    }

    [Fact]
    public void FailLevelFailsAfterItsMoveAndAddMoveGoesOn()
    {
        Load(5);
        // Level 5 allows one move, so the first shot ends in fail and the next shot is not
        // counted.
        Shot(0, 6);
        Assert.Equal("fail", log.Last());
        Shot(1, 6);
        Assert.Equal(1, puzzle.MoveCount);

        // AddMove reports the new remaining count and lets shots count again.
        puzzle.AddMove(5);
        Assert.Equal("remain 5", log.Last());
        Shot(10, 0);
        Assert.Equal(2, puzzle.MoveCount);
    }

    [Fact]
    public void LoneBallStaysThenJoinsAPop()
    {
        Load(0);
        Shot(0, 0);
        Assert.True(Has(0, 0) && Has(2, 0));
        // A ball that matches nothing makes no combo score popup.
        Assert.Empty(Widgets<BubbleComboScoreHandler>());

        Shot(1, 0);
        Assert.False(Has(0, 0) || Has(1, 0) || Has(2, 0) || Has(3, 0));
        // Here four balls pop together and the single popup shows 40.
        Assert.Equal("40", Widgets<BubbleComboScoreHandler>().Single().text.text);
    }

    [Fact]
    public void UnhungBubblesDropAndTheEffectsGo()
    {
        Load(0);
        Shot(0, 0);
        Shot(0, 1);
        Assert.True(Has(0, 1));
        // The horizontal item ball pops row 0, which leaves (0, 1) with nothing to hang from, and
        // it shows as one lightning effect.
        puzzle.BallHorizontal();
        puzzle.Aim(new Point(1, 0));
        puzzle.Shoot();
        Engine.RunSeconds(0.32f);

        Assert.False(Has(0, 1));
        Assert.Single(Widgets<DropAnimationHandler>());
        Assert.Equal(6, Widgets<MatchAnimationHandler>().Length);
        Assert.Single(Widgets<LightningHandler>());
        Assert.Equal("80", Widgets<BubbleComboScoreHandler>().Single().text.text);
        // The drop and match effects and the bubbles are gone within 0.6 s more; the lightning
        // lasts into a further 0.5 s.
        Engine.RunSeconds(0.6f);
        Assert.Empty(Widgets<DropAnimationHandler>());
        Assert.Empty(Widgets<MatchAnimationHandler>());
        Assert.Empty(Widgets<BubbleHandler>());
        Engine.RunSeconds(0.5f);
        Assert.Empty(Widgets<LightningHandler>());
    }

    private T[] Widgets<T>() where T : Component
    {
        // Searches only under the controller, so it counts only effects spawned as its children.
        return puzzle.GetComponentsInChildren<T>();
    }

    [Fact]
    public void ItemBallsPopTheirCells()
    {
        Load(7);
        puzzle.BallHorizontal();
        Shot(10, 4);
        // Row 4 empties across all 11 columns while row 3 stays.
        Assert.True(Enumerable.Range(0, 11).All(x => !Has(x, 4)) && Has(0, 3));

        Load(7);
        puzzle.BallVertical();
        Shot(3, 5);
        // Rows 1 to 4 of column 3 go, while row 0 and the cells beside row 4 stay.
        Assert.True(Enumerable.Range(1, 4).All(y => !Has(3, y)) && Has(3, 0) && Has(2, 4) && Has(4, 4));
        Assert.Single(Widgets<FirecrackerHandler>());

        // At the same cell, fire takes only its ring, a rainbow the whole pairs of each colour.
        Load(7);
        puzzle.BallFire();
        Shot(10, 2);
        Assert.False(Has(9, 1) || Has(9, 2) || Has(9, 3));
        Assert.True(Has(8, 1) && Has(8, 2) && Has(8, 3));

        Load(7);
        puzzle.BallRainbow();
        Shot(10, 2);
        Assert.False(Has(8, 1) || Has(8, 2) || Has(8, 3));
        // Each item ball logs its name with combo False; the horizontal ball is named Lightning
        // and the vertical one Firecracker.
        Assert.Equal(new[] { "Lightning False", "Firecracker False", "Fire False", "Rainbow False" },
            log.Where(e => e.EndsWith("False")));
    }

    [Fact]
    public void BallChangeSwapsShooterAndNext()
    {
        Load(0);
        puzzle.BallFire();
        // BallChange moves the fire ball to next, and a second call brings it back.
        puzzle.BallChange();
        Assert.Equal(BubbleType.Normal, (BubbleType)puzzle.CurrentBubbleType());
        puzzle.BallChange();
        Assert.Equal(BubbleType.Fire, (BubbleType)puzzle.CurrentBubbleType());
    }

    [Theory]
    [InlineData(1, "2/2", false)]
    [InlineData(2, "2/2", false)]
    [InlineData(3, "1/1", false)]
    [InlineData(3, "1/1", true)]
    public void GoalsReachTheMissionAndClear(int level, string mission, bool popWolf)
    {
        Load(level);
        if (popWolf)
        {
            // A rainbow beside the wolf at (5, 4) pops it with its colour.
            puzzle.BallRainbow();
            Shot(4, 4);
            Assert.False(Has(5, 4));
        }
        else
        {
            if (level == 3)
            {
                // The wolf at (5, 4) loses column 4, then row 3, and drops.
                puzzle.BallVertical();
                Shot(4, 4);
                Assert.True(Has(5, 4));
            }
            puzzle.BallHorizontal();
            Shot(4, 3);
        }
        Engine.RunSeconds(3f);

        Assert.Equal(mission, puzzle.bubbleMission.missionText.text);
        Assert.StartsWith("clear", log.Last());
        Assert.Equal(level == 1 ? 2 : 0, puzzle.babyPosition.GetComponentsInChildren<LandingBabyHandler>().Length);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(-1)]
    public void ThreePoppingShotsMakeAComboBallUnlessOff(int minComboLevel)
    {
        Load(6);
        // With -1 the combo ball never appears; with 1, three popping shots in a row earn one.
        puzzle.minComboLevel = minComboLevel;
        foreach (int x in new[] { 1, 5, 9 })
        {
            puzzle.BallRainbow();
            Shot(x, 4);
        }

        Assert.Equal(minComboLevel == 1, puzzle.IsCurrentComboBubble());
        Assert.Equal(minComboLevel == 1, puzzle.CurrentBubbleType() != 0);
        // Shooting the combo ball logs an item event ending in True.
        Shot(10, 0);
        Assert.Equal(minComboLevel == 1, log.Any(e => e.EndsWith("True")));
    }

    [Fact]
    public void ShootNeedsAnAimThatCanLand()
    {
        Load(0);
        // No aim, an aim at (5, 5) that cannot land, and an aim cleared by SetAimDisable each
        // leave the shooter at NONE.
        puzzle.Shoot();
        puzzle.Aim(new Point(5, 5));
        puzzle.Shoot();
        puzzle.Aim(new Point(4, 0));
        puzzle.SetAimDisable();
        puzzle.Shoot();
        Assert.Equal(PuzzleCtrl.ShootState.NONE, puzzle.shooterState);

        puzzle.Aim(new Point(4, 0));
        puzzle.Shoot();
        Assert.Equal(PuzzleCtrl.ShootState.SHOOT, puzzle.shooterState);
        Engine.RunSeconds(0.4f);
        Assert.Equal((PuzzleCtrl.ShootState.NONE, 1), (puzzle.shooterState, puzzle.MoveCount));
    }
}
