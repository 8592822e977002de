/*
 * Plays levels of the first package end to end: entering from the map, the ready ribbon and
 * tutorial, shooting, clearing, failing, continuing, and the item, move and menu buttons. Enter
 * unlocks a level, clicks its map button, waits out the ready ribbon and by default closes the
 * tutorial. Shot aims at a grid point, shoots and waits for the bubble to land. ClearLevelOne
 * knows the two shots that clear level 1, and LastAsLevelOne copies that layout onto the package's
 * last level so the same shots clear it.
 */
using System.Linq;
using Data;
using PriveLio;
using UnityEngine;
using Xunit;

public class PlayTests
{
    private readonly Root data;
    /// <summary>
    /// Holds the play scene's handler once a level has been entered; it stays null until then.
    /// </summary>
    private PlaySceneHandler play;

    public PlayTests()
    {
        Engine.Reset();
        new GameObject("Director").AddComponent<Director>();
        Engine.RunFrame();
        data = DataContainer<Root>.Data;
    }

    private static string Top
    {
        // Name of the topmost popup, or null when none is open.
        get { return Scene.IsPopupOpen() ? Scene.OpenPopups[0].name : null; }
    }

    private static T Popup<T>()
    {
        return Scene.OpenPopups[0].GetComponent<T>();
    }

    private static void Click(string message)
    {
        // Sends the message to the top popup, then runs one frame.
        Scene.OpenPopups[0].SendMessage(message);
        Engine.RunFrame();
    }

    /// <summary>The level's button on the map, then the ready ribbon; with close, its tutorial goes.</summary>
    private void Enter(int num, bool close = true)
    {
        // The map is built from the data, so the level is unlocked before the scene change;
        // otherwise its button would not play.
        data.packages[0].levels[num].record.locked = false;
        Scene.ChangeTo("LevelScene", new object[] { false, false });
        Engine.RunFrame();
        GameObject.Find("level_0_" + num).SendMessage("OnClick_Self");
        Engine.RunFrame();
        play = Scene.CurrentScene().GetComponent<PlaySceneHandler>();
        // 1.4 s covers the ready ribbon. A tutorial, if the level has one, is then on top, and
        // Close2 followed by 0.35 s dismisses it.
        Engine.RunSeconds(1.4f);
        if (close && Top == "TutorialPopup")
        {
            Click("Close2");
            Engine.RunSeconds(0.35f);
        }
    }

    private void Shot(int x, int y)
    {
        play.puzzleCtrl.Aim(new Point(x, y));
        play.puzzleCtrl.Shoot();
        // 0.4 s lets the shot fly and land.
        Engine.RunSeconds(0.4f);
    }

    /// <summary>Level 1's two shots, its move bonus and clear ribbon: ClearPopup is on top.</summary>
    private void ClearLevelOne()
    {
        Shot(4, 0);
        Shot(6, 0);
        Engine.RunSeconds(1f);
        Assert.Equal("ClearRibbonPopup", Top);
        // The extra 1.1 s covers the move bonus and the clear ribbon, after which ClearPopup is on
        // top.
        Engine.RunSeconds(1.1f);
    }

    /// <summary>The package's last level laid out as level 1.</summary>
    private Level LastAsLevelOne()
    {
        // Index 7 is the last level of package 0. It takes level 1's bubbles and clear condition
        // by reference, plus a single colour 0.
        Level last = data.packages[0].levels[7];
        last.bubbles = data.packages[0].levels[0].bubbles;
        last.boardCondition.color = new[] { 0 };
        last.clearCondition = data.packages[0].levels[0].clearCondition;
        return last;
    }

    private static AudioSource Bgm()
    {
        return GameObject.Find("BMSoundHelper").GetComponentsInChildren<AudioSource>()[0];
    }

    [Fact]
    public void EnteringALevelSetsThemeMusicItemSlotsAndMovesThenTheReadyRibbonStartsPlay()
    {
        // Entered by hand so the state before the ready ribbon can be checked.
        data.packages[0].levels[2].record.locked = false;
        Scene.ChangeTo("LevelScene", new object[] { false, false });
        Engine.RunFrame();
        GameObject.Find("level_0_2").SendMessage("OnClick_Self");
        Engine.RunFrame();
        play = Scene.CurrentScene().GetComponent<PlaySceneHandler>();

        // Before play starts: forest background, theme music, 20 moves, lightning and firecracker
        // shown, fire hidden, the empty-slot marker on slot 2 only, and the firecracker placed on
        // slot 1.
        Assert.Equal(("bg_distant-view_forest", "bg_bunnytheme", "20"), (play.centerbg.spriteName, Bgm().clip.name, play.remainCount.text));
        Assert.Equal((true, true, false, false, false, true), (play.lightning.gameObject.activeSelf, play.firecracker.gameObject.activeSelf, play.fire.gameObject.activeSelf, play.itemNone[0].activeSelf, play.itemNone[1].activeSelf, play.itemNone[2].activeSelf));
        Assert.Equal(play.itemNone[1].transform.position, play.firecracker.transform.position);
        Engine.RunFrame();
        Assert.Equal("ReadyRibbonPopup", Top);
        // A shot during the ready ribbon is not counted, and 1 s later the tutorial has opened.
        Shot(4, 0);
        Assert.Equal(0, play.puzzleCtrl.MoveCount);

        Engine.RunSeconds(1f);
        Assert.Equal("TutorialPopup", Top);
        Assert.Equal(-5.4f, play.bottom.transform.position.y, 3);
    }

    [Fact]
    public void LevelOneTutorialPointsAtItsGridCell()
    {
        Enter(0, false);
        TutorialPopupHandler tutorial = Popup<TutorialPopupHandler>();
        // The arrow's local position is compared with cell (5, 6) expressed in the camera's local
        // space.
        Vector3 cell = Camera.main.transform.InverseTransformPoint(play.puzzleCtrl.GetGridPointGameObject(new Point(5, 6)).transform.position);
        Assert.Equal(("Tap here to pop the bubbles!", true), (tutorial.smallMessage.text, tutorial.arrow.activeSelf));
        Assert.Equal((cell.x, cell.y), (tutorial.arrow.transform.localPosition.x, tutorial.arrow.transform.localPosition.y));
    }

    [Fact]
    public void ClearingLevelOneSavesTheRecordUnlocksTheNextAndNextPlaysIt()
    {
        // A replay of a cleared level: Next still plays the level after it.
        Level level = data.packages[0].levels[0];
        // The old record has 1 star and best score 500. This clear scores 140 with 3 stars, so the
        // saved record keeps 500 as best, takes 3 stars and unlocks level 0_1.
        level.record.isClear = true;
        level.record.starCount = 1;
        level.record.bestScore = 500;
        Enter(0);
        ClearLevelOne();

        ClearPopupHandler clear = Popup<ClearPopupHandler>();
        Assert.Equal(("Level 1", "140", 3), (clear.title.text, clear.score.text, clear.star.Count(s => s.activeSelf)));
        Click("OnClickNext");
        Engine.RunFrame();
        Assert.Equal(("PlayScene", "level_0_1"), (Scene.CurrentScene().name, data.currentLevel.key));

        DataContainer<Root>.Load();
        LevelRecord saved = DataContainer<Root>.Data.packages[0].levels[0].record;
        Assert.Equal((true, 3, 500, false), (saved.isClear, saved.starCount, saved.bestScore, DataContainer<Root>.Data.packages[0].levels[1].record.locked));
    }

    [Fact]
    public void TheCoinRewardIsFlaggedOnTheFirstClearOnlyAndReplayPlaysAgain()
    {
        Level level = data.packages[0].levels[0];
        // With rewardCoin 5, the first clear sets both isGainReward and isRewardAnimation. The
        // flag is cleared by hand so the replay's clear can show it is not set again once the
        // reward was gained.
        level.boardCondition.rewardCoin = 5;
        Enter(0);
        ClearLevelOne();
        Assert.True(level.record.isGainReward && level.isRewardAnimation);

        level.isRewardAnimation = false;
        Click("OnClickReplay");
        Engine.RunFrame();
        // Replay restarts at level 1's 10 moves with the ready ribbon.
        Assert.Equal(("10", "ReadyRibbonPopup"), (play.remainCount.text, Top));
        Engine.RunSeconds(1.4f);
        Click("Close2");
        Engine.RunSeconds(0.35f);
        ClearLevelOne();
        Assert.False(level.isRewardAnimation);

        // Close returns to the map and keeps the cleared level current.
        Click("OnClickClose");
        Assert.Equal(("LevelScene", "level_0_0"), (Scene.CurrentScene().name, data.currentLevel.key));
    }

    [Theory]
    [InlineData(true, "LevelScene", "level_0_7")]
    [InlineData(false, "PlayScene", "level_1_0")]
    public void ClearingThePackagesLastLevelMarksThePackageClearAndNextGoesToTheNextOpenPackage(bool locked, string scene, string key)
    {
        Level last = LastAsLevelOne();
        last.record.locked = false;
        last.boardCondition.rewardCoin = 0;
        // If package 1 is locked, Next goes back to the map with level 0_7 still current; if it is
        // open, Next plays level_1_0.
        data.packages[1].record.locked = locked;
        Enter(7);
        ClearLevelOne();
        Assert.True(data.packages[0].record.isClear);
        Click("OnClickNext");
        Engine.RunFrame();
        Assert.Equal((scene, key), (Scene.CurrentScene().name, data.currentLevel.key));
    }

    [Fact]
    public void AnEditModeClearKeepsTheRecordsAndGoesBackToEditScene()
    {
        data.currentLevel = LastAsLevelOne();
        Scene.ChangeTo("EditScene");
        Engine.RunFrame();
        Scene.CurrentScene().SendMessage("OnClickPlay");
        Engine.RunFrame();
        play = Scene.CurrentScene().GetComponent<PlaySceneHandler>();
        // From EditScene, play opens neither ribbon nor tutorial. Next returns to EditScene and
        // leaves the level's records unset.
        Engine.RunSeconds(1.4f);
        Assert.Null(Top);
        ClearLevelOne();
        Click("OnClickNext");

        Assert.Equal(("EditScene", false, 0), (Scene.CurrentScene().name, data.currentLevel.record.isClear, data.currentLevel.record.starCount));
    }

    [Theory]
    [InlineData("OnClickContinue", "5")]
    [InlineData("OnClickBuy", "10")]
    public void ContinueAfterAFailAddsMovesAndPlayGoesOn(string button, string moves)
    {
        Enter(5);
        // This shot uses level 5's one move without clearing it, so ContinuePopup opens.
        Shot(0, 6);
        Assert.Equal("ContinuePopup", Top);
        // Continue gives 5 moves. Buy first fails with no coins and keeps the popup; with 100
        // coins it costs 90 and gives 10. tryCount records the one continue, and the next shot
        // makes MoveCount 2, counting the shot before the fail.
        Click(button);
        if (button == "OnClickBuy")
        {
            Assert.Equal("ContinuePopup", Top);
            Wallet.Gain("bunnycoin", 100);
            Click(button);
            Assert.Equal(10, Wallet.GetItemCount("bunnycoin"));
        }

        Assert.Equal((null, moves, 1), (Top, play.remainCount.text, play.puzzleCtrl.tryCount));
        Shot(10, 0);
        Assert.Equal(2, play.puzzleCtrl.MoveCount);
    }

    [Fact]
    public void StopLeadsToFailPopupWhoseReplayReloadsAndWhoseCloseReturnsToTheMap()
    {
        Enter(5);
        Shot(0, 6);
        // Closing ContinuePopup leads to FailPopup. Its Replay restarts with 1 move and MoveCount
        // 0.
        Click("OnClickClose");
        Assert.Equal("FailPopup", Top);
        Click("OnClickReplay");
        Engine.RunFrame();
        Assert.Equal(("ReadyRibbonPopup", "1", 0), (Top, play.remainCount.text, play.puzzleCtrl.MoveCount));

        Engine.RunSeconds(1.4f);
        Assert.Equal(-5.4f, play.bottom.transform.position.y, 3);
        Shot(0, 6);
        // The first close leaves ContinuePopup for FailPopup, and the second returns to the map.
        Click("OnClickClose");
        Click("OnClickClose");
        Engine.RunFrame();
        Assert.Equal("LevelScene", Scene.CurrentScene().name);
    }

    [Fact]
    public void AnItemButtonIsUsedAndRefundedOrOpensTheItemStore()
    {
        Enter(2);
        // With no lightning item the button opens the item store. With one, the item is taken (0
        // left), the bubble becomes Lightning and the label shows "+". A second click gives the
        // item back and restores the Normal bubble and "1".
        play.SendMessage("OnClickLightning");
        Assert.Equal("ItemStorePopup", Top);
        Scene.ClosePopup("ItemStorePopup");

        Wallet.Gain("lightning", 1);
        play.SendMessage("OnClickLightning");
        Assert.Equal((0, BubbleType.Lightning, "+"), (Wallet.GetItemCount("lightning"), (BubbleType)play.puzzleCtrl.CurrentBubbleType(), play.lightningCount.text));
        play.SendMessage("OnClickLightning");
        Assert.Equal((1, BubbleType.Normal, "1"), (Wallet.GetItemCount("lightning"), (BubbleType)play.puzzleCtrl.CurrentBubbleType(), play.lightningCount.text));
    }

    [Fact]
    public void MoreBubblesSellsTenMoves()
    {
        Enter(0);
        // The wallet gets exactly MovesPrice. OK spends all of it and raises level 1's 10 moves to
        // 20.
        Wallet.Gain("bunnycoin", ContinuePopupHandler.MovesPrice);
        play.SendMessage("OnClickAddMove");
        Click("OnClickOk");
        Assert.Equal((null, "20", 0), (Top, play.remainCount.text, Wallet.GetItemCount("bunnycoin")));
    }

    [Fact]
    public void EscapeAndResumeOfferExitPopupWhenNoShotFlies()
    {
        Enter(0);
        play.puzzleCtrl.Aim(new Point(4, 0));
        play.puzzleCtrl.Shoot();
        // Escape while the shot is still flying opens nothing. Once it lands, Escape opens a popup
        // whose Retry restarts with the ready ribbon and 10 moves.
        Engine.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.Null(Top);

        Engine.RunSeconds(0.4f);
        Engine.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Click("OnClickRetry");
        Engine.RunFrame();
        Assert.Equal(("ReadyRibbonPopup", "10"), (Top, play.remainCount.text));

        Engine.RunSeconds(1.4f);
        Click("Close2");
        Engine.RunSeconds(0.35f);
        // Pausing and resuming opens a popup whose Quit returns to the map.
        Engine.Pause(true);
        Engine.Pause(false);
        Click("OnClickQuit");
        Engine.RunFrame();
        Assert.Equal("LevelScene", Scene.CurrentScene().name);
    }

    [Fact]
    public void MenuSwitchesTheSoundAndItsExitAsksTheScene()
    {
        Enter(0);
        play.SendMessage("OnClickMenu");
        // Each switch turns its sound off: the flags go false, the off markers show and the music
        // stops. Exit asks through ExitPopup, and OnEscape closes it without leaving PlayScene.
        Click("OnClickBgm");
        Click("OnClickSfx");
        MenuPopupHandler menu = Popup<MenuPopupHandler>();
        Assert.Equal((false, false, true, true, false), (BMSoundHelper.EnableBGM, BMSoundHelper.EnableSFX, menu.bgmOff.activeSelf, menu.sfxOff.activeSelf, Bgm().isPlaying));

        Click("OnClickExit");
        Assert.Equal("ExitPopup", Top);
        Click("OnEscape");
        Assert.Equal(("PlayScene", null), (Scene.CurrentScene().name, Top));
    }
}
