/*
 * Wraps the current EventSystem's selection so callers can set and query the focused UI object
 * without checking for a missing EventSystem themselves.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FENRIREX
{
    public class UGUIUtil
    {
        public static void SetSelectedGameObject(GameObject newSelection)
        {
            // With no active EventSystem, the request is dropped after a warning instead of
            // throwing.
            if (EventSystem.current == null)
            {
                Debug.LogWarning("Unable to set SetSelectedGameObject, EventSystem.current == null");
                return;
            }
			
            EventSystem.current.SetSelectedGameObject(newSelection);
        }
		
        public static bool IsAnythingSelected()
        {
            if (EventSystem.current == null)
            {
                return false;
            }
			
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                return false;
            }
			
            return true;
        }
		
        public static bool IsSelected(GameObject gameObject)
        {
            if (EventSystem.current == null)
            {
                return false;
            }
			
            // This compares against the selected object by reference. Passing null returns true
            // when nothing is selected.
            if (EventSystem.current.currentSelectedGameObject != gameObject)
            {
                return false;
            }
			
            return true;
        }
    }
}
