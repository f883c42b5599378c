/*
 * Base for one effect entry: Play runs PlayInternal at once or, with a start delay, stores the
 * direction until Update has counted the delay down in scaled or unscaled time. Subclasses
 * override PlayInternal and IsFinished; the base plays nothing and always reports finished.
 */
using System;
using UnityEngine;

namespace FENRIREX
{
    [Serializable]
    public class TSPlayableObject
    {
        [SerializeField]
        [HideInInspector]
        protected string dynamicName;

        [SerializeField]
        float startDelay;

        [SerializeField]
        bool unscaledTime;

        float timeToPlay;
        protected bool playAfterTime;
        bool cachedPlayDirection;

        protected virtual void PlayInternal(bool forward) { }
 
        internal virtual bool IsFinished()
        {
            return true;
        }
        
        internal virtual void UpdateName(int index)
        {
            dynamicName = String.Format("Element ({0})", index);
        }
        
        internal void Play(bool forward)
        {
            // Only a delay of exactly 0 plays immediately. A negative delay fires on the next
            // Update.
            if (startDelay == 0)
            {
                PlayInternal(forward);
            }
            else
            {
                // A second Play during the wait restarts the countdown and replaces the direction.
                timeToPlay = startDelay;
                cachedPlayDirection = forward;
                playAfterTime = true;
            }
        }
        
        internal void Update()
        {
            if (playAfterTime)
            {
                if (unscaledTime)
                {
                    timeToPlay -= Time.unscaledDeltaTime;
                }
                else
                {
                    timeToPlay -= Time.deltaTime;
                }

                // Example: a delay of 0.5 with 0.2-second frames goes 0.3, 0.1, then -0.1, so it
                // fires on the third Update.
                if (timeToPlay < 0)
                {
                    playAfterTime = false;
                    PlayInternal(cachedPlayDirection);
                }
            }
        }
    }
}
