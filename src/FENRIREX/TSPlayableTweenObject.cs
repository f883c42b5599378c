/*
 * An effect entry that plays the tweeners of a TSTweenFab. The group's target gets one copy of
 * the fab per name, shared by every group on that target, and the entry plays that copy.
 */
using System;
using UnityEngine;

namespace FENRIREX
{
    [Serializable]
    public class TSPlayableTweenObject : TSPlayableObject
    {
        [SerializeField]
        TSTweenFab tweenFab;

        TSEffectsGroup group;
        UITweener[] tweeners = new UITweener[0];

        /// <summary>
        /// Called as each of the fab's tweeners ends.
        /// </summary>
        internal Action onTweenFinished;

        internal AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;

        public string TweenFabName
        {
            get { return tweenFab.name; }
        }

        /// <summary>
        /// True while any of the fab's tweeners runs.
        /// </summary>
        internal bool enabled
        {
            get
            {
                foreach (UITweener tweener in tweeners)
                {
                    if (tweener.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the existing copy of the fab on the group's target, or places a new one under the
        /// target, and returns it.
        /// </summary>
        internal TSTweenFab InitTweenFab(TSEffectsGroup group, TSTweenFab existingFab)
        {
            this.group = group;
            TSTweenFab fab = existingFab;
            if (fab == null)
            {
                fab = UnityEngine.Object.Instantiate(tweenFab, group.tweenTarget.transform);
                // Stopped here, not in the copy's Awake: under an inactive target Awake waits for
                // activation and would stop a tween played before it.
                foreach (UITweener tweener in fab.GetComponents<UITweener>())
                {
                    tweener.enabled = false;
                }
                fab.gameObject.SetActive(true);
            }

            tweeners = fab.GetComponents<UITweener>();
            foreach (UITweener tweener in tweeners)
            {
                tweener.onFinished.AddListener(OnTweenerFinished);
            }
            return fab;
        }

        void OnTweenerFinished(UITweener tweener)
        {
            if (onTweenFinished != null)
            {
                onTweenFinished();
            }
        }

        protected override void PlayInternal(bool forward)
        {
            playDirection = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;

            foreach (UITweener tweener in tweeners)
            {
                if (group.onActivation == TSEffectsGroup.ResetOnPlay.RestartIfNotPlaying && tweener.enabled)
                {
                    continue;
                }
                if (group.onActivation != TSEffectsGroup.ResetOnPlay.ContinueFromCurrent)
                {
                    tweener.tweenFactor = forward ? 0f : 1f;
                }
                tweener.Play(forward);
            }
        }

        internal override bool IsFinished()
        {
            return !playAfterTime && !enabled;
        }

        /// <summary>
        /// Stops the tweeners and puts them back at their start.
        /// </summary>
        internal void ResetTweensManual()
        {
            foreach (UITweener tweener in tweeners)
            {
                tweener.enabled = false;
                tweener.tweenFactor = 0f;
                tweener.Sample(0f, false);
            }
        }
    }
}
