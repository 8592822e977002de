/*
 * Round-trips the game's data tree through DataBuilder and checks the loaded container. Write
 * serializes any value to a byte array, and Read parses bytes either into a new T or merged into
 * an existing object, so each test compares values before and after. DataContainer<Root>.Load
 * replaces the whole tree, so the container checks read Data again after a load instead of keeping
 * old references.
 */
using System;
using System.IO;
using Data;
using UnityEngine;
using Xunit;

public class DataTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test and engine
    /// state left by one test does not reach the next.
    /// </summary>
    public DataTests()
    {
        Engine.Reset();
    }

    private static byte[] Write(object value)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            new DataBuilder().Serialize(stream, value);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// With into left null the parse makes a new T. Given an object, the bytes are merged into it
    /// and the same instance comes back. The class constraint is what allows null as the default.
    /// </summary>
    private static T Read<T>(byte[] bytes, T into = null) where T : class
    {
        using (MemoryStream stream = new MemoryStream(bytes))
        {
            return (T)new DataBuilder().Deserialize(stream, into, typeof(T));
        }
    }

    [Fact]
    public void WholeRootComesBackThroughDataBuilder()
    {
        // Fields carry non-default values, so a field that fails to round-trip shows up as a
        // default.
        Root root = new Root
        {
            options = new Options { key = "o" },
            tutorialdata = new TutorialData { key = "t" },
            userdata = new UserData { key = "u" },
            packages = new[]
            {
                new Package
                {
                    name = "Forest", unLockStarCount = 3, unLockCoinCount = 9, theme = "forest", boxState = "wood", key = "p0",
                    levels = new[]
                    {
                        new Level
                        {
                            num = 2, key = "l0",
                            bubbles = new[] { new Bubble { x = 1, y = 2, c = 3, t = 1000 }, null, new Bubble { x = 4 } },
                            clearCondition = new ClearCondition { moveCount = 9, isGetCarrot = true, getCarrotCount = 2, carrotTotalCount = 5, isKillWolf = true, wolfTurn = 3, wolfBubbleCount = 4, isGetBaby = true, getBabyCount = 6 },
                            boardCondition = new BoardCondition { color = new[] { 0, 1 }, startColor = new[] { 2 }, starScore = new[] { 10, 20, 30 }, item = new int[0], rewardCoin = 7 },
                        },
                    },
                },
            },
            achievements = new[] { new Achievement { title = "a", successmethod = "Star3Count", successtarget = "s", successcount = 3, achievementkey = "k", key = "a0" } },
        };

        Root back = Read<Root>(Write(root));

        Assert.Equal(new[] { "o", "t", "u" }, new[] { back.options.key, back.tutorialdata.key, back.userdata.key });
        Package package = Assert.Single(back.packages);
        Assert.Equal(("Forest", 3, 9, "forest", "wood", "p0"), (package.name, package.unLockStarCount, package.unLockCoinCount, package.theme, package.boxState, package.key));
        Level level = Assert.Single(package.levels);
        Assert.Equal((2, "l0"), (level.num, level.key));
        // The null bubble is dropped, so the third one moves up.
        Assert.Equal(new[] { (1, 2, 3, 1000), (4, 0, 0, 0) }, Array.ConvertAll(level.bubbles, b => (b.x, b.y, b.c, b.t)));
        ClearCondition clear = level.clearCondition;
        // isAllBurst was never set and stays false. The other nine values come back as written,
        // only listed in a different order in this tuple.
        Assert.Equal((9, false, true, 6, true, 3, 4, true, 2, 5),
            (clear.moveCount, clear.isAllBurst, clear.isGetBaby, clear.getBabyCount, clear.isKillWolf, clear.wolfTurn, clear.wolfBubbleCount, clear.isGetCarrot, clear.getCarrotCount, clear.carrotTotalCount));
        Assert.Equal(new[] { 0, 1 }, level.boardCondition.color);
        Assert.Equal(new[] { 2 }, level.boardCondition.startColor);
        Assert.Equal(new[] { 10, 20, 30 }, level.boardCondition.starScore);
        // The empty item array comes back null rather than empty, so readers of item must allow
        // null.
        Assert.Null(level.boardCondition.item);
        Assert.Equal(7, level.boardCondition.rewardCoin);
        Achievement achievement = Assert.Single(back.achievements);
        Assert.Equal(("a", "Star3Count", "s", 3, "k", "a0"),
            (achievement.title, achievement.successmethod, achievement.successtarget, achievement.successcount, achievement.achievementkey, achievement.key));
    }

    [Fact]
    public void IntArraysReadPackedAndUnpacked()
    {
        // color packed {1, 300}, then starScore unpacked 5, 6, with rewardCoin between two color runs.
        byte[] bytes = { 0x0A, 0x03, 0x01, 0xAC, 0x02, 0x18, 0x05, 0x18, 0x06, 0x28, 0x04, 0x08, 0x07 };

        BoardCondition board = Read<BoardCondition>(bytes);

        // The run read after rewardCoin is appended to the earlier color run, giving {1, 300, 7}
        // in read order.
        Assert.Equal(new[] { 1, 300, 7 }, board.color);
        // Separate unpacked values are collected into one array, the same as a packed run.
        Assert.Equal(new[] { 5, 6 }, board.starScore);
        Assert.Equal(4, board.rewardCoin);
    }

    [Fact]
    public void ReadingIntoAnObjectAppendsArraysAndMergesMessages()
    {
        Level existing = new Level
        {
            bubbles = new[] { new Bubble { x = 1 } },
            clearCondition = new ClearCondition { moveCount = 5, isGetBaby = true },
        };
        byte[] bytes = Write(new Level { bubbles = new[] { new Bubble { x = 2 } }, clearCondition = new ClearCondition { moveCount = 7 } });

        // The new bubble is appended after the old one, giving x values {1, 2}. The nested message
        // is merged: moveCount takes the written 7, while isGetBaby, false in the written object,
        // keeps its earlier true.
        Level merged = Read(bytes, existing);

        Assert.Same(existing, merged);
        Assert.Equal(new[] { 1, 2 }, Array.ConvertAll(merged.bubbles, b => b.x));
        Assert.Equal(7, merged.clearCondition.moveCount);
        Assert.True(merged.clearCondition.isGetBaby);
    }

    [Fact]
    public void UnknownFieldsAreSkippedAndEmptyMessagesStillMakeInstances()
    {
        // Bubble: unknown field 7 = 9, unknown string field 8, then x = 3.
        Bubble bubble = Read<Bubble>(new byte[] { 0x38, 0x09, 0x42, 0x01, 0x41, 0x08, 0x03 });
        Assert.Equal(3, bubble.x);

        // Level with an empty clearCondition message.
        Level level = Read<Level>(new byte[] { 0x1A, 0x00 });
        // A present but empty nested message still yields an instance with default fields.
        Assert.NotNull(level.clearCondition);
        Assert.Equal(0, level.clearCondition.moveCount);
    }

    private class SpecialLevel : Level
    {
    }

    [Fact]
    public void SubtypeIsRefused()
    {
        Package package = new Package { levels = new Level[] { new SpecialLevel() } };

        // An element whose runtime type is a subclass of the declared Level is refused when
        // writing.
        Assert.Throws<InvalidOperationException>(() => Write(package));
    }

    [Fact]
    public void ContainerLoadsLevelDataAndKeepsSavedRecords()
    {
        DataContainer<Root>.Load();
        Root root = DataContainer<Root>.Data;

        Assert.Equal("B", DataContainer<Root>.GetPostfix());
        Assert.True(root.packages.Length >= 3);
        Assert.Equal(new[] { 0, 1, 2 }, new[] { root.packages[0].index, root.packages[1].index, root.packages[2].index });
        int count = root.packages[0].levels.Length;
        // levelNumber counts across packages from zero. For example, with 8 levels in the first
        // package, the second package's first level has levelNumber 8.
        Assert.Equal(count, root.packages[1].levels[0].levelNumber);
        // A fresh load opens only the start: the first package and its first level are unlocked,
        // the second level and second package are locked, and currentLevel is the very first
        // level.
        Assert.False(root.packages[0].record.locked);
        Assert.False(root.packages[0].levels[0].record.locked);
        Assert.True(root.packages[0].levels[1].record.locked);
        Assert.True(root.packages[1].record.locked);
        Assert.Same(root.packages[0].levels[0], root.currentLevel);

        Level level = root.packages[0].levels[1];
        level.record.isClear = true;
        level.record.starCount = 2;
        // SaveContext stores the record. The next Load creates new objects, so the check uses the
        // reloaded level, and StarCount totals the single saved 2-star record.
        level.SaveContext();
        DataContainer<Root>.Load();

        Level reloaded = DataContainer<Root>.Data.packages[0].levels[1];
        Assert.NotSame(level, reloaded);
        Assert.True(reloaded.record.isClear);
        Assert.Equal(2, DataContainer<Root>.Data.StarCount());
    }

    [Fact]
    public void NeighbourLevelsAndPackagesEndAtTheEdgesAndTipsFollowThePostfix()
    {
        Root root = DataContainer<Root>.Data;
        Package first = root.packages[0];
        // Neighbours stay within one package, and both lookups return null at either end.
        Assert.Same(first.levels[1], LevelInfo.NextLevel(first, first.levels[0]));
        Assert.Null(LevelInfo.NextLevel(first, first.levels[first.levels.Length - 1]));
        Assert.Null(LevelInfo.PrevLevel(first, first.levels[0]));
        Assert.Same(root.packages[1], PackageInfo.NextPackage(first));
        Assert.Null(PackageInfo.NextPackage(root.packages[root.packages.Length - 1]));
        Assert.Null(PackageInfo.PrevPackage(first));

        // GetTutorial reads the postfix on each call: tutorial 611 has y 24 under the default data
        // and 32 once DataPostfix is "C". An id with no tutorial, such as 9, gives null.
        Assert.Equal((24, null), (TutorialInfo.GetTutorial(611).point.y, TutorialInfo.GetTutorial(9)));
        PlayerPrefs.SetString("DataPostfix", "C");
        Assert.Equal(32, TutorialInfo.GetTutorial(611).point.y);
    }
}
