using System;
using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// An effect entry that plays its ParticleSystem forward and stops it in reverse.
    /// </summary>
    [Serializable]
    public class TSPlayableParticleSystemObject : TSPlayableObject
    {
        [SerializeField]
        ParticleSystem particleSystem;

        protected override void PlayInternal(bool forward)
        {
            if (forward)
            {
                particleSystem.Play();
            }
            else
            {
                particleSystem.Stop();
            }
        }

        internal override bool IsFinished()
        {
            return !playAfterTime && !particleSystem.IsAlive();
        }
    }
}
