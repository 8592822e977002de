/*
 * Drives the level map scene and its settings overlay through button messages. It checks the map
 * buttons, the unlock rules, the first-clear chest reward, and the overlay's sound, notice, store,
 * Facebook and sign-in switches. Each test resets the engine, starts a Director and caches the
 * Root. Records are edited in that cached tree before the scene is entered, so the scene builds
 * from the edited data. After DataContainer<Root>.Load a new tree replaces it, so saved state is
 * read through Data again. Map buttons are named level_<package>_<level>.
 */
using System.Collections.Generic;
using Data;
using Facebook.Unity;
using PriveLio;
using UnityEngine;
using Xunit;

public class LevelMapTests
{
    private readonly Root data;

    public LevelMapTests()
    {
        Engine.Reset();
        new GameObject("Director").AddComponent<Director>();
        // One frame lets the Director start before the data is taken.
        Engine.RunFrame();
        data = DataContainer<Root>.Data;
    }

    private void EnterLevelScene(bool isMove = false)
    {
        // isMove goes as the first of the two scene arguments; only the chest-reward check sets
        // it.
        Scene.ChangeTo("LevelScene", new object[] { isMove, false });
        Engine.RunFrame();
    }

    private SettingOverlayHandler EnterOverlay()
    {
        EnterLevelScene();
        return Scene.Overlay.GetComponent<SettingOverlayHandler>();
    }

    private static LevelHandler Button(string key)
    {
        return GameObject.Find(key).GetComponent<LevelHandler>();
    }

    [Fact]
    public void PlayLeadsToTheMapWithAButtonPerLevel()
    {
        // Level 0_0 is cleared with 2 stars and 0_1 is unlocked. The first button shows a second
        // star and an empty third, the shadow marks level_0_1 rather than level_0_0, and only the
        // first button uses the "on" sprite.
        data.packages[0].levels[0].record.isClear = true;
        data.packages[0].levels[0].record.starCount = 2;
        data.packages[0].levels[1].record.locked = false;
        Scene.CurrentScene().SendMessage("OnClickPlay");
        Engine.RunFrame();

        Assert.Equal("LevelScene", Scene.CurrentScene().name);
        // There are 13 buttons in all. level_0_3 uses the wolf sprite, and the locked second
        // package's first button shows "20" on its sign.
        Assert.Equal(13, Scene.CurrentScene().GetComponentsInChildren<LevelHandler>().Length);
        LevelHandler first = Button("level_0_0"), wolf = Button("level_0_3"), next = Button("level_1_0");
        Assert.Equal((true, true, false, true, false), (first.star[1].activeSelf, first.emptyStar[2].activeSelf, first.star[2].activeSelf, Button("level_0_1").shadow.activeSelf, first.shadow.activeSelf));
        Assert.Equal(("btn_level-on", "btn_wolf-off", "btn_level-off", "20"), (first.btnSprite.spriteName, wolf.btnSprite.spriteName, next.btnSprite.spriteName, next.signText.text));
    }

    [Fact]
    public void AnUnlockedLevelPlaysALockedOneDoesNot()
    {
        EnterLevelScene();
        // level_0_1 starts locked, so its click keeps the map. Once unlocked, the same click opens
        // PlayScene and makes that level current.
        Button("level_0_1").SendMessage("OnClick_Self");
        Engine.RunFrame();
        Assert.Equal("LevelScene", Scene.CurrentScene().name);

        data.packages[0].levels[1].record.locked = false;
        Button("level_0_1").SendMessage("OnClick_Self");
        Engine.RunFrame();
        Assert.Equal("PlayScene", Scene.CurrentScene().name);
        Assert.Same(data.packages[0].levels[1], data.currentLevel);
    }

    [Fact]
    public void TheNextPackageOpensForCoinsWhenStarsAreShort()
    {
        // Clearing package 0 lets level_1_0's click open the unlock popup. 49 coins are short and
        // leave it open; with 50 the unlock goes through and empties the wallet to 0, so the price
        // is 50.
        data.packages[0].record.isClear = true;
        EnterLevelScene();
        Button("level_1_0").SendMessage("OnClick_Self");
        GameObject popup = Scene.OpenPopups[0];
        Wallet.Gain("bunnycoin", 49);
        popup.SendMessage("OnClickUnlock");
        Assert.True(Scene.IsPopupOpen());

        Wallet.Gain("bunnycoin", 1);
        popup.SendMessage("OnClickUnlock");
        Assert.Equal((false, 0, false, "btn_level-on"), (Scene.IsPopupOpen(), Wallet.GetItemCount("bunnycoin"), data.packages[1].record.locked, Button("level_1_0").btnSprite.spriteName));
        // The reload shows the unlock was saved and that it opened the package's first level as
        // well.
        DataContainer<Root>.Load();
        Assert.False(DataContainer<Root>.Data.packages[1].levels[0].record.locked);
    }

    [Fact]
    public void TheNextPackageOpensFreeWithEnoughStarsAndStaysShutOnClose()
    {
        data.packages[0].record.isClear = true;
        EnterLevelScene();
        Button("level_1_0").SendMessage("OnClick_Self");
        // Closing the popup leaves the package locked.
        Scene.OpenPopups[0].SendMessage("OnClickClose");
        Assert.True(data.packages[1].record.locked);

        // Three stars on every level of package 0 lets Unlock open the next package with an empty
        // wallet.
        foreach (Level level in data.packages[0].levels)
        {
            level.record.starCount = 3;
        }
        Button("level_1_0").SendMessage("OnClick_Self");
        Scene.OpenPopups[0].SendMessage("OnClickUnlock");
        Assert.Equal((false, false), (data.packages[1].record.locked, Scene.IsPopupOpen()));
    }

    [Fact]
    public void AFirstClearWithCoinsOpensTheChestPaysAndMovesOn()
    {
        // Level 0_2 is flagged for its reward and made current, and the map is entered with isMove
        // true. The chest popup appears between 2.6 s and 2.8 s, and that level's box shows the
        // open wood chest.
        Level rewarded = data.packages[0].levels[2];
        rewarded.isRewardAnimation = true;
        data.currentLevel = rewarded;
        EnterLevelScene(true);
        Engine.RunSeconds(2.6f);
        Assert.False(Scene.IsPopupOpen());
        Engine.RunSeconds(0.2f);
        Assert.Equal(("RewardPopup", "img_treasure_open_wood"), (Scene.OpenPopups[0].name, Button("level_0_2").box.spriteName));

        // 3.1 s after OK the popup is closed, 20 coins are paid and the flag is cleared. The
        // current level has also moved on to 0_3.
        Scene.OpenPopups[0].SendMessage("OnClickOk");
        Engine.RunSeconds(3.1f);
        Assert.Equal((false, 20, false), (Scene.IsPopupOpen(), Wallet.GetItemCount("bunnycoin"), rewarded.isRewardAnimation));
        Assert.Same(data.packages[0].levels[3], data.currentLevel);
    }

    [Fact]
    public void OverlaySwitchesNoticeAndFeedbackAnswer()
    {
        SettingOverlayHandler overlay = EnterOverlay();
        // The bottom bar sits at world y -5.4, checked to 3 decimals.
        Assert.Equal(-5.4f, overlay.bottom.transform.position.y, 3);
        // Each switch starts on. One click each stops the music, disables effects, turns the
        // notice record off and unregisters the alarm, and all three icons change to their off
        // sprites. A second notice click registers the alarm again.
        overlay.SendMessage("OnClickSettingBgm");
        overlay.SendMessage("OnClickSettingSfx");
        overlay.SendMessage("OnClickSettingNotice");
        Assert.Equal((false, false, false, false), (GameObject.Find("BMSoundHelper").GetComponentsInChildren<AudioSource>()[0].isPlaying, BMSoundHelper.EnableSFX, data.options.record.notice, BunnyPopAlarm.registered));
        Assert.Equal(("icon_bgm_off", "icon_sfx_off", "icon_noti_off"), (overlay.bgmIcon.spriteName, overlay.sfxIcon.spriteName, overlay.noticeIcon.spriteName));
        overlay.SendMessage("OnClickSettingNotice");
        Assert.True(BunnyPopAlarm.registered);

        overlay.SendMessage("OnClickFeedBack");
        Assert.StartsWith("mailto:", Application.openedURLs[0]);
    }

    [Fact]
    public void OverlayButtonsOpenTheirPopups()
    {
        SettingOverlayHandler overlay = EnterOverlay();
        // Each button opens its popup on top, and OnEscape closes it before the next button is
        // tried.
        foreach (var (click, popup) in new[] { ("OnClickStore", "StorePopup"), ("OnClickSpecialPack", "SpecialSalePopup"), ("OnClickEventhunting", "SpecialQuestPopup"), ("OnClickCoinRoulette", "CoinRoulettePopup") })
        {
            overlay.SendMessage(click);
            Assert.Equal(popup, Scene.OpenPopups[0].name);
            Scene.OpenPopups[0].SendMessage("OnEscape");
            Assert.False(Scene.IsPopupOpen());
        }
        // 0.25 s later the roulette button is shown and enlarged past scale 1.
        Engine.RunSeconds(0.25f);
        Assert.True(overlay.coinRoulette.gameObject.activeSelf && overlay.coinRoulette.transform.localScale.x > 1f);

        // The roulette's spin: a video watched to its end pays one of its amounts.
        overlay.SendMessage("OnClickCoinRoulette");
        int[] coins = Scene.OpenPopups[0].GetComponent<CoinRoulettePopupHandler>().coins;
        Scene.OpenPopups[0].SendMessage("OnClickSpin");
        Engine.RunFrame();
        Assert.Equal("RewardPopup", Scene.OpenPopups[0].name);
        Assert.Contains(Wallet.GetItemCount("bunnycoin"), coins);
    }

    [Fact]
    public void ExitAndTheBackKeyLeadToTheTitle()
    {
        // Exit returns to MainScene and removes the overlay. From a fresh map the Escape key does
        // the same, given two frames.
        EnterOverlay().SendMessage("OnClickExit");
        Engine.RunFrame();
        Assert.Equal(("MainScene", true), (Scene.CurrentScene().name, Scene.Overlay == null));

        EnterLevelScene();
        Engine.PressKey(KeyCode.Escape);
        Engine.RunFrames(2);
        Assert.Equal("MainScene", Scene.CurrentScene().name);
    }

    [Fact]
    public void TheCheatClearsTheCurrentLevelOnlyWhenOn()
    {
        SettingOverlayHandler overlay = EnterOverlay();
        // With the cheat flag off, Level Clear changes nothing; with it on, the current level gets
        // three stars and the next button switches on. The finally resets the static flag so a
        // failing send cannot leave the cheat on for later tests.
        overlay.SendMessage("OnClickLevelClear");
        Assert.Equal(0, data.currentLevel.record.starCount);
        Profile.IsEnableCheat = true;
        try
        {
            overlay.SendMessage("OnClickLevelClear");
        }
        finally
        {
            Profile.IsEnableCheat = false;
        }
        Assert.Equal((3, "btn_level-on"), (data.currentLevel.record.starCount, Button("level_0_1").btnSprite.spriteName));
    }

    [Theory]
    [InlineData("OnClickLike")]
    [InlineData("OnClickClose")]
    public void FacebookLikeIsOfferedUntilAnswered(string click)
    {
        // Clearing level 0_4 makes the overlay offer the Like button. Either answer hides it and
        // is saved. Like sets isOpendFacebookLike and opens one URL; Close sets
        // isClosedFacebookLike and opens none.
        data.packages[0].levels[4].record.isClear = true;
        SettingOverlayHandler overlay = EnterOverlay();
        Assert.True(overlay.facebookLike.activeSelf);
        overlay.SendMessage("OnClickFacebookLike");
        Scene.OpenPopups[0].SendMessage(click);

        DataContainer<Root>.Load();
        TutorialDataRecord record = DataContainer<Root>.Data.tutorialdata.record;
        bool like = click == "OnClickLike";
        Assert.Equal((false, like, !like, like), (overlay.facebookLike.activeSelf, record.isOpendFacebookLike, record.isClosedFacebookLike, Application.openedURLs.Count == 1));
    }

    [Fact]
    public void FacebookLogInSyncsThenLogOut()
    {
        // Starts logged out. Without a network the log-in shows a failure message, which is kept
        // for comparison.
        FB.LogOut();
        SettingOverlayHandler overlay = EnterOverlay();
        Engine.SetReachability(NetworkReachability.NotReachable);
        overlay.SendMessage("OnClickFacebookLogIn");
        string failed = Scene.OpenPopups[0].GetComponent<FacebookResultPopupHandler>().message.text;
        Scene.OpenPopups[0].SendMessage("OnClickClose");

        // With the network back, the test waits for the Firebase check. Log-in then locks the
        // scene until the result popup opens with a message that differs from the failure text.
        // Afterwards the scene is unlocked, the disconnect button is shown and DataSync reports a
        // login.
        Engine.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        Frames.Until(() => Platform.FinishedCheckFirebase);
        overlay.SendMessage("OnClickFacebookLogIn");
        Assert.True(Scene.IsLocked);
        Frames.Until(() => Scene.IsPopupOpen());
        Assert.NotEqual(failed, Scene.OpenPopups[0].GetComponent<FacebookResultPopupHandler>().message.text);
        Assert.Equal((false, true, true), (Scene.IsLocked, overlay.facebookDisConnect.activeSelf, DataSync.IsLogin()));

        // Log-out shows the connect button again and ends the login.
        overlay.SendMessage("OnClickFacebookLogOut");
        Assert.Equal((true, false), (overlay.facebookConnect.activeSelf, DataSync.IsLogin()));
    }

    [Fact]
    public void AchievementsAndLeaderboardShowAfterASignIn()
    {
        // Three levels at 3 stars give 9 stars, the score expected on leaderboard_stars.
        for (int i = 0; i < 3; i++)
        {
            data.packages[0].levels[i].record.starCount = 3;
        }
        SettingOverlayHandler overlay = EnterOverlay();
        // Offline, Achieve shows nothing and leaves the scene unlocked. Online it shows the
        // achievements UI and the sign-out button, reports exactly one achievement
        // (achievement_star3) and posts the star total.
        Engine.SetReachability(NetworkReachability.NotReachable);
        overlay.SendMessage("OnClickAchieve");
        Assert.Equal((null, false), (Social.shownUI, Scene.IsLocked));

        Engine.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
        overlay.SendMessage("OnClickAchieve");
        Assert.Equal(("achievements", true, false), (Social.shownUI, overlay.googleSignOut.activeSelf, Scene.IsLocked));
        Assert.Equal(("achievement_star3", 9L), (Assert.Single(Social.progress).Key, Social.scores["leaderboard_stars"]));
        overlay.SendMessage("OnClickLeader");
        Assert.Equal("leaderboard", Social.shownUI);

        // Sign-out shows the sign-in button again and clears authentication.
        overlay.SendMessage("OnClickSignOut");
        Assert.Equal((true, false), (overlay.googleSignIn.activeSelf, SocialPlatformBase.Authenticated));
    }
}
