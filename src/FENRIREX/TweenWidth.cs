/*
 * Animates the horizontal size of a RectTransform by blending linearly between from and to as the
 * base tweener reports progress. Begin attaches the component to a target or reuses an existing
 * one, and starts it from the target's current sizeDelta.x. The context-menu methods copy values
 * between the two endpoints and the live width.
 */
using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// Tween the object's sizeDelta.x.
    /// </summary>

    [RequireComponent(typeof(RectTransform))]
    [AddComponentMenu("FENRIREX/Tween/Tween Width")]
    public class TweenWidth : UITweener
    {
		
        public bool updateTable = false;

        RectTransform rectTransform;

        public RectTransform cachedRectTransform
        {
            get
            {
                Transform myTransform = transform;
                // When tweenFab is set, the parent's RectTransform is animated instead. The result
                // is cached on first access, so setting tweenFab later has no effect.
                if (tweenFab != null) myTransform = transform.parent;

                if (rectTransform == null) rectTransform = myTransform.GetComponent<RectTransform>();
                return rectTransform;
            }
        }

        public float value
        {
            get
            {
                return cachedRectTransform.sizeDelta.x;
            }
            set
            {
                cachedRectTransform.sizeDelta = new Vector2(value, cachedRectTransform.sizeDelta.y);
            }
        }

        public float from = 100f;
        public float to = 100f;

		
        protected override void OnUpdate(float factor, bool isFinished)
        {
            // Example: with from 100, to 200 and factor 0.25, the width is 100*0.75 + 200*0.25 =
            // 125.
            value = from * (1f - factor) + to * factor;
        }

        /// <summary>
        /// Start the tweening operation.
        /// </summary>

        static public TweenWidth Begin(RectTransform rectTransform, float duration, int width)
        {
            TweenWidth comp = UITweener.Begin<TweenWidth>(rectTransform.gameObject, duration);
            comp.from = rectTransform.sizeDelta.x;
            comp.to = width;

            // A zero or negative duration jumps straight to the end value and disables the
            // component so it stops updating.
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }

        [ContextMenu("Set 'From' to current value")]
        public override void SetStartToCurrentValue() { from = value; }

        [ContextMenu("Set 'To' to current value")]
        public override void SetEndToCurrentValue() { to = value; }

        [ContextMenu("Assume value of 'From'")]
        void SetCurrentValueToStart() { value = from; }

        [ContextMenu("Assume value of 'To'")]
        void SetCurrentValueToEnd() { value = to; }
    }
}
