/*
 * Checks the FENRIREX helper methods against small GameObject trees built inside each test: name
 * and component searches, ancestry checks, rect containment, pivot mapping, scroll direction,
 * selection through the EventSystem, the selection colourer and the level-filtered debug log. Each
 * test relies on the SceneTest base to reset the engine loop, the log level and SelectIsAlsoHover
 * before it runs, so no state carries over between tests. Log output is checked by capturing
 * console text and searching it.
 */
using System.Collections.Generic;
using FENRIREX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class HelperTests : SceneTest
{
    [Fact]
    public void FindChildWithName_SearchesDescendantsDepthFirst()
    {
        // The tree is Root with children First and Target, and First has its own child also named
        // Target; only the direct Target gets a Canvas.
        GameObject root = new GameObject("Root");
        GameObject first = Child("First", root);
        GameObject nested = Child("Target", first);
        GameObject direct = Child("Target", root);
        direct.AddComponent<Canvas>();

        // A depth-first search goes into First before reaching the later sibling, so the nested
        // Target is returned, not the direct one.
        Assert.Same(nested, FENRIREXExtensions.FindChildWithName(root.transform, "Target"));
        // The root itself is not a candidate, only its descendants, so searching for its own name
        // finds nothing.
        Assert.Null(FENRIREXExtensions.FindChildWithName(root.transform, "Root"));
        // The nested match has no Canvas, so the search goes on to the later sibling that has one.
        Assert.Same(direct.GetComponent<Canvas>(), FENRIREXExtensions.FindChildWithName<Canvas>(root.transform, "Target"));
        // First exists but has no Canvas, so the generic overload returns null rather than falling
        // back to the GameObject.
        Assert.Null(FENRIREXExtensions.FindChildWithName<Canvas>(root.transform, "First"));
    }

    [Fact]
    public void FindChildrenWithComponent_ListsDescendantsParentFirstWithoutTheRoot()
    {
        GameObject root = new GameObject("Root");
        // This canvas sits on the root and must not appear in the result.
        Canvas rootCanvas = root.AddComponent<Canvas>();
        GameObject a = Child("A", root);
        Canvas aCanvas = a.AddComponent<Canvas>();
        Canvas aChildCanvas = Child("AChild", a).AddComponent<Canvas>();
        Child("Plain", root);
        Canvas bCanvas = Child("B", root).AddComponent<Canvas>();

        // Order is A, then A's child, then the sibling B: a parent comes before its children and
        // its children come before later siblings, while Plain is skipped for having no Canvas.
        Assert.Equal(new List<Canvas> { aCanvas, aChildCanvas, bCanvas }, root.FindChildrenWithComponent<Canvas>());
        // An object with no children gives an empty list, not null.
        Assert.Empty(new GameObject("Lonely").FindChildrenWithComponent<Canvas>());
    }

    [Fact]
    public void IsChildOf_MatchesStrictAncestorsOnly()
    {
        GameObject grandParent = new GameObject("GrandParent");
        GameObject child = Child("Child", Child("Parent", grandParent));
        GameObject unrelated = new GameObject("Unrelated");

        // A match two levels up counts, not just the direct parent.
        Assert.True(child.transform.IsChildOf(grandParent.transform));
        Assert.True(child.IsChildOf(grandParent.transform));
        // An object is not its own child.
        Assert.False(child.transform.IsChildOf(child.transform));
        // A null ancestor returns true.
        Assert.True(child.transform.IsChildOf(null));
        Assert.False(child.transform.IsChildOf(unrelated.transform));
        // The GameObject overload returns false for a null object instead of throwing.
        Assert.False(((GameObject)null).IsChildOf(grandParent.transform));
    }

    [Fact]
    public void RectContains_CountsTheEdgesInside()
    {
        Rect rect = new Rect(0, 0, 10, 10);

        // With rect spanning 0..10 on both axes, the span 2..7 lies fully inside.
        Assert.Equal(RectContainResult.Inside, rect.Contains(new Rect(2, 2, 5, 5)));
        // The span 5..15 crosses the right and top edges, so it overlaps only in part.
        Assert.Equal(RectContainResult.Partial, rect.Contains(new Rect(5, 5, 10, 10)));
        Assert.Equal(RectContainResult.Outside, rect.Contains(new Rect(20, 20, 5, 5)));
        // The y span 2..7 fits, but the x span 20..25 lies past 10, so one axis alone is enough to
        // make it Outside.
        Assert.Equal(RectContainResult.Outside, rect.Contains(new Rect(20, 2, 5, 5)));
        // A rect spanning -5..15 encloses the whole target, yet the result is Partial, not Inside.
        Assert.Equal(RectContainResult.Partial, rect.Contains(new Rect(-5, -5, 20, 20)));
    }

    [Fact]
    public void PivotEnumUtil_MapsTheNinePointsBothWays()
    {
        // Each enum value must survive the round trip to a point and back.
        foreach (PivotEnum pivot in System.Enum.GetValues(typeof(PivotEnum)))
        {
            Vector2 point = PivotEnumUtil.EnumToPivot(pivot);
            Assert.Equal(pivot, PivotEnumUtil.PivotToEnum(point));
        }
        // In this mapping TopLeft is (-1, -1) and BottomRight is (1, 1), so the range is -1..1 and
        // y grows downward.
        Assert.Equal(new Vector2(-1f, -1f), PivotEnumUtil.EnumToPivot(PivotEnum.TopLeft));
        Assert.Equal(new Vector2(1f, 1f), PivotEnumUtil.EnumToPivot(PivotEnum.BottomRight));
        // (0.9, -1) lies next to TopRight's (1, -1) but is not one of the nine exact points, and
        // it maps to Center rather than to its nearest point.
        Assert.Equal(PivotEnum.Center, PivotEnumUtil.PivotToEnum(new Vector2(0.9f, -1f)));
    }

    [Fact]
    public void GetDirection_FollowsTheEnabledAxes()
    {
        ScrollRect scrollRect = new GameObject("Scroll").AddComponent<ScrollRect>();
        var cases = new[]
        {
            (true, false, ScrollRectDirection.Horizontal),
            (false, true, ScrollRectDirection.Vertical),
            (true, true, ScrollRectDirection.Both),
            (false, false, ScrollRectDirection.None),
        };

        // Each row sets both axis flags and expects the matching direction.
        foreach (var (horizontal, vertical, direction) in cases)
        {
            scrollRect.horizontal = horizontal;
            scrollRect.vertical = vertical;
            Assert.Equal(direction, scrollRect.GetDirection());
        }
    }

    [Fact]
    public void UGUIUtil_SelectsThroughTheEventSystem()
    {
        GameObject button = new GameObject("Button");

        // With no EventSystem, the call logs a message and nothing becomes selected, so the
        // following checks are false.
        string log = Log(() => UGUIUtil.SetSelectedGameObject(button));
        Assert.Contains("EventSystem.current == null", log);
        Assert.False(UGUIUtil.IsAnythingSelected());
        Assert.False(UGUIUtil.IsSelected(button));

        new GameObject("EventSystem").AddComponent<EventSystem>();
        // IsSelected(null) is true while nothing is selected, since the current selection is null.
        Assert.True(UGUIUtil.IsSelected(null));
        UGUIUtil.SetSelectedGameObject(button);

        Assert.Same(button, EventSystem.current.currentSelectedGameObject);
        Assert.True(UGUIUtil.IsAnythingSelected());
        Assert.True(UGUIUtil.IsSelected(button));
    }

    [Fact]
    public void SelectionColourer_GivesTheRendererItsSelectedColourWhenTheEventSystemSelectsIt()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject image = new GameObject("Image");
        TSSelectionColourer colourer = image.AddComponent<TSSelectionColourer>();
        colourer.selectionObject = image.AddComponent<CanvasRenderer>();
        colourer.selectedColor = Color.red;

        // Selecting through UGUIUtil goes through the EventSystem, which calls the colourer's
        // OnSelect and sets the CanvasRenderer colour.
        UGUIUtil.SetSelectedGameObject(image);

        Assert.Equal(Color.red, colourer.selectionObject.GetColor());
        // A colourer with no selectionObject, given null event data, must not throw.
        new GameObject("Plain").AddComponent<TSSelectionColourer>().OnSelect(null);
    }

    [Fact]
    public void FENRIREXDebug_ShowsWhatTheLevelAllows()
    {
        // Makes one call of each kind so each level can be checked against the same set of
        // messages.
        string Messages()
        {
            return Log(() =>
            {
                FENRIREXDebug.Log("plain");
                FENRIREXDebug.LogWarning("warning");
                FENRIREXDebug.LogWarning("warning with context", new GameObject("Context"));
                FENRIREXDebug.LogError("error");
            });
        }

        // None hides everything, errors included.
        FENRIREXDebug.LogLevel = DebugLogLevels.None;
        Assert.Equal("", Messages());

        // Normal hides plain messages but keeps warnings and errors.
        FENRIREXDebug.LogLevel = DebugLogLevels.Normal;
        string normal = Messages();
        Assert.DoesNotContain("plain", normal);
        // The newline right after the text separates the context-free warning from the longer one
        // with context.
        Assert.Contains("Warning: warning\n", normal);
        Assert.Contains("Warning: warning with context", normal);
        Assert.Contains("Error: error", normal);

        // All adds plain messages on top of what Normal shows.
        FENRIREXDebug.LogLevel = DebugLogLevels.All;
        Assert.Contains("plain", Messages());
    }
}
