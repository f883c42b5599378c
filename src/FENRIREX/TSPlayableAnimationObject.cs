using System;
using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// An effect entry that plays a clip of its Animation: forward from the start, or in reverse
    /// from the end.
    /// </summary>
    [Serializable]
    public class TSPlayableAnimationObject : TSPlayableObject
    {
        [SerializeField]
        Animation animation;

        [SerializeField]
        string clipName;

        protected override void PlayInternal(bool forward)
        {
            AnimationState state = animation[clipName];
            state.speed = forward ? 1f : -1f;
            state.time = forward ? 0f : state.length;
            animation.Play(clipName);
        }

        internal override bool IsFinished()
        {
            return !playAfterTime && !animation.isPlaying;
        }
    }
}
