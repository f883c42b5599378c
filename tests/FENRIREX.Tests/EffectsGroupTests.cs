/*
 * Exercises TSEffectsGroup on the stub engine. Most tests build a target RectTransform 100 wide,
 * an inactive prefab whose TweenWidth moves width from 100 to 200 over 0.5 s, and a group that
 * plays that prefab as an entry. They then drive frames and check the width and how often
 * onFinished fired. The asserted widths fit 0.1 s frames and a linear tween, which gives 20 per
 * frame in either direction. The cases cover which events play which direction, replay rules,
 * start delays, media entries, inactive targets, and turning the target or the group off.
 */
using System;
using System.Collections.Generic;
using AnimationOrTween;
using FENRIREX;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using T = FENRIREX.TSEffectsGroup.CustomEventTriggerType;

public class EffectsGroupTests : SceneTest
{
    /// <summary>
    /// The stub's PointerEventData ignores its event system, so null works and this one instance
    /// serves every call.
    /// </summary>
    static readonly PointerEventData Pointer = new PointerEventData(null);
    /// <summary>
    /// Counts onFinished calls from every group made by Group. xUnit makes a new instance of the
    /// test class for each test, so it starts at 0 every time.
    /// </summary>
    int finished;

    static RectTransform Target()
    {
        // AddComponent<RectTransform> replaces the plain Transform the new object came with, and
        // the width of 100 equals the tween's from value.
        RectTransform rect = new GameObject("Target").AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(100f, 30f);
        return rect;
    }

    // A prefab kept inactive, carrying a TweenWidth 100 -> 200 over 0.5 s.
    static TSTweenFab Fab()
    {
        GameObject fab = new GameObject("WidenFab");
        // Deactivated before its components are added, so none of them gets Awake or OnEnable
        // here, and the frame loop skips their Start and Update.
        fab.SetActive(false);
        TSTweenFab tweenFab = fab.AddComponent<TSTweenFab>();
        TweenWidth widen = fab.AddComponent<TweenWidth>();
        widen.from = 100f;
        widen.to = 200f;
        widen.duration = 0.5f;
        return tweenFab;
    }

    static TSPlayableTweenObject Entry(TSTweenFab fab)
    {
        TSPlayableTweenObject entry = new TSPlayableTweenObject();
        SetSerialized(entry, "tweenFab", fab);
        return entry;
    }

    TSEffectsGroup Group(RectTransform target, GameObject host, params TSPlayableTweenObject[] tweens)
    {
        // With host null the group sits on the target itself; otherwise it sits on its own object.
        // AddComponent already runs the group's Awake and OnEnable, so tweenTarget and tweens are
        // in place only by its Start, which comes with the first frame.
        TSEffectsGroup group = (host ?? target.gameObject).AddComponent<TSEffectsGroup>();
        group.tweenTarget = target.gameObject;
        SetSerialized(group, "tweens", new List<TSPlayableTweenObject>(tweens));
        group.onFinished.AddListener(() => finished++);
        return group;
    }

    // Builds a fresh group, delivers one event after its first frame and tells which way its target's width then moves.
    char Played(T trigger, bool alsoPlayReverse, Action<TSEffectsGroup> deliver)
    {
        RectTransform target = Target();
        TSEffectsGroup group = Group(target, null, Entry(Fab()));
        group.triggerCondition = trigger;
        group.alsoPlayReverse = alsoPlayReverse;
        // Lets Start run before the event arrives.
        Frames(1);
        deliver(group);
        // The width is compared across the third frame after the event, while a play it started is
        // still short of the tween's 0.5 s end.
        Frames(2);
        float before = target.sizeDelta.x;
        Frames(1);
        return target.sizeDelta.x > before ? 'F' : target.sizeDelta.x < before ? 'R' : '.';
    }

    [Fact]
    public void PointerEnterWidensTargetAndFinishesOnce_PointerExitNarrowsItBack()
    {
        RectTransform target = Target();
        TSEffectsGroup group = Group(target, null, Entry(Fab()));
        group.triggerCondition = T.OnHoverEnter;
        group.alsoPlayReverse = true;
        Frames(1);
        // One frame after the enter, width has moved by 0.1 / 0.5 of 100, to 120.
        group.OnPointerEnter(Pointer);
        Frames(1);
        Assert.Equal(120f, target.sizeDelta.x, 3);
        // Eight more frames pass the tween's end, so width rests at 200 and onFinished has fired
        // once.
        Frames(8);
        Assert.Equal((200f, 1), (target.sizeDelta.x, finished));
        // With alsoPlayReverse the exit plays the tween back: 180 after one frame, then 100 and a
        // second onFinished after eight more.
        group.OnPointerExit(Pointer);
        Frames(1);
        Assert.Equal(180f, target.sizeDelta.x, 3);
        Frames(8);
        Assert.Equal((100f, 2), (target.sizeDelta.x, finished));
    }

    // Columns: enter, exit, down, up, click, begin drag, drop, select, deselect; F forward, R reverse, . nothing.
    [Theory]
    [InlineData(T.Manual, true, false, ".........")]
    [InlineData(T.OnClick, true, false, "....F....")]
    [InlineData(T.OnHoverEnter, true, false, "FR.......")]
    [InlineData(T.OnHoverEnter, true, true, "FR.....FR")]
    [InlineData(T.OnHoverEnter, false, true, "F......F.")]
    [InlineData(T.OnHoverExit, true, false, "RF.......")]
    [InlineData(T.OnHoverExit, false, false, ".F.......")]
    [InlineData(T.OnPress, true, false, "..FR.....")]
    [InlineData(T.OnPress, false, false, "..F......")]
    [InlineData(T.OnRelease, true, false, "..RF.....")]
    [InlineData(T.OnRelease, false, false, "...F.....")]
    [InlineData(T.OnSelect, true, false, ".......FR")]
    [InlineData(T.OnSelect, false, false, ".......F.")]
    [InlineData(T.OnDeselect, true, false, ".......RF")]
    [InlineData(T.OnDeselect, false, false, "........F")]
    [InlineData(T.OnDeselect, true, true, ".......RF")]
    [InlineData(T.OnDeselect, false, true, "........F")]
    [InlineData(T.OnDrag, true, false, ".....FR..")]
    [InlineData(T.OnDrag, false, false, ".....F...")]
    [InlineData(T.OnDrop, true, false, ".....RF..")]
    [InlineData(T.OnDrop, false, false, "......F..")]
    public void EventsPlayGroupsInTheirTriggersDirection(T trigger, bool alsoPlayReverse, bool selectIsAlsoHover, string expected)
    {
        // A static setting, set for each row before any group exists. With it on, OnHoverEnter
        // plus alsoPlayReverse gives "FR.....FR", because select and deselect act like enter and
        // exit. The OnDeselect rows read the same either way.
        TSEffectsGroup.SelectIsAlsoHover = selectIsAlsoHover;
        // Select and deselect receive the shared PointerEventData, which is a BaseEventData.
        Action<TSEffectsGroup>[] events =
        {
            g => g.OnPointerEnter(Pointer), g => g.OnPointerExit(Pointer), g => g.OnPointerDown(Pointer),
            g => g.OnPointerUp(Pointer), g => g.OnPointerClick(Pointer), g => g.OnBeginDrag(Pointer),
            g => g.OnDrop(Pointer), g => g.OnSelect(Pointer), g => g.OnDeselect(Pointer)
        };
        // Played builds a fresh group for each event, so the columns do not affect each other. For
        // example, OnPress with alsoPlayReverse gives F for down and R for up: "..FR.....".
        Assert.Equal(expected, string.Concat(Array.ConvertAll(events, e => Played(trigger, alsoPlayReverse, e))));
    }

    [Fact]
    public void PlayOnStartPlaysByItself_ManualPlaysOnPlay()
    {
        // PlayOnStart plays forward with no event at all, while a Manual group runs only on Play,
        // and Play(false) runs it in reverse.
        Assert.Equal('F', Played(T.PlayOnStart, false, g => { }));
        Assert.Equal('R', Played(T.Manual, false, g => g.Play(false)));
    }

    [Fact]
    public void GroupsOnOneTargetWithOneFabShareOneCopy()
    {
        RectTransform target = Target();
        TSTweenFab fab = Fab();
        Group(target, null, Entry(fab));
        // The second group lives on its own object but shares the target and the fab. After the
        // first frame the target has a single child, one copy of the fab for both groups.
        TSEffectsGroup second = Group(target, new GameObject("Host"), Entry(fab));
        Frames(1);
        Assert.Equal(1, target.childCount);
        // Only the played group's finish counts: width 200 and one onFinished after seven frames.
        second.Play(true);
        Frames(7);
        Assert.Equal((200f, 1), (target.sizeDelta.x, finished));
    }

    [Theory]
    [InlineData(TSEffectsGroup.ResetOnPlay.RestartTween, 120f, 120f)]
    [InlineData(TSEffectsGroup.ResetOnPlay.ContinueFromCurrent, 180f, 200f)]
    [InlineData(TSEffectsGroup.ResetOnPlay.RestartIfNotPlaying, 180f, 120f)]
    public void PlayAgainMidwayAndAfterEndFollowsOnActivation(TSEffectsGroup.ResetOnPlay rule, float midway, float afterEnd)
    {
        RectTransform target = Target();
        TSEffectsGroup group = Group(target, null, Entry(Fab()));
        group.onActivation = rule;
        group.Play(true);
        Frames(3);
        // Three frames in, width is 160 when Play comes again. RestartTween goes back to 100 and
        // shows 120 a frame later. The other two rules carry on to 180; RestartIfNotPlaying does
        // so because the tween is still running.
        group.Play(true);
        Frames(1);
        Assert.Equal(midway, target.sizeDelta.x, 3);
        Frames(6);
        // After six more frames the tween has ended at 200. RestartTween and RestartIfNotPlaying
        // start over at 120, while ContinueFromCurrent stays at 200.
        group.Play(true);
        Frames(1);
        Assert.Equal(afterEnd, target.sizeDelta.x, 3);
    }

    [Fact]
    public void DelayedEntryPlaysOnceItsDelayPassesInScaledOrUnscaledTime()
    {
        // Each 0.1 s frame adds 0.05 s of scaled time and 0.1 s of unscaled time.
        Time.timeScale = 0.5f;
        RectTransform scaledTarget = Target(), unscaledTarget = Target();
        TSPlayableTweenObject scaled = Entry(Fab()), unscaled = Entry(Fab());
        SetSerialized(scaled, "startDelay", 0.22f);
        SetSerialized(unscaled, "startDelay", 0.22f);
        SetSerialized(unscaled, "unscaledTime", true);
        Group(scaledTarget, null, scaled).Play(true);
        Group(unscaledTarget, null, unscaled).Play(true);
        // At 0.2 s the unscaled entry's 0.22 s delay is not yet over, so nothing moves or
        // finishes.
        Frames(2);
        Assert.Equal((100f, 0), (unscaledTarget.sizeDelta.x, finished));
        // At 0.4 s the unscaled delay is past, while scaled time is only 0.2, still short of 0.22.
        Frames(2);
        Assert.True(unscaledTarget.sizeDelta.x > 100f);
        Assert.Equal(100f, scaledTarget.sizeDelta.x);
        // Scaled time reaches 0.3, past the delay.
        Frames(2);
        Assert.True(scaledTarget.sizeDelta.x > 100f);
    }

    [Fact]
    public void MediaEntriesPlayForwardFinishOnlyWhenStoppedAndReverseStopsOrRewinds()
    {
        GameObject host = new GameObject("Media");
        AudioSource audio = host.AddComponent<AudioSource>();
        // 25 samples at 100 Hz make a 0.25 s clip; the animation lasts 0.45 s and the particles
        // 0.65 s.
        audio.clip = AudioClip.Create("Clip", 25, 1, 100, false);
        Animation animation = host.AddComponent<Animation>();
        animation.AddClip(new AnimationClip { length = 0.45f }, "Pop");
        ParticleSystem particles = host.AddComponent<ParticleSystem>();
        ParticleSystem.MainModule main = particles.main;
        main.duration = 0.65f;
        TSPlayableAnimationObject animationEntry = new TSPlayableAnimationObject();
        SetSerialized(animationEntry, "animation", animation);
        SetSerialized(animationEntry, "clipName", "Pop");
        TSPlayableAudioObject audioEntry = new TSPlayableAudioObject();
        SetSerialized(audioEntry, "audioSource", audio);
        TSPlayableParticleSystemObject particleEntry = new TSPlayableParticleSystemObject();
        SetSerialized(particleEntry, "particleSystem", particles);

        // One group per entry, each finishing in the first frame its medium has stopped.
        (string list, object entries, int stopFrame)[] cases =
        {
            ("audios", new List<TSPlayableAudioObject> { audioEntry }, 3),
            ("animations", new List<TSPlayableAnimationObject> { animationEntry }, 6),
            ("particleSystems", new List<TSPlayableParticleSystemObject> { particleEntry }, 7)
        };
        int[] done = new int[3];
        TSEffectsGroup[] groups = new TSEffectsGroup[3];
        for (int i = 0; i < 3; i++)
        {
            // A copy for each iteration, since the lambda would otherwise capture the single loop
            // variable i and read 3 when it runs.
            int k = i;
            groups[i] = host.AddComponent<TSEffectsGroup>();
            // Puts the entry list into the group field named by list.
            SetSerialized(groups[i], cases[i].list, cases[i].entries);
            groups[i].onFinished.AddListener(() => done[k]++);
            groups[i].Play(true);
        }
        // Play(true) starts each medium at once, before any frame.
        Assert.True(audio.isPlaying && animation.isPlaying && particles.IsAlive());
        // With 0.1 s steps, the audio stops playing at 0.3 s (frame 3) and the particles die at
        // 0.7 s (frame 7). The animation ends in frame 5's Tick, which runs after every Update, so
        // its group sees this only in frame 6.
        for (int frame = 1; frame <= 8; frame++)
        {
            EngineLoop.Step(0.1f);
            Assert.Equal(Array.ConvertAll(cases, c => frame >= c.stopFrame ? 1 : 0), done);
        }

        Array.ForEach(groups, g => g.Play(true));
        EngineLoop.Step(0.1f);
        // Reversing after one forward frame stops the audio and particles outright, while the
        // animation plays backwards from its end, at time 0.45 and speed -1.
        Array.ForEach(groups, g => g.Play(false));
        Assert.False(audio.isPlaying || particles.IsAlive());
        Assert.True(animation.isPlaying);
        Assert.Equal((0.45f, -1f), (animation["Pop"].time, animation["Pop"].speed));
    }

    [Theory]
    [InlineData(EnableCondition.DoNothing, false, 1, 100f)]
    [InlineData(EnableCondition.EnableThenPlay, true, 0, 120f)]
    [InlineData(EnableCondition.PlayAnyway, false, 0, 120f)]
    public void PlayOnInactiveTargetFollowsIfTargetDisabledOnPlay(EnableCondition condition, bool activeAfterPlay, int finishedAtOnce, float widthOnceActive)
    {
        RectTransform target = Target();
        // The group sits on its own Host, so it keeps running while the target is inactive.
        TSEffectsGroup group = Group(target, new GameObject("Host"), Entry(Fab()));
        group.ifTargetDisabledOnPlay = condition;
        // Inactive before the group's Start, so the fab's copy is made under an inactive target.
        target.gameObject.SetActive(false);
        Frames(1);
        // DoNothing leaves the target off and finishes at once, so the width is still 100 after
        // reactivation. EnableThenPlay turns the target on and plays. PlayAnyway plays while the
        // target stays off, and one frame after it is turned on the width is 120.
        group.Play(true);
        Assert.Equal((activeAfterPlay, finishedAtOnce), (target.gameObject.activeSelf, finished));
        target.gameObject.SetActive(true);
        Frames(1);
        Assert.Equal(widthOnceActive, target.sizeDelta.x, 3);
    }

    [Fact]
    public void DisableAfterForwardDeactivatesTargetWhenForwardTweensEnd_OrAtOnceWithoutTweens()
    {
        RectTransform target = Target(), bare = Target();
        TSEffectsGroup group = Group(target, new GameObject("Host"), Entry(Fab()));
        // A group with no entries, so DisableAfterForward has nothing to wait for.
        TSEffectsGroup empty = Group(bare, new GameObject("Host"));
        group.whenFinished = empty.whenFinished = DisableCondition.DisableAfterForward;
        empty.Play(true);
        // Without tweens, the target goes inactive within Play itself.
        Assert.False(bare.gameObject.activeSelf);
        group.Play(true);
        Frames(4);
        // At 0.4 s, short of the 0.5 s tween, the target is still active; by 0.7 s the forward
        // tween has ended and the target is off.
        Assert.True(target.gameObject.activeSelf);
        Frames(3);
        Assert.False(target.gameObject.activeSelf);

        target.gameObject.SetActive(true);
        group.Play(false);
        Frames(7);
        // A reverse play does not deactivate the target, even after it ends.
        Assert.True(target.gameObject.activeSelf);
    }

    [Fact]
    public void DisablingPlayingGroupFinishesIt_ResetTweensManualPutsTargetBackAtStart()
    {
        RectTransform target = Target();
        TSEffectsGroup group = Group(target, new GameObject("Host"), Entry(Fab()));
        group.Play(true);
        Frames(2);
        group.enabled = false;
        // Checked with no frame in between, so disabling the playing group fires onFinished right
        // away.
        Assert.Equal(1, finished);
        // Puts the width back to the tween's start of 100 while the group stays disabled.
        group.ResetTweensManual();
        Frames(2);
        Assert.Equal(100f, target.sizeDelta.x);
    }
}
