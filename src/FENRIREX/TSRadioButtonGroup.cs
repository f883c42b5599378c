using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// Keeps track of which of its TSRadioButtons is on.
    /// </summary>
    public class TSRadioButtonGroup : MonoBehaviour
    {
        /// <summary>
        /// The button that is on, or null when none is.
        /// </summary>
        public TSRadioButton SelectedButton { get; private set; }

        /// <summary>
        /// Called by a TSRadioButton of this group whenever its toggle changes.
        /// </summary>
        public void OnRadioButtonValueChanged(TSRadioButton radioButton, bool newValue)
        {
            if (newValue)
            {
                SelectedButton = radioButton;
            }
            else if (SelectedButton == radioButton)
            {
                SelectedButton = null;
            }

            if (radioButton.onValueChanged != null)
            {
                radioButton.onValueChanged(newValue);
            }
        }
    }
}
