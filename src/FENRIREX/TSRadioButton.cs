/*
 * Links a Toggle to a TSRadioButtonGroup among its parents and reports value changes to that
 * group. In the editor outside play mode, OnEnable fills an unset buttonGroup and an unset
 * toggle.group from the nearest parent components. OnValueChanged hands this button and its new
 * value to the group, or logs a warning when none is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace FENRIREX
{
    [RequireComponent(typeof(Toggle))]
    public class TSRadioButton : MonoBehaviour {

        [SerializeField][ReadOnly]
        public Toggle toggle;
        [SerializeField][ReadOnly]
        public TSRadioButtonGroup buttonGroup;

        [HideInInspector]
        public UnityAction<bool> onValueChanged;

        [HideInInspector]
        public bool editor_didInitialiseRadioButton = false;

        void OnEnable() {

            // This lookup runs only in edit mode, so in play mode both references must already be
            // set.
            if ((Application.isEditor && !Application.isPlaying)) {

                if (!buttonGroup) {
                    buttonGroup = GetComponentInParent<TSRadioButtonGroup>();
                }
                if (!toggle.group) {
                    toggle.group = GetComponentInParent<ToggleGroup>();
                }
            }

        }

        //IMPORTANT for this to work, the notification method needs the 'bool' parameter, as this is what the callback requires
        public void OnValueChanged(bool newValue) {

            if (buttonGroup) {
                buttonGroup.OnRadioButtonValueChanged(this, newValue);
            } else {
                FENRIREXDebug.LogWarning("TSRadioButton value changed but doesn't belong to a buttonGroup!");
            }
        }

    }
}
