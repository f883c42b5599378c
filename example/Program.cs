/*
 * Does the host's part for the library on the stand-in engine: builds a small scene, steps frames,
 * delivers the back key and pointer events, and prints what the library did.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FENRIREX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    static TSNavigationController navigation;
    static TSViewController rootView;
    static TSViewController secondView;
    static RectTransform button;

    public static void Main()
    {
        GameObject canvasObject = new GameObject("Canvas");
        Canvas canvas = canvasObject.AddComponent<Canvas>();
        canvasObject.AddComponent<GraphicRaycaster>();
        new GameObject("EventSystem").AddComponent<EventSystem>();

        rootView = AddChild("RootView", canvasObject).AddComponent<TSViewController>();
        secondView = AddChild("SecondView", canvasObject).AddComponent<TSViewController>();
        // The second view starts hidden and inactive; StartTransitionIn activates it again, and
        // its fade begins from this alpha of 0.
        secondView.GetComponent<CanvasGroup>().alpha = 0f;
        secondView.gameObject.SetActive(false);

        // A scene sets these in the editor; Awake reads rootViewController, so the object is
        // activated only once they are set.
        GameObject navigationObject = new GameObject("Navigation");
        navigationObject.SetActive(false);
        navigation = navigationObject.AddComponent<TSNavigationController>();
        navigation.rootViewController = rootView;
        SetSerialized(navigation, "canvas", canvas);
        navigationObject.SetActive(true);

        // The fab is a prefab: kept out of the running scene, copied under the button by the group.
        GameObject fab = new GameObject("WidenFab");
        fab.SetActive(false);
        fab.AddComponent<TSTweenFab>();
        TweenWidth widen = fab.AddComponent<TweenWidth>();
        // The start value matches the button's width of 100, which is set below.
        widen.from = 100f;
        widen.to = 200f;
        widen.duration = 0.5f;

        GameObject buttonObject = AddChild("Button", rootView.gameObject);
        button = buttonObject.AddComponent<RectTransform>();
        button.sizeDelta = new Vector2(100f, 30f);
        TSEffectsGroup hover = buttonObject.AddComponent<TSEffectsGroup>();
        hover.triggerCondition = TSEffectsGroup.CustomEventTriggerType.OnHoverEnter;
        hover.alsoPlayReverse = true;
        TSPlayableTweenObject entry = new TSPlayableTweenObject();
        SetSerialized(entry, "tweenFab", fab.GetComponent<TSTweenFab>());
        SetSerialized(hover, "tweens", new List<TSPlayableTweenObject> { entry });
        hover.onFinished.AddListener(() => Console.WriteLine("  button effects group: onFinished"));

        Console.WriteLine("Start");
        Frames(1);

        Console.WriteLine("Push SecondView (animated)");
        navigation.PushViewController(secondView);
        // Six frames of 0.1 s outlast the default 0.25 s transitionTime, so any fade the push
        // started has ended before the back key, which HandleInput ignores during a transition.
        Frames(6);

        Console.WriteLine("Back key");
        // This step carries Escape, the key TSViewController.HandleInput treats as back; it is
        // stepped outside Frames, so its state is printed separately below.
        EngineLoop.Step(0.1f, KeyCode.Escape);
        Print();
        Frames(5);

        Console.WriteLine("Pointer enters the button");
        // The handler is called directly instead of through a raycast, with event data built on
        // the current EventSystem.
        hover.OnPointerEnter(new PointerEventData(EventSystem.current));
        // A 0.5 s duration at 0.1 s per frame gives steps of 0.2 in UITweener.Update, so the
        // widening ends within five frames and the sixth frame prints the final width.
        Frames(6);

        Console.WriteLine("Pointer leaves the button");
        hover.OnPointerExit(new PointerEventData(EventSystem.current));
        Frames(7);
    }

    static GameObject AddChild(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // Parenting puts the views under the canvas and the button under rootView in the transform
        // hierarchy.
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Scene loading sets serialized private fields; this does the same.
    static void SetSerialized(object target, string field, object value)
    {
        // With these flags, GetField finds only private fields declared on the object's own
        // runtime type, not private fields of its base classes; an unknown name gives null, and
        // SetValue then throws a NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each frame moves the clock on by 0.1 s, so t in the printout rises in tenths.
            EngineLoop.Step(0.1f);
            Print();
        }
    }

    static void Print()
    {
        string stack = string.Join(", ", navigation.NavigationStack.Select(view => view.name));
        // Alphas are rounded to two places and the width to whole units, enough to follow the
        // fades and the widening frame by frame.
        Console.WriteLine("  t={0:0.0}s stack=[{1}] top={2} rootView alpha={3:0.00} secondView alpha={4:0.00} button width={5:0}",
            Time.time, stack, navigation.TopViewController.name, rootView.GetComponent<CanvasGroup>().alpha,
            secondView.GetComponent<CanvasGroup>().alpha, button.sizeDelta.x);
    }
}
