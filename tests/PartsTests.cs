/*
 * Builds the edit-mode helpers and the UI components one at a time on objects from the shared
 * engine fixture, then steps or runs the engine clock and reads back scales, positions, activity,
 * materials and played clips. The edit-mode test sets Application.isPlaying itself, so the helpers
 * are checked both while editing and in play. Small factories at the end supply three ready-wired
 * objects: a SoundSingleton holding one clip, a ConfirmPanel with its tween group and text, and a
 * CityTipsItem with its text. Each test then drives these objects directly.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

// The edit-mode helpers and the UI parts, each on its own objects.
[Collection("engine")]
public class PartsTests : EngineTest
{
    [Fact]
    public void EditModeHelpers_FitScalesAndPlacesWhileEditing_AndLeaveThingsAloneInPlay()
    {
        // Edit mode first. Each helper is expected to do its work only while this flag is false.
        Application.isPlaying = false;
        var parent = new GameObject("Parent");
        var other = new GameObject("Other");
        // The parent's (2,4,5) and the other object's uniform 3 differ on every axis, so each
        // expected vector shows which source each axis came from.
        parent.transform.localScale = new Vector3(2, 4, 5);
        other.transform.localScale = new Vector3(3, 3, 3);
        var full = Add<FixedScale>("Full");
        var y = Add<FixedScale_Y>("Y");
        var yx = Add<FixedScale_Y_X>("YX");
        var yz = Add<FixedScale_Y_Z>("YZ");
        full.parent = y.parent = yx.parent_X_Y = yz.parent = parent;
        yx.parent_Z = yz.parent2 = other;
        var board = Add<BoardScaleHelper>("Board");
        board.transform.localScale = new Vector3(4.8f, 1, 6.2f);
        var start = Add<StartPositionHelper>("Start");
        start.board = board.gameObject;
        var spot = Add<Transform>("Spot", start.transform);
        spot.localPosition = new Vector3(1.7f, 0.5f, -0.2f);
        var ads = Add<MoPubNativeAdsToggler>("Ads");
        var ad = Add<Transform>("Ad", ads.transform).gameObject;
        Engine.Step();
        Engine.Step();
        // FixedScale inverts all three parent axes: (1/2, 1/4, 1/5) = (0.5, 0.25, 0.2).
        Near(new Vector3(0.5f, 0.25f, 0.2f), full.transform.localScale);
        // The _Y variant inverts only y (1/4) and copies the parent's x and z as they stand.
        Near(new Vector3(2, 0.25f, 5), y.transform.localScale);
        // parent_X_Y supplies the inverted x and y (0.5, 0.25), and parent_Z supplies the other
        // object's z of 3 uninverted.
        Near(new Vector3(0.5f, 0.25f, 3), yx.transform.localScale);
        // Here y and z are inverted from parent (0.25, 0.2), and x is taken uninverted from
        // parent2's 3.
        Near(new Vector3(3, 0.25f, 0.2f), yz.transform.localScale);
        // The board's 4.8 and 6.2 drop to whole 4 and 6, and y stays 1.
        Near(new Vector3(4, 1, 6), board.transform.localScale);
        // The start sits at minus half the board: -4/2 = -2 and -6/2 = -3.
        Near(new Vector3(-2, 0, -3), start.transform.localPosition);
        // Children of the start are floored on x and z (1.7 to 1, -0.2 to -1), while y 0.5 is
        // untouched.
        Near(new Vector3(1, 0.5f, -1), spot.localPosition);
        // In edit mode the ads toggler deactivates its child and hides its own object from both
        // hierarchy and inspector.
        Assert.False(ad.activeSelf);
        Assert.Equal(HideFlags.HideInHierarchy | HideFlags.HideInInspector, ads.gameObject.hideFlags);

        // Back in play mode, a parent scale change is not followed, so the FixedScale result stays
        // as computed in edit mode.
        Application.isPlaying = true;
        parent.transform.localScale = Vector3.one;
        // A toggler created during play disables itself and leaves its child shown.
        var played = Add<MoPubNativeAdsToggler>("Played");
        var shown = Add<Transform>("Shown", played.transform).gameObject;
        Engine.Step();
        Near(new Vector3(0.5f, 0.25f, 0.2f), full.transform.localScale);
        Assert.False(played.enabled);
        Assert.True(shown.activeSelf);
    }

    [Fact]
    public void UiParts_DoTheirJobOnTheirOwnObjects()
    {
        var button = Add<Button>("Button");
        var press = button.gameObject.AddComponent<ButtonScale>();
        press.content_sprite = Add<Transform>("Content", button.transform).gameObject;
        // With a content sprite set, ButtonScale shrinks that sprite to 0.9 rather than the
        // button. Null event data is enough to trigger it.
        press.OnPointerDown(null);
        Near(Vector3.one * 0.9f, press.content_sprite.transform.localScale);

        // The singleton is created before ButtonAudio is added. In the ButtonParts test, a button
        // hooked up earlier stays silent.
        var sound = Sound();
        button.gameObject.AddComponent<ButtonAudio>();
        button.onClick.Invoke();
        Assert.Equal("New_TouchButton", sound.audio.lastPlayedClip);

        var hole = Add<Hole>("Hole");
        // A point offset (40,-40) from the hole is refused, while one offset (60,0) is let
        // through.
        hole.transform.position = new Vector3(500, 500, 0);
        Assert.False(hole.IsRaycastLocationValid(new Vector2(540, 460), null));
        Assert.True(hole.IsRaycastLocationValid(new Vector2(560, 500), null));

        // Outside any mask, a HoleImage renders with the default UI material.
        Assert.Same(Graphic.defaultGraphicMaterial, Add<HoleImage>("HoleImage").materialForRendering);

        var next = Add<NextButtonScript>("Next");
        next.content = new GameObject("NextContent");
        // The content dips and returns: about 0.925 at half a second, and back to 1 at one second.
        next.animate();
        Engine.Run(0.5f);
        Assert.Equal(0.925f, next.content.transform.localScale.x, 2);
        Engine.Run(0.5f);
        Assert.Equal(1f, next.content.transform.localScale.x, 2);

        var loading = Add<PurchasesLoadingController>("Loading");
        loading.progressCircle = Add<Image>("Circle", loading.transform);
        // Checked 1.2 seconds apart, the circle's z angle reads near 270 both times.
        Engine.Run(0.3f);
        Assert.InRange(loading.progressCircle.transform.localEulerAngles.z, 263, 277);
        Engine.Run(1.2f);
        Assert.InRange(loading.progressCircle.transform.localEulerAngles.z, 263, 277);

        // Created inactive so that the style list is in place before activation; exactly one style
        // ends up shown.
        var styles = Add<RandomTileStyle>("Styles", null, false);
        styles.styles = new[] { new GameObject("A"), new GameObject("B"), new GameObject("C") };
        styles.gameObject.SetActive(true);
        Assert.Single(styles.styles, s => s.activeSelf);

        var panel = Panel();
        int confirmed = 0;
        // After 0.55 s the text is set and the tween group has grown to full scale. Confirming
        // then closes the panel within 0.35 s and calls back once.
        panel.Show("Sure?", () => confirmed++);
        Engine.Run(0.55f);
        Assert.Equal("Sure?", panel.descTxt.text);
        Near(Vector3.one, panel.tweenGroup.localScale);
        panel.OnConirmClick();
        Engine.Run(0.35f);
        Assert.Equal(1, confirmed);
        Assert.False(panel.gameObject.activeSelf);

        var tip = Tip();
        // A tip shown with defaults is gone by 4.1 s: inactive, moved up to y 100 and faded to
        // alpha 0.
        tip.Show("Built");
        Engine.Run(4.1f);
        Assert.Equal((false, 100f, 0f), (tip.gameObject.activeSelf, tip.transform.localPosition.y, tip.tipTxt.color.a));
    }

    [Fact]
    public void ButtonParts_ShrinkOnlyEnabledButtons_AndSoundOnlyWhenHookedAndHeard()
    {
        var button = Add<Button>("Button");
        var press = button.gameObject.AddComponent<ButtonScale>();
        // With no content sprite, the button itself shrinks by 0.9, so 2 becomes 1.8. Pointer up
        // restores it before the disabled case is checked.
        button.transform.localScale = Vector3.one * 2;
        press.OnPointerDown(null);
        Near(Vector3.one * 1.8f, button.transform.localScale);
        press.OnPointerUp(null);
        // A disabled button is not shrunk.
        button.enabled = false;
        press.OnPointerDown(null);
        Near(Vector3.one * 2, button.transform.localScale);

        // This click happens before any SoundSingleton exists. The late ButtonAudio gets its
        // Button only afterwards. Neither plays a clip.
        button.gameObject.AddComponent<ButtonAudio>();
        button.onClick.Invoke();
        var sound = Sound();
        var late = Add<ButtonAudio>("Late");
        late.gameObject.AddComponent<Button>().onClick.Invoke();
        Assert.Null(sound.audio.lastPlayedClip);
        // A second SoundSingleton is built inactive with its own clip. On activation Instance
        // stays the first one, which then plays the newcomer's clip.
        var next = Add<SoundSingleton>("NextSceneSound", null, false);
        next.audio = next.gameObject.AddComponent<AudioSource>();
        next.audio.clip = AudioClip.Create("New_Background", 4410, 1, 44100, false);
        next.gameObject.SetActive(true);
        Assert.Equal((sound, "New_Background"), (SoundSingleton.Instance, sound.audio.lastPlayedClip));
    }

    [Fact]
    public void HoleParts_LetEverythingThroughWhenOff_AndStencilOnlyInsideOtherMasks()
    {
        var hole = Add<Hole>("Hole");
        // A disabled hole accepts every point.
        hole.enabled = false;
        Assert.True(hole.IsRaycastLocationValid(Vector2.zero, null));

        var canvas = Add<Canvas>("Canvas");
        var free = Add<HoleImage>("Free", canvas.transform);
        Assert.Same(Graphic.defaultGraphicMaterial, free.materialForRendering);
        var inner = Add<Mask>("Inner", Add<Mask>("Outer", canvas.transform).transform);
        // Under two nested masks, the stencil reference and read mask are 3 (the two low bits for
        // two levels), compared with NotEqual and written with mask 0.
        Stencil(Add<HoleImage>("Nested", inner.transform), 3, CompareFunction.NotEqual);
        var masking = Add<HoleImage>("Masking", inner.transform);
        // A HoleImage that is itself a mask, or is not maskable, keeps the default material.
        masking.gameObject.AddComponent<Mask>();
        Assert.Same(Graphic.defaultGraphicMaterial, masking.materialForRendering);
        var plain = Add<HoleImage>("Plain", inner.transform);
        plain.maskable = false;
        Assert.Same(Graphic.defaultGraphicMaterial, plain.materialForRendering);
    }

    [Fact]
    public void PanelParts_CancelWithoutConfirming_AndTipsRestartOrCallBackLate()
    {
        var panel = Panel();
        int first = 0, second = 0;
        panel.Show("a", () => first++);
        // Cancel closes the panel without running the callback, so first stays 0.
        panel.OnCancalClick();
        Engine.Run(0.35f);
        Assert.False(panel.gameObject.activeSelf);
        // A second Show replaces the first callback, so confirming runs only the second.
        panel.Show("a", () => first++);
        panel.Show("b", () => second++);
        panel.OnConirmClick();
        Assert.Equal((0, 1), (first, second));

        var tip = Tip();
        tip.Show("one");
        Engine.Run(3.5f);
        // Showing again at 3.5 s restarts the timer. 2.9 s later, well past the 4.1 s lifetime of
        // a single show, the tip is still up and opaque with the new text.
        tip.Show("two");
        Engine.Run(2.9f);
        Assert.Equal((true, 1f, "two"), (tip.gameObject.activeSelf, tip.tipTxt.color.a, tip.tipTxt.text));
        int called = 0;
        // The 0.5 passed here moves the close to after 4.2 s but before 4.6 s. The callback runs
        // only at that close.
        tip.Show("three", false, 0.5f, () => called++);
        Engine.Run(4.2f);
        Assert.Equal((true, 0), (tip.gameObject.activeSelf, called));
        Engine.Run(0.4f);
        Assert.Equal((false, 1), (tip.gameObject.activeSelf, called));
    }

    /// <summary>
    /// Reads the material the image renders with and checks the stencil reference, comparison, read
    /// mask and write mask against the expected depth.
    /// </summary>
    static void Stencil(HoleImage image, int depth, CompareFunction compare)
    {
        Material m = image.materialForRendering;
        Assert.Equal((depth, (int)compare, depth, 0), (m.GetInt("_Stencil"), m.GetInt("_StencilComp"), m.GetInt("_StencilReadMask"), m.GetInt("_StencilWriteMask")));
    }

    /// <summary>
    /// Builds an active SoundSingleton with its own AudioSource and one clip named New_TouchButton,
    /// the name ButtonAudio is checked to play.
    /// </summary>
    static SoundSingleton Sound()
    {
        var sound = Add<SoundSingleton>("Sound");
        sound.audio = sound.gameObject.AddComponent<AudioSource>();
        sound.audioSources = new[] { AudioClip.Create("New_TouchButton", 4410, 1, 44100, false) };
        return sound;
    }

    /// <summary>
    /// Builds the panel inactive, with its tween group and description text as children. Tests
    /// expect Show to bring it up and a close to deactivate it.
    /// </summary>
    static ConfirmPanel Panel()
    {
        var panel = Add<ConfirmPanel>("Confirm", null, false);
        panel.tweenGroup = Add<Transform>("Group", panel.transform);
        panel.descTxt = Add<Text>("Desc", panel.tweenGroup);
        return panel;
    }

    /// <summary>
    /// Builds an active tip with its text as a child.
    /// </summary>
    static CityTipsItem Tip()
    {
        var tip = Add<CityTipsItem>("Tip");
        tip.tipTxt = Add<Text>("TipText", tip.transform);
        return tip;
    }
}
