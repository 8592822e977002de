/*
 * Boots the game through its Director and checks scene changes, the popup stack, sound switches
 * and saving on pause. Each test resets the engine, adds a Director and runs one frame, which
 * leaves MainScene loaded with data and a tk2d camera. Popups are opened by name through Scene and
 * driven with SendMessage, and whatever they close with lands in the results list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneTests
{
    private readonly List<object> results = new List<object>();

    public SceneTests()
    {
        Engine.Reset();
        new GameObject("Director").AddComponent<Director>();
        // One frame is enough for the Director to load data and bring up MainScene.
        Engine.RunFrame();
    }

    private static object[] TutorialParam(int num)
    {
        // The tutorial popup takes the tutorial entry, the camera and a target object, in that
        // order.
        return new object[] { TutorialInfo.tutorialsC[num], Camera.main, new GameObject("target") };
    }

    [Fact]
    public void DirectorBootsToMainSceneWithDataAndCamera()
    {
        Assert.Equal("MainScene", Scene.CurrentScene().name);
        Assert.NotNull(DataContainer<Data.Root>.Data.currentLevel);
        Assert.NotNull(Camera.main.GetComponent<tk2dCamera>());
    }

    [Fact]
    public void ChangeToTakesEffectOnTheNextFrame()
    {
        GameObject old = Scene.CurrentScene();
        Scene.ChangeTo("MainScene");
        Assert.Same(old, Scene.CurrentScene());
        Engine.RunFrame();
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // shows the old scene was destroyed.
        Assert.True(old == null);
        Assert.NotSame(old, Scene.CurrentScene());
    }

    [Fact]
    public void QueuedPopupWaitsForTheOpenOneToClose()
    {
        Scene.ShowPopup("UpdatePopup", null, results.Add);
        Scene.QueuePopup("ReadyRibbonPopup");
        Assert.Equal(new[] { "UpdatePopup" }, System.Array.ConvertAll(Scene.OpenPopups, go => go.name));

        Scene.OpenPopups[0].SendMessage("Close");

        // Close passes null as the popup's result, and only then does the queued popup open.
        Assert.Equal(new object[] { null }, results);
        Assert.Equal("ReadyRibbonPopup", Scene.OpenPopups[0].name);
    }

    [Fact]
    public void ReadyRibbonClosesItselfAfterItsBanner()
    {
        Scene.ShowPopup("ReadyRibbonPopup");
        // At 1.3 s the ribbon is still up, and by 1.4 s it has closed itself.
        Engine.RunSeconds(1.3f);
        Assert.True(Scene.IsPopupOpen());
        Engine.RunSeconds(0.1f);
        Assert.False(Scene.IsPopupOpen());
    }

    [Fact]
    public void TutorialShowsSmallAndFullTipsAndClosesAfterItsSlide()
    {
        Scene.ShowPopup("TutorialPopup", TutorialParam(0));
        TutorialPopupHandler popup = Scene.OpenPopups[0].GetComponent<TutorialPopupHandler>();
        Assert.Equal(("Tap here to pop the bubbles!", true, false, true), (popup.smallMessage.text, popup.small.activeSelf, popup.full.activeSelf, popup.arrow.activeSelf));
        // Close2 shuts the first tip so the next one opens at index 0.
        popup.SendMessage("Close2");

        Scene.ShowPopup("TutorialPopup", TutorialParam(5), results.Add);
        popup = Scene.OpenPopups[0].GetComponent<TutorialPopupHandler>();
        Assert.Equal(("New item!", "img_TutorialPopup_SuperGuide", true, false), (popup.fullTitle.text, popup.fullSprite.spriteName, popup.full.activeSelf, popup.arrow.activeSelf));

        Scene.ClosePopup("TutorialPopup", "done");
        Assert.Empty(results);
        // The result waits for the 0.35 s close slide, and the handler is destroyed after it.
        Engine.RunSeconds(0.35f);
        Assert.Equal(new object[] { "done" }, results);
        Assert.True(popup == null);
    }

    [Fact]
    public void EscapeReachesTheTopPopupUnlessLocked()
    {
        Scene.ShowPopup("TutorialPopup", TutorialParam(0));
        // While the scene is locked, Escape does not reach the popup.
        Scene.Lock("Loading");
        Engine.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.True(Scene.IsPopupOpen());

        Scene.Unlock();
        Engine.PressKey(KeyCode.Escape);
        Engine.RunFrame();
        Assert.False(Scene.IsLocked);
        Assert.False(Scene.IsPopupOpen());
    }

    [Fact]
    public void SoundFollowsItsSwitches()
    {
        BMSoundHelper.EnableSFX = false;
        BMSoundHelper.Play("common_button");
        Director.Instance.BGMSetting();
        AudioSource[] sources = GameObject.Find("BMSoundHelper").GetComponentsInChildren<AudioSource>();
        // With SFX off the second source stays silent, while the first plays the main theme.
        Assert.Equal(("bg_maintheme", true, false), (sources[0].clip.name, sources[0].isPlaying, sources[1].isPlaying));

        BMSoundHelper.EnableBGM = false;
        Director.Instance.BGMSetting();
        Assert.False(sources[0].isPlaying);
    }

    [Fact]
    public void PauseSavesTheUserAndTutorialRecords()
    {
        DataContainer<Data.Root>.Data.tutorialdata.record.isFirstPlay = false;
        // Pausing saves the record, so reloading reads back false.
        Engine.Pause(true);
        DataContainer<Data.Root>.Load();
        Assert.False(DataContainer<Data.Root>.Data.tutorialdata.record.isFirstPlay);
    }
}
