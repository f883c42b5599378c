/*
 * Plays a configured set of effects on a target object in response to pointer, selection and drag
 * events, on start, or when Play is called directly. Init registers each tween's fab in a static
 * registry keyed by target and name, so groups sharing a target and a name reuse one fab. Play
 * runs Init if needed, applies the disabled-target rule, then starts every tween, audio,
 * animation, particle and custom entry in that order. While playing, Update ticks every entry each
 * frame, may deactivate the target once the tweens settle, and raises onFinished once per Play
 * when every entry reports finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace FENRIREX
{
    [Serializable]
    public class TSEffectsGroup : MonoBehaviour,
        IPointerEnterHandler,
        IPointerExitHandler,
        IPointerDownHandler,
        IPointerUpHandler,
        IPointerClickHandler,
        IBeginDragHandler,
        IDropHandler,
        ISelectHandler,
        IDeselectHandler
    {
        /// <summary>
        /// Shared by every group. When true, select and deselect also drive groups whose trigger is
        /// OnHoverEnter, so selection behaves like hovering.
        /// </summary>
        public static bool SelectIsAlsoHover = false;

        [HideInInspector]
        public string groupName;

        [HideInInspector]
        public CustomEventTriggerType triggerCondition;

        [HideInInspector]
        public bool alsoPlayReverse;

        [HideInInspector]
        public ResetOnPlay onActivation = ResetOnPlay.RestartTween;

        [HideInInspector]
        public AnimationOrTween.EnableCondition ifTargetDisabledOnPlay;

        [HideInInspector]
        public AnimationOrTween.DisableCondition whenFinished;

        /// <summary>
        /// When true, disabling the component stops playback and invokes onFinished, even if
        /// effects were still running.
        /// </summary>
        [HideInInspector]
        public bool raiseOnFinishedOnDisable = true;
        
        /// <summary>
        /// The object the effects act on, and the key into the shared fab registry. Init replaces a
        /// null value with this component's own GameObject.
        /// </summary>
        [HideInInspector]
        public GameObject tweenTarget;
 
        /// <summary>
        /// Shared across all instances, mapping target to fab name to fab. The first group to
        /// register a name on a target stores its fab here. Later groups receive the stored fab as
        /// existingFab and add nothing.
        /// </summary>
        private static Dictionary<GameObject, Dictionary<String, TSTweenFab>> tweenFabInstances = new Dictionary<GameObject, Dictionary<String, TSTweenFab>>();

        [SerializeField]
        [Space]
        List<TSPlayableTweenObject> tweens = new List<TSPlayableTweenObject>();

        [SerializeField]
        List<TSPlayableAudioObject> audios = new List<TSPlayableAudioObject>();

        [SerializeField]
        List<TSPlayableAnimationObject> animations = new List<TSPlayableAnimationObject>();

        [SerializeField]
        List<TSPlayableParticleSystemObject> particleSystems = new List<TSPlayableParticleSystemObject>();

        [SerializeField]
        List<TSPlayableObject> customs = new List<TSPlayableObject>();

        public UnityEvent onFinished = new UnityEvent();

        [HideInInspector]
        public Guid editorGuid = Guid.NewGuid();

        /// <summary>
        /// Gates all per-frame work in Update. It is set by Play and cleared on completion or by
        /// OnDisable.
        /// </summary>
        private bool isPlaying;
        /// <summary>
        /// Keeps onFinished from firing more than once per Play. Play clears it and completion sets
        /// it.
        /// </summary>
        private bool didTriggerFinished;

        private bool isInitialized;

         /// <summary>
         /// Initialises if nothing else has, then plays forward automatically for PlayOnStart
         /// groups.
         /// </summary>
         void Start()
        {
            if (!isInitialized)
            {
                Init();
            }

            if (triggerCondition == CustomEventTriggerType.PlayOnStart)
            {
                Play(true);
            }
        }

        /// <summary>
        /// Returns at once after the first run. Start, Play and ResetTweensManual all call it, so
        /// whichever runs first does the setup.
        /// </summary>
        public void Init()
        {
            if (isInitialized)
            {
                return;
            }

            if (tweenTarget == null)
            {
                tweenTarget = this.gameObject;
            }

            if (!tweenFabInstances.ContainsKey(tweenTarget))
            {
                tweenFabInstances.Add(tweenTarget, new Dictionary<String, TSTweenFab>());
            }

            var tweenCount = tweens.Count;

            for (int i = 0; i < tweenCount; ++i)
            {
                var tween = tweens[i];
                // Null entries are skipped here.
                if (tween != null)
                {
                    var name = tween.TweenFabName;
                    TSTweenFab existingFab = null;

                    // Example: the first group on a target finds no entry under a name, so
                    // InitTweenFab gets null and the fab it returns is stored. A second group on
                    // the same target with the same name gets that stored fab and stores nothing.
                    var hasFab = tweenFabInstances[tweenTarget].TryGetValue(name, out existingFab);
                    var fab = tween.InitTweenFab(this, existingFab);

                    if (!hasFab)
                    {
                        tweenFabInstances[tweenTarget].Add(name, fab);
                    }
                }
            }

            isInitialized = true;
        }

        /// <summary>
        /// Passing true plays the effects forward; passing false plays them in reverse.
        /// </summary>
        public void Play(bool forward)
        {
            if (!isInitialized)
            {
                Init();
            }

            mActive = 0;
            // With an inactive target, PlayAnyway ignores the state and EnableThenPlay activates
            // the target first. Any other setting invokes onFinished immediately and returns
            // without starting anything, so listeners still see completion.
            if (!tweenTarget.activeInHierarchy &&
                ifTargetDisabledOnPlay != AnimationOrTween.EnableCondition.PlayAnyway)
            {
                if (ifTargetDisabledOnPlay != AnimationOrTween.EnableCondition.EnableThenPlay)
                {
                    if (onFinished != null) onFinished.Invoke();
                    return;
                }

                tweenTarget.SetActive(true);
            }

            // With no tweens, the target is deactivated straight away unless whenFinished is
            // DoNotDisable. The other effect lists still start below.
            if (tweens.Count == 0)
            {
                if (whenFinished != AnimationOrTween.DisableCondition.DoNotDisable)
                {
                    tweenTarget.SetActive(false);
                }
            }
            else
            {
                activated = false;
                for (int i = 0, imax = tweens.Count; i < imax; ++i)
                {
                    var tween = tweens[i];

                    // Every tween's completion callback is routed to OnTweenFinished, and it is
                    // reassigned on each Play.
                    tween.onTweenFinished = OnTweenFinished;
                }
            }

            // Cleared so that onFinished can fire again for this play.
            didTriggerFinished = false;
            
            isPlaying = true;
            var tweenTotal = tweens.Count;
            var audioTotal = audios.Count;
            var animationTotal = animations.Count;
            var particlesTotal = particleSystems.Count;
            var customTotal = customs.Count;
            // Entries start in list order, with tweens first and customs last. Entries with a
            // start delay only record the request here.
            for (int i = 0; i < tweenTotal; ++i)
            {
                tweens[i].Play(forward);
            }
            for (int i = 0; i < audioTotal; ++i)
            {
                audios[i].Play(forward);
            }
            for (int i = 0; i < animationTotal; ++i)
            {
                animations[i].Play(forward);
            }
            for (int i = 0; i < particlesTotal; ++i)
            {
                particleSystems[i].Play(forward);
            }
            for (int i = 0; i < customTotal; ++i)
            {
                customs[i].Play(forward);
            }
        }

        public void ResetTweensManual()
        {
            if (!isInitialized)
            {
                Init();
            }

            for (int i = 0; i < tweens.Count; ++i)
            {
                tweens[i].ResetTweensManual();
            }
        }

        //-----------------------------------
        // Private methods
        //-----------------------------------

        internal bool activated { get; set; }

        /// <summary>
        /// Does nothing unless a Play is in progress.
        /// </summary>
        void Update()
        {
            if (isPlaying)
            {
                // The loop stops at the first tween that is still enabled, which leaves
                // allFinished false. Each tween checked before that has its playDirection compared
                // with whenFinished as an integer, and any mismatch clears notRestore. The target
                // is deactivated only when no tween is enabled and every direction matches.
                if (whenFinished != AnimationOrTween.DisableCondition.DoNotDisable && tweens != null)
                {
                    bool allFinished = true;
                    bool notRestore = true;
                    for (int i = 0; i < tweens.Count; ++i)
                    {
                        var tween = tweens[i];

                        if (tween.enabled)
                        {
                            allFinished = false;
                            break;
                        }

                        if ((int)tween.playDirection != (int)whenFinished)
                        {
                            notRestore = false;
                        }
                    }

                    if (allFinished && notRestore)
                    {
                        tweenTarget.SetActive(false);
                    }
                }
                
                {
                    // Every entry is ticked each frame, which is what lets delayed entries count
                    // down and start.
                    var tweenTotal = tweens.Count;
                    var audioTotal = audios.Count;
                    var animationTotal = animations.Count;
                    var particlesTotal = particleSystems.Count;
                    var customTotal = customs.Count;
                    for (int i = 0; i < tweenTotal; ++i)
                    {
                        tweens[i].Update();
                    }
                    for (int i = 0; i < audioTotal; ++i)
                    {
                        audios[i].Update();
                    }
                    for (int i = 0; i < animationTotal; ++i)
                    {
                        animations[i].Update();
                    }
                    for (int i = 0; i < particlesTotal; ++i)
                    {
                        particleSystems[i].Update();
                    }
                    for (int i = 0; i < customTotal; ++i)
                    {
                        customs[i].Update();
                    }
                }

                // The check stops at the first unfinished entry across all five lists. Empty lists
                // leave finished true, so a group with no entries completes on the first Update
                // after Play.
                if (!didTriggerFinished)
                {
                    bool finished = true;
                    for (int i = 0; i < tweens.Count; ++i)
                    {
                        if (!finished) break;

                        finished = tweens[i].IsFinished();
                    }
                    for (int i = 0; i < audios.Count; ++i)
                    {
                        if (!finished) break;

                        finished = audios[i].IsFinished();
                    }
                    for (int i = 0; i < animations.Count; ++i)
                    {
                        if (!finished) break;

                        finished = animations[i].IsFinished();
                    }
                    for (int i = 0; i < particleSystems.Count; ++i)
                    {
                        if (!finished) break;

                        finished = particleSystems[i].IsFinished();
                    }
                    for (int i = 0; i < customs.Count; ++i)
                    {
                        if (!finished) break;

                        finished = customs[i].IsFinished();
                    }

                    if (finished)
                    {
                        // Clearing isPlaying also stops ticking entries until the next Play.
                        isPlaying = false;
                        didTriggerFinished = true;
                        if (onFinished != null)
                            onFinished.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// In the editor, each entry is given its index within its own list whenever inspector
        /// values change.
        /// </summary>
        void OnValidate()
        {
            if (Application.isEditor)
            {
                for (int i = 0; i < tweens.Count; ++i)
                {
                    tweens[i].UpdateName(i);
                }
                for (int i = 0; i < audios.Count; ++i)
                {
                    audios[i].UpdateName(i);
                }
                for (int i = 0; i < animations.Count; ++i)
                {
                    animations[i].UpdateName(i);
                }
                for (int i = 0; i < particleSystems.Count; ++i)
                {
                    particleSystems[i].UpdateName(i);
                }
                for (int i = 0; i < customs.Count; ++i)
                {
                    customs[i].UpdateName(i);
                }
            }
        }
        
        void OnDisable()
        {
            // Ends playback and reports completion even mid-play. Only a play still running is
            // ended, so onFinished fires once per Play.
            if (raiseOnFinishedOnDisable && isPlaying)
            {
                isPlaying = false;
                didTriggerFinished = true;
                if (onFinished != null)
                    onFinished.Invoke();
            }
        }

        /// <summary>
        /// Play resets this to zero, and OnTweenFinished decrements it.
        /// </summary>
        internal int mActive = 0;

        /// <summary>
        /// An OnDrag group plays forward when a drag begins. An OnDrop group with alsoPlayReverse
        /// plays in reverse.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (triggerCondition == CustomEventTriggerType.OnDrag)
            {
                Play(true);
            }
            else if (alsoPlayReverse && triggerCondition == CustomEventTriggerType.OnDrop)
            {
                Play(false);
            }
        }

        /// <summary>
        /// Mirrors OnBeginDrag: OnDrop groups play forward, and OnDrag groups with alsoPlayReverse
        /// play in reverse.
        /// </summary>
        public virtual void OnDrop(PointerEventData eventData)
        {
            if (triggerCondition == CustomEventTriggerType.OnDrop)
            {
                Play(true);
            }
            else if (alsoPlayReverse && triggerCondition == CustomEventTriggerType.OnDrag)
            {
                Play(false);
            }
        }

        /// <summary>
        /// An OnHoverEnter group plays forward. An OnHoverExit group with alsoPlayReverse plays in
        /// reverse, undoing its exit effect when the pointer comes back.
        /// </summary>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            if (triggerCondition == CustomEventTriggerType.OnHoverEnter)
            {
                Play(true);
            }
            else if (alsoPlayReverse &&
                triggerCondition == CustomEventTriggerType.OnHoverExit)
            {
                Play(false);
            }
        }

        /// <summary>
        /// Mirrors OnPointerEnter: OnHoverExit groups play forward, and OnHoverEnter groups with
        /// alsoPlayReverse play in reverse.
        /// </summary>
        public virtual void OnPointerExit(PointerEventData eventData)
        {
            if (triggerCondition == CustomEventTriggerType.OnHoverExit)
            {
                Play(true);
            }
            else if (alsoPlayReverse &&
                triggerCondition == CustomEventTriggerType.OnHoverEnter)
            {
                Play(false);
            }
        }

        /// <summary>
        /// An OnPress group plays forward. An OnRelease group with alsoPlayReverse plays in
        /// reverse.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (triggerCondition == CustomEventTriggerType.OnPress)
            {
                Play(true);
            }
            else if (alsoPlayReverse &&
                triggerCondition == CustomEventTriggerType.OnRelease)
            {
                Play(false);
            }
        }

        /// <summary>
        /// Mirrors OnPointerDown: OnRelease groups play forward, and OnPress groups with
        /// alsoPlayReverse play in reverse.
        /// </summary>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (triggerCondition == CustomEventTriggerType.OnRelease)
            {
                Play(true);
            }
            else if (alsoPlayReverse &&
                triggerCondition == CustomEventTriggerType.OnPress)
            {
                Play(false);
            }
        }

        /// <summary>
        /// A click only ever plays forward and has no reverse counterpart.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (triggerCondition == CustomEventTriggerType.OnClick)
            {
                Play(true);
            }
        }

        /// <summary>
        /// With SelectIsAlsoHover, selection plays OnSelect and OnHoverEnter groups forward, and
        /// OnDeselect groups with alsoPlayReverse play in reverse. Otherwise only OnSelect and
        /// OnDeselect groups react.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData)
        {
            if (SelectIsAlsoHover)
            {
                if (triggerCondition == CustomEventTriggerType.OnSelect
                    || triggerCondition == CustomEventTriggerType.OnHoverEnter)
                {
                    Play(true);
                }
                else if (alsoPlayReverse &&
                         (
                             triggerCondition == CustomEventTriggerType.OnDeselect
                             || triggerCondition == CustomEventTriggerType.OnHoverEnter
                            ))
                {
                    Play(false);
                }
            }
            else
            {
                if (triggerCondition == CustomEventTriggerType.OnSelect)
                {
                    Play(true);
                }
                else if (alsoPlayReverse &&
                    triggerCondition == CustomEventTriggerType.OnDeselect)
                {
                    Play(false);
                }
            }
        }

        /// <summary>
        /// Mirrors OnSelect: OnDeselect groups play forward, and OnSelect groups with
        /// alsoPlayReverse play in reverse. With SelectIsAlsoHover, OnHoverEnter groups with
        /// alsoPlayReverse play in reverse too.
        /// </summary>
        public virtual void OnDeselect(BaseEventData eventData)
        {
            if (SelectIsAlsoHover)
            {
                if (triggerCondition == CustomEventTriggerType.OnDeselect)
                {
                    Play(true);
                }
                else if (alsoPlayReverse &&
                         (
                             triggerCondition == CustomEventTriggerType.OnSelect
                             || triggerCondition == CustomEventTriggerType.OnHoverEnter
                            ))
                {
                    Play(false);
                }
            }
            else
            {
                if (triggerCondition == CustomEventTriggerType.OnDeselect)
                {
                    Play(true);
                }
                else if (alsoPlayReverse &&
                    triggerCondition == CustomEventTriggerType.OnSelect)
                {
                    Play(false);
                }
            }
        }

        public enum ResetOnPlay
        {
            ContinueFromCurrent,
            RestartTween,
            RestartIfNotPlaying
        }

        /// <summary>
        /// No event handler matches Manual, so a Manual group plays only through Start's check or
        /// explicit Play calls.
        /// </summary>
        public enum CustomEventTriggerType
        {
            Manual,
            OnClick,
            OnHoverEnter,
            OnHoverExit,
            OnPress,
            OnRelease,
            OnSelect,
            OnDeselect,
            OnDrag,
            OnDrop,
            PlayOnStart    
        }

        /// <summary>
        /// Decrements mActive. When the count reaches zero and no group is current, it sets current
        /// to this group and then clears it again.
        /// </summary>
        private void OnTweenFinished()
        {
            if (--this.mActive == 0 && TSEffectsGroup.current == null)
            {
                TSEffectsGroup.current = this;
                TSEffectsGroup.current = null;
            }
        }

        /// <summary>
        /// Shared by all groups. It is non-null only during the assignment inside OnTweenFinished.
        /// </summary>
        public static TSEffectsGroup current;
    }
}
