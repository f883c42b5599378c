/*
 * Base of the tweens: while enabled, Update moves tweenFactor from 0 towards 1 (forward) or from 1
 * towards 0 (reverse) by deltaTime / duration, samples it through OnUpdate, and at the end
 * disables the tweener and raises onFinished with it.
 */
using UnityEngine;

namespace FENRIREX
{
    public abstract class UITweener : MonoBehaviour
    {
        /// <summary>
        /// Seconds a whole play takes.
        /// </summary>
        public float duration = 1f;

        /// <summary>
        /// Raised with this tweener when a play ends.
        /// </summary>
        public UITweenerEvent onFinished = new UITweenerEvent();

        /// <summary>
        /// How far the tween has come, from 0 (start) to 1 (end).
        /// </summary>
        [HideInInspector]
        public float tweenFactor = 0f;

        bool playForward = true;

        /// <summary>
        /// The TSTweenFab this tweener sits on, if any; such a tweener acts on the fab's parent.
        /// </summary>
        public TSTweenFab tweenFab
        {
            get { return GetComponent<TSTweenFab>(); }
        }

        /// <summary>
        /// Plays from the current factor towards the end (forward) or the start (reverse).
        /// </summary>
        public void Play(bool forward)
        {
            playForward = forward;
            enabled = true;
        }

        /// <summary>
        /// Gets or adds T on the GameObject and restarts it forward over duration seconds.
        /// </summary>
        public static T Begin<T>(GameObject go, float duration) where T : UITweener
        {
            T comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }

            comp.duration = duration;
            comp.tweenFactor = 0f;
            comp.Play(true);
            return comp;
        }

        public void Sample(float factor, bool isFinished)
        {
            OnUpdate(factor, isFinished);
        }

        protected abstract void OnUpdate(float factor, bool isFinished);

        public abstract void SetStartToCurrentValue();

        public abstract void SetEndToCurrentValue();

        void Update()
        {
            float step = duration > 0f ? Time.deltaTime / duration : 1f;
            tweenFactor += playForward ? step : -step;

            bool isFinished = playForward ? tweenFactor >= 1f : tweenFactor <= 0f;
            if (isFinished)
            {
                tweenFactor = playForward ? 1f : 0f;
            }

            Sample(tweenFactor, isFinished);

            if (isFinished)
            {
                enabled = false;
                onFinished.Invoke(this);
            }
        }
    }
}
