using System.Collections.Generic;
using System.Reflection;
using Data;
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
        Engine.RunFrame();
        data = DataContainer<Root>.Data;
    }

    private void EnterLevelScene(bool isMove = false)
    {
        Scene.ChangeTo("LevelScene", new object[] { isMove, false });
        Engine.RunFrame();
    }

    private static LevelHandler Button(string key)
    {
        return GameObject.Find(key).GetComponent<LevelHandler>();
    }

    /// <summary>The scene change asked for and not yet applied (the play scene is not in this build).</summary>
    private static (object, object) Requested()
    {
        FieldInfo field = typeof(Scene).GetField("state", BindingFlags.NonPublic | BindingFlags.Static);
        object state = field.GetValue(null);
        System.Func<string, object> get = name => field.FieldType.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(state);
        return (get("nextScene"), get("nextParam"));
    }

    [Fact]
    public void PlayLeadsToTheMapWithAButtonPerLevel()
    {
        data.packages[0].levels[0].record.isClear = true;
        data.packages[0].levels[0].record.starCount = 2;
        data.packages[0].levels[1].record.locked = false;
        Scene.CurrentScene().SendMessage("OnClickPlay");
        Engine.RunFrame();

        Assert.Equal("LevelScene", Scene.CurrentScene().name);
        Assert.Equal(13, Scene.CurrentScene().GetComponentsInChildren<LevelHandler>().Length);
        LevelHandler first = Button("level_0_0"), wolf = Button("level_0_3"), next = Button("level_1_0");
        Assert.Equal((true, true, false, true, false), (first.star[1].activeSelf, first.emptyStar[2].activeSelf, first.star[2].activeSelf, Button("level_0_1").shadow.activeSelf, first.shadow.activeSelf));
        Assert.Equal(("btn_level-on", "btn_wolf-off", "btn_level-off", "20"), (first.btnSprite.spriteName, wolf.btnSprite.spriteName, next.btnSprite.spriteName, next.signText.text));
    }

    [Fact]
    public void AnUnlockedLevelPlaysALockedOneDoesNot()
    {
        EnterLevelScene();
        Button("level_0_1").SendMessage("OnClick_Self");
        Assert.Equal((null, null), Requested());

        data.packages[0].levels[1].record.locked = false;
        Button("level_0_1").SendMessage("OnClick_Self");
        Assert.Equal(("PlayScene", false), Requested());
        Assert.Same(data.packages[0].levels[1], data.currentLevel);
    }

    [Fact]
    public void TheNextPackageOpensForCoinsWhenStarsAreShort()
    {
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
        DataContainer<Root>.Load();
        Assert.False(DataContainer<Root>.Data.packages[1].levels[0].record.locked);
    }

    [Fact]
    public void TheNextPackageOpensFreeWithEnoughStarsAndStaysShutOnClose()
    {
        data.packages[0].record.isClear = true;
        EnterLevelScene();
        Button("level_1_0").SendMessage("OnClick_Self");
        Scene.OpenPopups[0].SendMessage("OnClickClose");
        Assert.True(data.packages[1].record.locked);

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
        Level rewarded = data.packages[0].levels[2];
        rewarded.isRewardAnimation = true;
        data.currentLevel = rewarded;
        EnterLevelScene(true);
        Engine.RunSeconds(2.6f);
        Assert.False(Scene.IsPopupOpen());
        Engine.RunSeconds(0.2f);
        Assert.Equal(("RewardPopup", "img_treasure_open_wood"), (Scene.OpenPopups[0].name, Button("level_0_2").box.spriteName));

        Scene.OpenPopups[0].SendMessage("OnClickOk");
        Engine.RunSeconds(3.1f);
        Assert.Equal((false, 20, false), (Scene.IsPopupOpen(), Wallet.GetItemCount("bunnycoin"), rewarded.isRewardAnimation));
        Assert.Same(data.packages[0].levels[3], data.currentLevel);
    }
}
