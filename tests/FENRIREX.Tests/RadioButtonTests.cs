/*
 * Checks that TSRadioButton instances sharing a TSRadioButtonGroup and a Unity ToggleGroup act as
 * radio buttons: turning one on turns the others off, and the group tracks which one is on. The
 * Button helper wires each toggle's change event to the button and records, in a list, every value
 * the button passes on.
 */
using System.Collections.Generic;
using FENRIREX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RadioButtonTests : SceneTest
{
    private static TSRadioButton Button(GameObject parent, TSRadioButtonGroup group, ToggleGroup toggles, List<bool> seen)
    {
        TSRadioButton button = Child("button", parent).AddComponent<TSRadioButton>();
        button.toggle = button.GetComponent<Toggle>();
        button.buttonGroup = group;
        button.toggle.group = toggles;
        // Without this listener the button never sees its toggle change.
        button.toggle.onValueChanged.AddListener(button.OnValueChanged);
        button.onValueChanged = seen.Add;
        return button;
    }

    [Fact]
    public void TurningOneOn_TurnsTheOtherOff_AndTheGroupTracksTheButtonThatIsOn()
    {
        GameObject root = new GameObject("group");
        TSRadioButtonGroup group = root.AddComponent<TSRadioButtonGroup>();
        ToggleGroup toggles = root.AddComponent<ToggleGroup>();
        List<bool> seenA = new List<bool>(), seenB = new List<bool>(), seenC = new List<bool>();
        TSRadioButton a = Button(root, group, toggles, seenA);
        TSRadioButton b = Button(root, group, toggles, seenB);
        Button(root, group, toggles, seenC);

        a.toggle.isOn = true;
        Assert.Same(a, group.SelectedButton);
        // The ToggleGroup turns a off, so a reports false while c, never touched, reports nothing.
        b.toggle.isOn = true;

        Assert.False(a.toggle.isOn);
        Assert.Same(b, group.SelectedButton);
        Assert.Equal(new[] { true, false }, seenA);
        Assert.Equal(new[] { true }, seenB);
        Assert.Empty(seenC);

        // Turning the selected button off leaves the group with no selection.
        b.toggle.isOn = false;
        Assert.Null(group.SelectedButton);
        Assert.Equal(new[] { true, false }, seenB);
    }

    [Fact]
    public void ButtonWithoutGroup_WarnsInsteadOfThrowing()
    {
        TSRadioButton button = new GameObject("lone").AddComponent<TSRadioButton>();
        button.toggle = button.GetComponent<Toggle>();
        button.toggle.onValueChanged.AddListener(button.OnValueChanged);

        // With no buttonGroup set, the change is reported as a warning and no exception is thrown.
        string log = Log(() => button.toggle.isOn = true);

        Assert.Contains("Warning: TSRadioButton value changed but doesn't belong to a buttonGroup", log);
    }
}
