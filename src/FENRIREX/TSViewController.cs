/*
 * A view shown and hidden by a TSNavigationController. Its transitions fade the CanvasGroup's
 * alpha in or out over transitionTime when animated, at once when not, and the back key pops it
 * while it is the top view and not fading.
 */
using System.Collections;
using UnityEngine;

namespace FENRIREX
{
    public class TSViewController : TSBaseViewController
    {
        /// <summary>
        /// Seconds an animated transition takes.
        /// </summary>
        [SerializeField]
        float transitionTime = 0.25f;

        /// <summary>
        /// Called each frame by the navigation controller while this is its top view.
        /// </summary>
        public virtual void HandleInput()
        {
            // The back key: Escape, which is also Android's back button. Ignored while this view
            // fades in or out, so a view already being popped is not popped again (a nested
            // navigation controller's Update passes it the same press as the outer one's).
            if (Input.GetKeyDown(KeyCode.Escape) && !IsInTransition)
            {
                Back();
            }
        }

        public virtual void ViewWillAppear(bool animated) { }

        public virtual void ViewDidAppear(bool animated) { }

        public virtual void ViewWillDisappear(bool animated) { }

        public virtual void ViewDidDisappear(bool animated) { }

        /// <summary>
        /// Activates the view, which the navigation controller deactivates after it transitions
        /// out, and fades it in.
        /// </summary>
        public Coroutine StartTransitionIn(bool animated)
        {
            gameObject.SetActive(true);
            return StartCoroutine(TransitionRoutine(1f, animated));
        }

        public Coroutine StartTransitionOut(bool animated)
        {
            return StartCoroutine(TransitionRoutine(0f, animated));
        }

        IEnumerator TransitionRoutine(float targetAlpha, bool animated)
        {
            SetIsInTransition(true);
            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;

            if (animated)
            {
                float startAlpha = canvasGroup.alpha;
                for (float elapsed = 0f; elapsed < transitionTime; elapsed += Time.deltaTime)
                {
                    canvasGroup.alpha = startAlpha + (targetAlpha - startAlpha) * elapsed / transitionTime;
                    yield return null;
                }
            }

            canvasGroup.alpha = targetAlpha;
            canvasGroup.interactable = targetAlpha > 0f;
            canvasGroup.blocksRaycasts = targetAlpha > 0f;
            SetIsInTransition(false);
        }
    }
}
