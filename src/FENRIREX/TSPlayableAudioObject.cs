using System;
using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// An effect entry that plays its AudioSource forward and stops it in reverse.
    /// </summary>
    [Serializable]
    public class TSPlayableAudioObject : TSPlayableObject
    {
        [SerializeField]
        AudioSource audioSource;

        protected override void PlayInternal(bool forward)
        {
            if (forward)
            {
                audioSource.Play();
            }
            else
            {
                audioSource.Stop();
            }
        }

        internal override bool IsFinished()
        {
            return !playAfterTime && !audioSource.isPlaying;
        }
    }
}
