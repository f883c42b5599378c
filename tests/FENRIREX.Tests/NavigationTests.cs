/*
 * Drives TSNavigationController through pushes and pops, animated and not, and checks the stack,
 * which views are shown and the raycaster state. The constructor builds one canvas with a
 * GraphicRaycaster and three TSViewController children, of which only the root is shown, then a
 * controller rooted at that view. Animated calls advance only when Frames steps the engine loop,
 * and AssertSettled checks that the controller has left its transition and turned the raycaster
 * back on. Several tests push one navigation controller onto another and pop it back out.
 */
using System;
using FENRIREX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class NavigationTests : SceneTest
{
    private readonly Canvas canvas;
    private readonly GraphicRaycaster raycaster;
    private readonly TSViewController root;
    private readonly TSViewController a;
    private readonly TSViewController b;
    /// <summary>
    /// The outer controller. Its NavigationStack never holds the root, so an empty stack means only
    /// the root view remains.
    /// </summary>
    private readonly TSNavigationController nav;

    public NavigationTests()
    {
        GameObject canvasObject = new GameObject("Canvas");
        canvas = canvasObject.AddComponent<Canvas>();
        raycaster = canvasObject.AddComponent<GraphicRaycaster>();
        root = View("Root", true);
        a = View("A", false);
        b = View("B", false);
        nav = Navigation(root);
    }

    private TSViewController View(string name, bool shown)
    {
        // The CanvasGroup read below is not added here, so the test relies on TSViewController
        // already carrying one.
        TSViewController view = Child(name, canvas.gameObject).AddComponent<TSViewController>();
        // Hidden views start inactive with alpha 0, the same state AssertHidden checks.
        if (!shown)
        {
            view.GetComponent<CanvasGroup>().alpha = 0f;
            view.gameObject.SetActive(false);
        }
        return view;
    }

    // As a loaded scene: fields set while inactive, so Awake links the root to the controller.
    private TSNavigationController Navigation(TSViewController rootView)
    {
        GameObject navigationObject = new GameObject("Navigation");
        navigationObject.SetActive(false);
        TSNavigationController controller = navigationObject.AddComponent<TSNavigationController>();
        controller.rootViewController = rootView;
        SetSerialized(controller, "canvas", canvas);
        navigationObject.SetActive(true);
        return controller;
    }

    private static void AssertShown(TSViewController view)
    {
        CanvasGroup group = view.GetComponent<CanvasGroup>();
        Assert.True(view.gameObject.activeSelf);
        Assert.Equal(1f, group.alpha);
        // Shown also means the group accepts input, not just that it is visible.
        Assert.True(group.interactable);
    }

    private static void AssertHidden(TSViewController view)
    {
        Assert.False(view.gameObject.activeSelf);
        Assert.Equal(0f, view.GetComponent<CanvasGroup>().alpha);
    }

    private void AssertSettled(params TSBaseViewController[] stack)
    {
        // Compared as sequences, bottom to top, without the root.
        Assert.Equal(stack, nav.NavigationStack);
        Assert.False(nav.IsInTransition);
        Assert.True(raycaster.enabled);
    }

    [Fact]
    public void PushViewController_Animated_ShowsViewOverFramesWithRaycasterOff()
    {
        nav.PushViewController(a);
        // After one 0.1 second frame the transition is running: the raycaster is off and the root
        // is mid-fade.
        Frames(1);

        Assert.True(nav.IsInTransition);
        Assert.False(raycaster.enabled);
        Assert.InRange(root.GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);

        // Ten more frames finish the fade, after which a is on the stack and the root is hidden.
        Frames(10);

        AssertSettled(a);
        AssertShown(a);
        AssertHidden(root);
    }

    [Fact]
    public void Pops_NotAnimated_ShowTheViewReturnedTo()
    {
        // Non-animated calls finish at once, so no frames are stepped before checking.
        nav.PushViewController(a, false);
        nav.PopViewController(false);
        AssertSettled();
        AssertShown(root);
        AssertHidden(a);

        nav.PushViewController(a, false);
        nav.PushViewController(b, false);
        // From the stack [a, b], popping to the root empties it and shows the root.
        nav.PopToRootViewController(false);
        AssertSettled();
        AssertShown(root);
        AssertHidden(b);

        nav.PushViewController(a, false);
        // Replaces a with b in one step, leaving the stack as [b].
        nav.PopAndPushViewController(b, false);
        AssertSettled(b);
        AssertShown(b);
        AssertHidden(a);

        nav.PopAndPushViewController(a, false);
        nav.PushViewController(b, false);
        // The stack goes [b], then [a], then [a, b], then back to [a].
        nav.PopToViewController(a, false);
        AssertSettled(a);
        AssertShown(a);
        AssertHidden(b);
    }

    [Fact]
    public void Push_DuringAnimatedTransition_IsQueuedAndRunsAfterIt()
    {
        nav.PushViewController(a);
        // This push arrives while the first is still animating, so it waits.
        nav.PushViewController(b);
        Frames(1);
        // The stack changes only when a transition ends, so after one frame even a is not on it
        // yet.
        Assert.Empty(nav.NavigationStack);

        // Twenty frames are enough for both transitions to run one after the other.
        Frames(20);

        AssertSettled(a, b);
        AssertShown(b);
        AssertHidden(a);
    }

    [Fact]
    public void Push_DuringAnimatedTransitionWithoutQueueing_IsRefusedWithError()
    {
        // With queueing off, a push during a transition is dropped and an error is logged.
        nav.allowTransitionQueueing = false;
        nav.PushViewController(a);

        Assert.Contains("Error: Cannot start transition during another transition!", Log(() => nav.PushViewController(b)));
        Frames(20);
        AssertSettled(a);
        // The refused push never runs, so b stays hidden.
        AssertHidden(b);
    }

    [Fact]
    public void PushNavigationController_ThenItsPopNavigationController_ShowsNestedRootThenOuterTopAgain()
    {
        TSViewController nestedRoot = View("NestedRoot", false);
        TSNavigationController nested = Navigation(nestedRoot);

        // The outer stack holds the nested controller itself, and what shows is the nested
        // controller's root view.
        nav.PushNavigationController(nested, true, false);
        AssertSettled(nested);
        AssertShown(nestedRoot);
        AssertHidden(root);

        // Popping from the nested side removes it from the outer stack and clears its link to the
        // outer controller.
        nested.PopNavigationController(false);
        AssertSettled();
        AssertShown(root);
        AssertHidden(nestedRoot);
        Assert.Null(nested.NavigationController);
    }

    [Fact]
    public void PushNavigationController_Animated_QueuesOuterPushUntilItEnds()
    {
        TSViewController nestedRoot = View("NestedRoot", false);
        TSNavigationController nested = Navigation(nestedRoot);

        nav.PushNavigationController(nested, true);
        nav.PushViewController(a);
        Assert.True(nav.IsInTransition);
        // The outer push waits behind the animated nested push, so nothing is on the stack yet.
        Assert.Empty(nav.NavigationStack);

        Frames(20);

        AssertSettled(nested, a);
        AssertShown(a);
        AssertHidden(nestedRoot);
    }

    [Fact]
    public void PushNavigationController_QueuedDuringTransition_KeepsItsSettings()
    {
        TSViewController nestedRoot = View("NestedRoot", false);
        TSNavigationController nested = Navigation(nestedRoot);

        nav.PushViewController(a);
        // Queued behind a's push, this call still runs with its own arguments once a's transition
        // ends.
        nav.PushNavigationController(nested, true, false);
        Frames(20);

        AssertSettled(a, nested);
        AssertShown(nestedRoot);
        AssertHidden(a);
    }

    [Fact]
    public void PopNavigationController_FreesItsViewsThenRunsWhatWasQueuedOnIt()
    {
        TSNavigationController nested = Navigation(View("NestedRoot", false));
        nav.PushNavigationController(nested, true, false);
        // The nested controller now holds a above its own root.
        nested.PushViewController(a, false);

        nested.PopNavigationController();
        // This push on the nested controller waits for its pop to finish.
        nested.PushViewController(b, false);
        Frames(20);
        // a is gone and b is there, so the pop released a before the queued push ran.
        Assert.Equal(new TSBaseViewController[] { b }, nested.NavigationStack);

        nav.PushViewController(a, false);
        // a can join the outer stack without the already-on-stack warning, which shows it was
        // released.
        AssertSettled(a);
    }

    [Fact]
    public void BackKey_PopsTopViewOrWarnsWithOnlyTheRoot()
    {
        nav.PushViewController(a, false);
        // A step with Escape held pops the top view as an animated pop.
        EngineLoop.Step(0.1f, KeyCode.Escape);
        Frames(10);
        AssertSettled();
        AssertShown(root);
        AssertHidden(a);

        // With only the root left, Escape logs this warning and changes nothing.
        Assert.Contains("Warning: Attempting to pop viewController with nothing on the stack!",
            Log(() => EngineLoop.Step(0.1f, KeyCode.Escape)));
        AssertSettled();
        AssertShown(root);
    }

    [Fact]
    public void BackKey_WithNestedControllerPushed_PopsItOnceWithoutWarning()
    {
        TSViewController nestedRoot = View("NestedRoot", false);
        nav.PushNavigationController(Navigation(nestedRoot), true, false);

        // The nested controller holds only its own root, so Escape pops the whole nested
        // controller from the outer stack, with no warning logged.
        Assert.Empty(Log(() =>
        {
            EngineLoop.Step(0.1f, KeyCode.Escape);
            Frames(10);
        }));
        AssertSettled();
        AssertShown(root);
        AssertHidden(nestedRoot);
    }

    [Fact]
    public void WrongPushesAndPops_WarnAndLeaveStackUnchangedOutOfTransition()
    {
        nav.PushViewController(a, false);
        (Action, string)[] wrongs =
        {
            (() => nav.PushViewController(null), "Attempting to push null viewController!"),
            (() => nav.PushViewController(a), "Pushed viewController is already on the stack!"),
            (() => nav.PopToViewController(b), "this view controller is not found on the stack!"),
        };
        foreach ((Action wrong, string warning) in wrongs)
        {
            Assert.Contains(warning, Log(wrong));
            // After each refused call the stack is still [a] and no transition is running.
            AssertSettled(a);
            AssertShown(a);
        }
    }
}
