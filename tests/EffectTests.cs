/*
 * Checks the timing and visible state of one-shot effect objects as the engine clock advances.
 * Each effect is made with Widget.Create or taken from BMPool, started by its play method, then
 * stepped with Engine.RunSeconds. AssertStaysUntil confirms the effect destroys itself within a
 * tenth of a second of its expected lifetime. The other checks read sprites, colours, positions,
 * animation names and active flags at chosen moments of an animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class EffectTests
{
    /// <summary>
    /// Runs before every test, so clock, objects and state start fresh.
    /// </summary>
    public EffectTests()
    {
        Engine.Reset();
    }

    /// <summary>
    /// Steps to 0.1 s before the expected end and requires the object to exist, then steps 0.2 s
    /// more and requires it gone. The destruction must therefore fall within ±0.1 s of seconds; for
    /// 2 s the checks come at 1.9 s and 2.1 s. The null comparisons rely on Unity's overloaded
    /// equality, under which a destroyed object equals null.
    /// </summary>
    private static void AssertStaysUntil(GameObject effect, float seconds, string name = "effect")
    {
        Engine.RunSeconds(seconds - 0.1f);
        Assert.True(effect != null, name + " gone too early");
        Engine.RunSeconds(0.2f);
        Assert.True(effect == null, name + " still there");
    }

    /// <summary>
    /// Each row gives a name for failure messages, the expected lifetime and a factory. The factory
    /// is a delegate, so the effect is created inside the test after the constructor's reset.
    /// </summary>
    public static IEnumerable<object[]> CoroutineEffects()
    {
        yield return new object[] { "BurningBig", 2f, (Func<GameObject>)(() => Play<BurningBigHandler>(e => e.Play())) };
        yield return new object[] { "BurningSmall", 2f, (Func<GameObject>)(() => Play<BurningSmallHandler>(e => e.Play())) };
        yield return new object[] { "IceCracker", 2f, (Func<GameObject>)(() => Play<IceCrackerHandler>(e => e.Play())) };
        yield return new object[] { "LightningFull", 2f, (Func<GameObject>)(() => Play<LightningFullHandler>(e => e.Play())) };
        yield return new object[] { "Lightning", 0.8f, (Func<GameObject>)(() => Play<LightningHandler>(e => e.Play())) };
        yield return new object[] { "Fire", 0.8f, (Func<GameObject>)(() => Play<FireHandler>(e => e.Play())) };
        yield return new object[] { "IceCrash", 1.2f, (Func<GameObject>)(() => Play<IceCrashHandler>(e => e.Play())) };
        yield return new object[] { "Rocket", 2f, (Func<GameObject>)(() => Play<RocketHandler>(e => e.Play())) };
        yield return new object[] { "WoodCrash", 1.2f, (Func<GameObject>)(() => Play<WoodCrashHandler>(e => e.Play(true))) };
        yield return new object[] { "PaintChange", 2f, (Func<GameObject>)(() => Play<PaintChangeHandler>(e => e.StartAnimation())) };
        yield return new object[] { "PaintMatchEffect", 2f, (Func<GameObject>)(() => Play<PaintMatchEffectHandler>(e => e.StartAnimation())) };
    }

    private static GameObject Play<T>(Action<T> play) where T : Component
    {
        // Creates the component's object, starts it through the given call and returns the object
        // for the lifetime check.
        T effect = Widget.Create<T>();
        play(effect);
        return effect.gameObject;
    }

    [Theory]
    [MemberData(nameof(CoroutineEffects))]
    public void WaitingEffectsRemoveThemselvesOnTime(string name, float seconds, Func<GameObject> play)
    {
        AssertStaysUntil(play(), seconds, name);
    }

    [Fact]
    public void PlusMinusShowsItsSignRisesFadesAndGoes()
    {
        PlusMinusHandler minus = Widget.Create<PlusMinusHandler>();
        PlusMinusHandler plus = Widget.Create<PlusMinusHandler>();

        minus.SetData(BubbleType.Minus);
        plus.SetData(BubbleType.Plus);

        Assert.Equal("bbl_minus_2", minus.sprite.spriteName);
        Assert.Equal("bbl_plus_2", plus.sprite.spriteName);
        // At 0.5 s the sign has partly faded. By about 0.6 s the minus is destroyed, and so is the
        // plus started at the same moment.
        Engine.RunSeconds(0.5f);
        Assert.InRange(minus.sprite.color.a, 0.01f, 0.99f);
        AssertStaysUntil(minus.gameObject, 0.1f);
        Assert.True(plus == null);
    }

    [Fact]
    public void RemainPlusMinusShowsSignAndFont()
    {
        RemainPlusMinusHandler less = Widget.Create<RemainPlusMinusHandler>();
        RemainPlusMinusHandler more = Widget.Create<RemainPlusMinusHandler>();

        // A negative count shows "- " and its absolute value in the red font. Zero counts as a
        // gain and shows "+ 0" in the blue font.
        less.SetData(-3);
        more.SetData(0);

        Assert.Equal(("- 3", less.redfont), (less.text.text, less.text.font));
        Assert.Equal(("+ 0", more.bluefont), (more.text.text, more.text.font));
        AssertStaysUntil(less.gameObject, 0.6f);
    }

    [Fact]
    public void ComboScoreShowsItsLabelAndRises()
    {
        BubbleComboScoreHandler combo = Widget.Create<BubbleComboScoreHandler>();
        combo.transform.position = new Vector3(1f, 2f, 0f);

        combo.SetData("Combo x3");

        Assert.Equal("Combo x3", combo.text.text);
        // Starting from y 2, the label has risen 0.3 to 0.5 units after 0.55 s, and it is
        // destroyed around 0.6 s.
        Engine.RunSeconds(0.55f);
        Assert.InRange(combo.transform.position.y, 2.3f, 2.5f);
        AssertStaysUntil(combo.gameObject, 0.05f);
    }

    [Fact]
    public void DuoMatchShowsTheColourAndBubbleOfItsIndex()
    {
        MatchAnimationHandler match = Widget.Create<MatchAnimationHandler>();
        // As the prefab has them: hidden until an animation shows one.
        foreach (GameObject bubble in match.colorBubbles)
        {
            bubble.SetActive(false);
        }
        match.duoMatchEffect.SetActive(false);

        // Index 2 picks the colour (4, 180, 251) for the particle start colour and shows only the
        // third of the six colour bubbles.
        match.StartDuoAnimation(2);

        Assert.Equal(new Color(4f / 255f, 180f / 255f, 251f / 255f, 1f), match.duoPak.startColor);
        Assert.Equal(new[] { false, false, true, false, false, false }, match.colorBubbles.Select(b => b.activeSelf));
        Assert.True(match.duoMatchEffect.activeSelf);
        AssertStaysUntil(match.gameObject, 1f);
    }

    [Fact]
    public void FirecrackerFliesItsPathBurstsThenGoes()
    {
        FirecrackerHandler firecracker = Widget.Create<FirecrackerHandler>();
        // A clear background lets the later alpha check show the fade-in that comes with the
        // burst.
        firecracker.bg.color = Color.clear;
        List<Vector3> path = Enumerable.Range(0, 10).Select(i => new Vector3(0f, i, 0f)).ToList();

        // The path is ten points straight up the y axis, from (0, 0) to (0, 9).
        firecracker.Play(path);
        // At 0.5 s the rocket is partway along the path with particle2 on. At 1.05 s it sits on
        // the last point, pushed to z -20, with both particles stopped. At 1.35 s the burst has
        // started, the rocket is enlarged and the background is 0.3 to 0.5 opaque. It is destroyed
        // about 1.3 s later.
        Engine.RunSeconds(0.5f);
        Assert.InRange(firecracker.transform.localPosition.y, 1f, 8f);
        Assert.True(firecracker.particle2.gameObject.activeSelf);

        Engine.RunSeconds(0.55f);
        Assert.Equal(new Vector3(0f, 9f, -20f), firecracker.transform.localPosition);
        Assert.False(firecracker.particle2.gameObject.activeSelf);
        Assert.False(firecracker.particle.isPlaying);

        Engine.RunSeconds(0.3f);
        Assert.True(firecracker.particle.isPlaying);
        Assert.True(firecracker.rocket.transform.localScale.x > 1f);
        Assert.InRange(firecracker.bg.color.a, 0.3f, 0.5f);
        AssertStaysUntil(firecracker.gameObject, 1.3f);
    }

    [Fact]
    public void ChangeShineArrowsFadeInAfterASecondAndOutAgain()
    {
        ChangeShine shine = Widget.Create<ChangeShine>();

        // The first second is the hiding fade of OnEnable, whose end restarts the one-second timer.
        Engine.RunSeconds(1.9f);
        // Timeline from creation: hidden at 1.9 s, fully shown at 3.2 s, still shown at 6.9 s, and
        // back to 0, to three decimals, at 8.2 s.
        Assert.Equal(0f, shine.arrow1.color.a);
        Engine.RunSeconds(1.3f);
        Assert.Equal(1f, shine.arrow1.color.a);
        Assert.Equal(1f, shine.arrow2.color.a);
        Engine.RunSeconds(3.7f);
        Assert.Equal(1f, shine.arrow1.color.a);
        Engine.RunSeconds(1.3f);
        Assert.Equal(0f, shine.arrow1.color.a, 3);
        Assert.Equal(0f, shine.arrow2.color.a, 3);
    }

    [Fact]
    public void GuideAreaShowsOneStateAtATime()
    {
        GuideArea guide = Widget.Create<GuideArea>();

        // The two states are exclusive, and TurnOff hides both.
        guide.ShowGuideArea();
        Assert.Equal((true, false), (guide.guideArea.activeSelf, guide.guideAreaEmpty.activeSelf));
        guide.ShowGuideAreaEmpty();
        Assert.Equal((false, true), (guide.guideArea.activeSelf, guide.guideAreaEmpty.activeSelf));
        guide.TurnOff();
        Assert.Equal((false, false), (guide.guideArea.activeSelf, guide.guideAreaEmpty.activeSelf));
    }

    [Theory]
    [InlineData(4f, 1f)]
    [InlineData(1f, 4f)]
    public void StretchCoversTheScreen(float width, float height)
    {
        // A wide 4 × 1 and a tall 1 × 4 art shape. After one frame the art's bounds must cover the
        // camera's screen extents on both axes and match them on at least one; 1e-3 absorbs float
        // rounding.
        GameObject road = new GameObject("road");
        tk2dSprite art = new GameObject("art").AddComponent<tk2dSprite>();
        art.transform.SetParent(road.transform, false);
        art.transform.localScale = new Vector3(width, height, 1f);
        tk2dStretch stretch = road.AddComponent<tk2dStretch>();

        Engine.RunFrame();

        Bounds bounds = art.GetComponent<Renderer>().bounds;
        Rect screen = stretch.cam.ScreenExtents;
        Assert.True(bounds.size.x >= screen.width - 1e-3f && bounds.size.y >= screen.height - 1e-3f);
        Assert.True(Math.Abs(bounds.size.x - screen.width) < 1e-3f || Math.Abs(bounds.size.y - screen.height) < 1e-3f);
    }

    [Fact]
    public void LandingBabyLandsIdlesAndTurnsHappyWhenClear()
    {
        GameObject babyPosition = new GameObject("babyPosition");
        babyPosition.transform.position = new Vector3(1f, 2f, 0f);
        // The baby is taken from the pool under babyPosition, and Play gets the same object as its
        // landing target.
        LandingBabyHandler baby = BMPool.GetItem<LandingBabyHandler>("LandingBaby", babyPosition.transform);

        baby.Play(babyPosition);
        Assert.Equal("landing_start", baby.babyAnimator.AnimationName);
        Assert.False(baby.shadow.gameObject.activeSelf);

        // By 1.6 s the landing is over: the baby stands near (1, 2), its forest shadow is shown
        // and the end clip plays. By 3.8 s it has moved on to idling.
        Engine.RunSeconds(1.6f);
        Vector3 landed = baby.transform.position;
        Assert.InRange(landed.y, 1f, 2f);
        Assert.InRange(landed.x, -1f, 2.5f);
        Assert.True(baby.shadow.gameObject.activeSelf);
        Assert.Equal("shadow_forest", baby.shadow.spriteName);
        Assert.Equal("landing_end", baby.babyAnimator.AnimationName);

        Engine.RunSeconds(2.2f);
        Assert.Equal("landing_idle", baby.babyAnimator.AnimationName);

        // Setting IsClear switches to the looping happy clip on the next frame.
        baby.IsClear = true;
        Engine.RunFrame();
        Assert.Equal("landing_happy", baby.babyAnimator.AnimationName);
        Assert.True(baby.babyAnimator.loop);
    }
}
