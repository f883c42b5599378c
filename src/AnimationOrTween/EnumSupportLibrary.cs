using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Tweening modes.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Play in the reverse direction.
        /// </summary>
        Reverse = -1,

        /// <summary>
        /// If the tween is playing, pause it first.
        /// </summary>
        Toggle = 0,

        /// <summary>
        /// Play in the forward direction.
        /// </summary>
        Forward = 1,
    }

    /// <summary>
    /// Tween disable mode.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Do not disable the behavior.
        /// </summary>
        DoNotDisable = 0,

        /// <summary>
        /// Disable after forward play is finished.
        /// </summary>
        DisableAfterForward = 1,
    }

    /// <summary>
    /// Specify how the tween should handle enabled / disabled states when told to toggle.
    /// </summary>
    public enum EnableCondition
    {
        /// <summary>
        /// Do nothing for the object if the behavior is disabled.
        /// </summary>
        DoNothing = 0,

        /// <summary>
        /// Enable the script if it's disabled, then toggle it.
        /// </summary>
        EnableThenPlay = 1,

        /// <summary>
        /// Forcefully execute as if the object is already enabled.
        /// </summary>
        IgnoreDisabledState = 2,

        /// <summary>
        /// Always play the tween.
        /// </summary>
        PlayAnyway = 3,
    }

    /// <summary>
    /// When should the tween play?
    /// </summary>
    public enum Trigger
    {
        /// <summary>
        /// Play the tween when the collider gets clicked on.
        /// </summary>
        OnClick = 0,

        /// <summary>
        /// Play the tween when the collider gets hovered or unhovered.
        /// </summary>
        OnHover = 1,

        /// <summary>
        /// Play the tween when the collider gets pressed or unpressed.
        /// </summary>
        OnPress = 2,

        /// <summary>
        /// Play the tween when the collider gets hovered.
        /// </summary>
        OnHoverTrue = 3,

        /// <summary>
        /// Play the tween when the collider gets unhovered.
        /// </summary>
        OnHoverFalse = 4,

        /// <summary>
        /// Play the tween when the collider gets pressed.
        /// </summary>
        OnPressTrue = 5,

        /// <summary>
        /// Play the tween when the collider gets unpressed.
        /// </summary>
        OnPressFalse = 6,

        /// <summary>
        /// Play the tween when the script gets activated.
        /// </summary>
        OnActivate = 7,

        /// <summary>
        /// Play the tween when the script gets activated.
        /// </summary>
        OnActivateTrue = 8,

        /// <summary>
        /// Play the tween when the script gets deactivated.
        /// </summary>
        OnActivateFalse = 9,

        /// <summary>
        /// Play the tween when the collider gets double-clicked.
        /// </summary>
        OnDoubleClick = 10,

        /// <summary>
        /// Play the tween when the collider gets selected or unselected.
        /// </summary>
        OnSelect = 11,

        /// <summary>
        /// Play the tween when the collider gets selected.
        /// </summary>
        OnSelectTrue = 12,

        /// <summary>
        /// Play the tween when the collider gets unselected.
        /// </summary>
        OnSelectFalse = 13,
    }

    /// <summary>
    /// Tween action that should occur after the condition is met.
    /// </summary>
    public enum TweenAction
    {
        /// <summary>
        /// Do not perform any action when the condition is met.
        /// </summary>
        None = 0,

        /// <summary>
        /// Play the tween in its current forward or reverse (last) direction.
        /// </summary>
        Play = 1,

        /// <summary>
        /// Stop the tween.
        /// </summary>
        Stop = 2,

        /// <summary>
        /// Tween to the start and stop there.
        /// </summary>
        ResetToBeginning = 3,

        /// <summary>
        /// Set the beginning point to the current value.
        /// </summary>
        SetStartToCurrentValue = 4,

        /// <summary>
        /// Set the ending point to the current value.
        /// </summary>
        SetEndToCurrentValue = 5,
    }
}
