/*
 * Classifies a ScrollRect by which of its two scroll axes are enabled, as an extension callable as
 * scrollRect.GetDirection().
 */
using UnityEngine;
using UnityEngine.UI;

namespace FENRIREX
{
    public static class ScrollRectUtil
    {
        public static ScrollRectDirection GetDirection(this ScrollRect scrollRect)
        {
            bool vertical = scrollRect.vertical;
            bool horizontal = scrollRect.horizontal;
			
            if (vertical && !horizontal)
            {
                return ScrollRectDirection.Vertical;
            }
			
            if (horizontal && !vertical)
            {
                return ScrollRectDirection.Horizontal;
            }
			
            if (horizontal && vertical)
            {
                return ScrollRectDirection.Both;
            }
			
            // Reached only when both axes are disabled.
            return ScrollRectDirection.None;
        }
    }
}
