/*
 * Tests drive TweenWidth through a stepped engine loop and check the rect's width after each step.
 * The first test follows a one-second tween, its finish callback, reuse of the same component and
 * a zero-length jump. The second copies widths between the tween's endpoints and the live rect.
 */
using System.Reflection;
using FENRIREX;
using UnityEngine;
using Xunit;

public class TweenTests : SceneTest
{
    static RectTransform Rect(float width)
    {
        RectTransform rect = new GameObject("Rect").AddComponent<RectTransform>();
        rect.sizeDelta = new Vector2(width, 30f);
        return rect;
    }

    // Private context-menu methods, called as the editor's menu would.
    static void Menu(TweenWidth tween, string method)
    {
        // The named methods take no arguments, so null is passed; a misspelled name makes
        // GetMethod return null and the call throw.
        typeof(TweenWidth).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tween, null);
    }

    [Fact]
    public void Begin_WidensOverDurationThenStopsAndFinishes_RestartsOnReuse_ZeroDurationJumpsToEnd()
    {
        RectTransform rect = Rect(100f);
        TweenWidth tween = TweenWidth.Begin(rect, 1f, 200);
        UITweener finishedWith = null;
        tween.onFinished.AddListener(t => finishedWith = t);
        // A quarter of a one-second tween from 100 to 200 expects 100 + 0.25 × 100 = 125.
        EngineLoop.Step(0.25f);
        Assert.Equal(125f, rect.sizeDelta.x);
        Assert.Null(finishedWith);
        EngineLoop.Step(0.75f);
        Assert.Equal(200f, rect.sizeDelta.x);
        Assert.False(tween.enabled);
        Assert.Same(tween, finishedWith);

        Assert.Same(tween, TweenWidth.Begin(rect, 1f, 300));
        // The restart begins from the current width 200 toward 300, so a quarter second gives 225.
        EngineLoop.Step(0.25f);
        Assert.Equal(225f, rect.sizeDelta.x);
        Assert.False(TweenWidth.Begin(rect, 0f, 100).enabled);
        Assert.Equal(100f, rect.sizeDelta.x);
    }

    [Fact]
    public void ContextMenus_CopyValuesBetweenEndpointsAndLiveWidth()
    {
        RectTransform rect = Rect(150f);
        TweenWidth tween = rect.gameObject.AddComponent<TweenWidth>();
        tween.SetStartToCurrentValue();
        rect.sizeDelta = new Vector2(170f, 30f);
        tween.SetEndToCurrentValue();
        Assert.Equal((150f, 170f), (tween.from, tween.to));

        // These are private, so they are reached by reflection through Menu.
        Menu(tween, "SetCurrentValueToStart");
        Assert.Equal(150f, rect.sizeDelta.x);
        Menu(tween, "SetCurrentValueToEnd");
        Assert.Equal(170f, rect.sizeDelta.x);
    }
}
