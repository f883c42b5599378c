/*
 * Manages a stack of view controllers and nested navigation controllers for a Unity UI. It runs
 * show and hide transitions as coroutines and passes input each frame to whichever view is
 * topmost, looking down through nested controllers. Each public push or pop marks the controller
 * as in transition, which also turns off the canvas GraphicRaycaster to block UI clicks, then
 * starts a routine that checks its arguments, hides the outgoing view, edits the stack and shows
 * the incoming view. Calls made during a transition are stored as TransitionCommand entries, and
 * every routine, whether it succeeds or exits early, clears the flag and calls HandleNextQueueItem
 * to replay the oldest one. Nested controllers are linked to their parent through the
 * NavigationController back-reference and the parent's navigationStack, which several routines
 * edit directly.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FENRIREX
{
	/// <summary>
	/// A top-level controller does not keep rootViewController on its own stack; the root is the
	/// fallback when the stack holds no view. A nested controller gets its root added as its first
	/// stack entry when it is pushed.
	/// </summary>
	[PropertyReferenceDrawer(PropertyReferenceDrawerAttribute.DisplayMode.FENRIREXMode)]
	public class TSNavigationController : TSBaseViewController
	{
		/// <summary>
		/// Transitions requested while one was running. HandleNextQueueItem takes them from index
		/// 0, so they run in request order, one after each finished transition.
		/// </summary>
		private List<TransitionCommand> transitionQueue = new List<TransitionCommand>();
		/// <summary>
		/// When false, calls made during a transition are logged as errors and dropped instead of
		/// queued.
		/// </summary>
		public bool allowTransitionQueueing = true;
		public TSViewController rootViewController;
		/// <summary>
		/// Entries are TSViewController or TSNavigationController objects, with the top as the last
		/// entry. A nested controller's routines also remove entries from its parent's list
		/// directly.
		/// </summary>
		protected List<TSBaseViewController> navigationStack = new List<TSBaseViewController>();
		/// <summary>
		/// AsReadOnly wraps the live list, so the view shows later pushes and pops but cannot be
		/// used to change the stack.
		/// </summary>
		public ReadOnlyCollection<TSBaseViewController> NavigationStack { get { return navigationStack.AsReadOnly(); } }

		/// <summary>
		/// Raycaster state saved when a transition starts and restored when it ends. It is null
		/// until the first transition starts, and in that case the raycaster is simply enabled at
		/// the end.
		/// </summary>
		private bool? previousRaycasterState;
		GraphicRaycaster GraphicRayCaster
		{
				get
				{
					// Looked up on the Canvas on first use and cached. If the canvas has no
					// raycaster the field stays null and the lookup repeats on each access.
					if (graphicRayCaster == null)
						graphicRayCaster = Canvas.GetComponent<GraphicRaycaster>();

					return graphicRayCaster;
				}
		}

		[SerializeField]
		GraphicRaycaster graphicRayCaster;
		[SerializeField]
		Canvas canvas;
		Canvas Canvas
		{
			get
			{
				if (canvas == null)
				{
					FENRIREXDebug.LogWarning("TSNavigationController::Canvas: canvas is null, attempting to find a canvas object. This is inefficient!");
					// With no serialized canvas, the first active Canvas found in the scene is
					// cached and used from then on.
					canvas = FindObjectOfType<Canvas>();
				}

				return canvas;
			}
		}

		/// <summary>
		/// Blocks UI raycasts for the whole transition. Starting a transition saves the current
		/// raycaster state and disables it; ending it restores the saved state. The base flag is
		/// set after the raycaster change in both directions.
		/// </summary>
		public override void SetIsInTransition(bool value)
		{
				if (GraphicRayCaster != null)
				{
						if (!value)
						{
								if (previousRaycasterState.HasValue)
								{
										GraphicRayCaster.enabled = (bool)previousRaycasterState;
								}
								else
								{
										GraphicRayCaster.enabled = true;
								}
						}
						else
						{
								previousRaycasterState = GraphicRayCaster.enabled;
								GraphicRayCaster.enabled = false;
						}
				}

				base.SetIsInTransition(value);
		}

		/// <summary>
		/// Top view of this controller alone. It scans the stack from the end for the last
		/// TSViewController entry, skips nested navigation controllers and falls back to
		/// rootViewController. With stack [A, Nav] it returns A, not a view inside Nav.
		/// </summary>
		public TSViewController LocalTopViewController
		{
			get
			{
				TSViewController topController = null;
				if (navigationStack.Count > 0)
				{
					for (int i = navigationStack.Count - 1; topController == null && i >= 0; i--)
					{
						TSViewController vC = navigationStack[i] as TSViewController;
						if (vC != null)
						{
							topController = vC;
						}
					}
				}
				if (topController == null)
				{
					topController = rootViewController;
				}
				return topController;
			}
		}

		/// <summary>
		/// Works like LocalTopViewController, but a navigation controller entry is asked for its
		/// own TopViewController, so the deepest visible view is found. With stack [A, Nav] where
		/// Nav holds [B], the result is B. If Nav has no view and no root, it yields null and the
		/// scan goes on to A.
		/// </summary>
		public TSViewController TopViewController
		{
			get
			{
				TSViewController topController = null;
				if (navigationStack.Count > 0)
				{
					for (int i = navigationStack.Count - 1; topController == null && i >= 0; i--)
					{
						TSViewController vC = navigationStack[i] as TSViewController;
						if (vC != null)
						{
							topController = vC;
						}
						else
						{
							TSNavigationController nC = navigationStack[i] as TSNavigationController;
							if (nC != null)
							{
								topController = nC.TopViewController;
							}
						}
					}
				}
				if (topController == null)
				{
					topController = rootViewController;
				}
				return topController;
			}
		}

		// Use this for initialization
		public void Awake()
		{
			// Links the root view back to this controller. Views added later get this link when
			// they are pushed.
			if (rootViewController != null)
			{
				rootViewController.NavigationController = this;
			}
		}

		// Update is called once per frame
		public void Update()
		{
			// Only the top view, found through nested controllers, receives HandleInput each
			// frame.
			TSViewController topController = TopViewController;
			if (topController != null)
			{
				topController.HandleInput();
			}
		}

		#region navigation controllers
		/// <summary>
		/// When a transition is running, the push is queued or rejected. Otherwise invalid
		/// arguments are turned away here, so they return null without starting a transition. The
		/// returned Coroutine lets callers yield until the push finishes; null means nothing
		/// started now.
		/// </summary>
		public Coroutine PushNavigationController(TSNavigationController newNavigationController, bool transitionOutCurrent, bool animated = true)
		{
			if (IsInTransition)
			{
				if (allowTransitionQueueing)
				{
					transitionQueue.Add(new TransitionCommand
					{
						transitionType = TransitionCommand.TransitionType.PushNavigation,
						baseViewController = newNavigationController,
						transitionOutCurrent = transitionOutCurrent,
						animated = animated
					});
					FENRIREXDebug.Log("Adding " + transitionQueue[transitionQueue.Count-1].transitionType + " to queue");
				}
				else
				{
					FENRIREXDebug.LogError("Cannot start transition during another transition!");
				}
				return null;
			}
			if (newNavigationController == null)
			{
				FENRIREXDebug.LogWarning("Attempting to push null navigationController!");
				return null;
			}
			if (navigationStack.Contains(newNavigationController))
			{
				FENRIREXDebug.LogWarning("Pushed navigationcontroller is already on the stack!");
				return null;
			}
			// A controller already linked to this one but absent from the stack is still accepted.
			if(newNavigationController.NavigationController != null && newNavigationController.NavigationController != this)
			{
				FENRIREXDebug.LogWarning("Pushed navigationcontroller is already on a different navigationStack!");
				return null;
			}
			SetIsInTransition(true);

			return StartCoroutine(PushNavigationControllerRoutine(newNavigationController, transitionOutCurrent, animated));
		}

		/// <summary>
		/// Each early exit clears the transition flag and replays the next queued command. Without
		/// both steps the controller would stay in transition with raycasts off, and its queue
		/// would never drain.
		/// </summary>
		IEnumerator PushNavigationControllerRoutine(TSNavigationController newNavigationController, bool transitionOutCurrent, bool animated)
		{
			if (newNavigationController == null)
			{
				FENRIREXDebug.LogWarning("Attempting to push null navigationController!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			if (navigationStack.Contains(newNavigationController))
			{
				FENRIREXDebug.LogWarning("Pushed navigationController is already on the stack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			if (newNavigationController.NavigationController != null && newNavigationController.NavigationController != this)
			{
				FENRIREXDebug.LogWarning("Attempting to push a navigationController that is already on a different navigationStack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			// Only this routine checks for a missing root, because the root is the view that gets
			// shown.
			if (newNavigationController.rootViewController == null)
			{
				FENRIREXDebug.LogWarning("Attempting to push a navigationController that has no RootViewController!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}

			TSViewController lastController = TopViewController;
			if (lastController != null)
			{
				// When transitionOutCurrent is false, the current top stays active and visible
				// beneath the nested controller.
				if (transitionOutCurrent)
				{
					lastController.ViewWillDisappear(animated);
					// Animated transitions are awaited. Without animation the returned Coroutine
					// is ignored and the routine goes on in the same frame.
					if (animated)
					{
						yield return lastController.StartTransitionOut(animated);
					}
					else
					{
						lastController.StartTransitionOut(animated);
					}
					lastController.ViewDidDisappear(animated);
						// Deactivating the GameObject hides the view and stops its components, so
						// it no longer updates.
						lastController.gameObject.SetActive(false);
				}
			}
			
			// The nested controller and its root are marked in transition, so calls made on them
			// while the root is shown are queued there. Its root becomes the first stack entry, so
			// later popping the last view empties that stack and removes the nested controller
			// from this one.
			navigationStack.Add(newNavigationController);
			newNavigationController.NavigationController = this;
			newNavigationController.SetIsInTransition(true);
			newNavigationController.rootViewController.SetIsInTransition(true);
			newNavigationController.navigationStack.Add(newNavigationController.rootViewController);
			newNavigationController.rootViewController.NavigationController = newNavigationController;

			newNavigationController.rootViewController.ViewWillAppear(animated);
			if (animated)
			{
				yield return newNavigationController.rootViewController.StartTransitionIn(animated);
			}
			else
			{
				newNavigationController.rootViewController.StartTransitionIn(animated);
			}
			// Flags are cleared innermost first, before ViewDidAppear, so a push or pop made in
			// that callback runs at once instead of being queued.
			newNavigationController.rootViewController.SetIsInTransition(false);
			newNavigationController.SetIsInTransition(false);
			SetIsInTransition(false);
			newNavigationController.rootViewController.ViewDidAppear(animated);
			HandleNextQueueItem();
		}
		#endregion

		#region view controllers

		/// <summary>
		/// All argument checks happen inside the routine after the transition has started. An
		/// invalid push therefore still returns a Coroutine, which ends at once.
		/// </summary>
		public Coroutine PushViewController(TSViewController newViewcontroller, bool animated = true)
		{
			if (IsInTransition)
			{
				if(allowTransitionQueueing)
				{
					transitionQueue.Add(new TransitionCommand
					{
						transitionType = TransitionCommand.TransitionType.Push,
						baseViewController = newViewcontroller,
						animated = animated
					});
					FENRIREXDebug.Log("Adding " + transitionQueue[transitionQueue.Count-1].transitionType + " to queue");
			    }
				else
			    {
				    FENRIREXDebug.LogError("Cannot start transition during another transition!");
			    }
				return null;
			}
			SetIsInTransition(true);

			return StartCoroutine(PushViewControllerRoutine(newViewcontroller, animated));
		}

		IEnumerator PushViewControllerRoutine(TSViewController newViewcontroller, bool animated)
		{
			if (newViewcontroller == null)
			{
				FENRIREXDebug.LogWarning("Attempting to push null viewController!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			if (navigationStack.Contains(newViewcontroller))
			{
				FENRIREXDebug.LogWarning("Pushed viewController is already on the stack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			if (newViewcontroller.NavigationController != null && newViewcontroller.NavigationController != this)
			{
				FENRIREXDebug.LogWarning("Attempting to push a viewController that is already on a different navigationStack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}

			// TopViewController looks through nested controllers, so the view hidden here may
			// belong to a nested controller. The new view is still added to this controller's
			// stack.
			TSViewController lastController = TopViewController;
			if (lastController != null)
			{
				lastController.ViewWillDisappear(animated);
				if (animated)
				{
					yield return lastController.StartTransitionOut(animated);
				}
				else
				{
					lastController.StartTransitionOut(animated);
				}
				lastController.ViewDidDisappear(animated);
					lastController.gameObject.SetActive(false);
			}

			navigationStack.Add(newViewcontroller);
			newViewcontroller.NavigationController = this;

			newViewcontroller.ViewWillAppear(animated);
			if (animated)
			{
				yield return newViewcontroller.StartTransitionIn(animated);
			}
			else
			{
				newViewcontroller.StartTransitionIn(animated);
			}
			// The flag is cleared before ViewDidAppear, as in the other routines, so the callback
			// can start the next transition directly.
			SetIsInTransition(false);
			newViewcontroller.ViewDidAppear(animated);
			HandleNextQueueItem();
		}

		/// <summary>
		/// Removes this controller from its parent. A request made during a transition is queued on
		/// this controller, not on the parent.
		/// </summary>
		public Coroutine PopNavigationController(bool animated = true)
		{
			if (IsInTransition)
			{
				if (allowTransitionQueueing)
				{
					transitionQueue.Add(new TransitionCommand
					{
						transitionType = TransitionCommand.TransitionType.PopNavigation,
						baseViewController = null,
						animated = animated
					});
					return null;
				}
				else
				{
					FENRIREXDebug.LogError("Cannot start transition during another transition!");
					return null;
				}
			}
			SetIsInTransition(true);

			return StartCoroutine(PopNavigationControllerRoutine(animated));
		}

		/// <summary>
		/// A top-level controller has no parent and cannot be popped. Otherwise the visible views
		/// of this controller and of every controller nested in it are hidden together, all links
		/// are cleared, this controller leaves the parent's stack, and the parent's new top is
		/// shown.
		/// </summary>
		IEnumerator PopNavigationControllerRoutine(bool animated)
		{
			if (NavigationController == null)
			{
				FENRIREXDebug.LogWarning("Attempting to pop the root navigation controller!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}

			yield return StartCoroutine(TransitionOutNavigationControllerRoutine(this, animated));

			// PopAllFromStack unlinks each entry and empties nested stacks recursively, so popped
			// views no longer point at any navigator.
			PopAllFromStack();
			navigationStack.Clear();

			NavigationController.navigationStack.Remove(this);

			// The parent's TopViewController is read only after this controller has been removed,
			// so it finds the entry below, or the parent's root.
			TSViewController nextController = NavigationController.TopViewController;

			nextController.ViewWillAppear(animated);
			if (animated)
			{
				yield return nextController.StartTransitionIn(animated);
			}
			else
			{
				nextController.StartTransitionIn(animated);
			}

			// Both flags are cleared before the parent link is dropped, because the parent is
			// reached through NavigationController.
			SetIsInTransition(false);
			NavigationController.SetIsInTransition(false);
			NavigationController = null;
			nextController.ViewDidAppear(animated);
			HandleNextQueueItem();
		}

		public Coroutine PopViewController(bool animated = true)
		{
			if (IsInTransition)
			{
				if (allowTransitionQueueing)
				{
					transitionQueue.Add(new TransitionCommand
					{
						transitionType = TransitionCommand.TransitionType.Pop,
						baseViewController = null,
						animated = animated
					});
					return null;
				}
				else
				{
					FENRIREXDebug.LogError("Cannot start transition during another transition!");
					return null;
				}
			}
			SetIsInTransition(true);

			return StartCoroutine(PopViewControllerRoutine(animated));
		}

		/// <summary>
		/// Pops the top view. An empty top-level controller has nothing to pop, and a single entry
		/// with no root leaves nothing to show afterwards. In a nested controller the root is the
		/// first entry, so popping it empties the stack and the controller removes itself from its
		/// parent.
		/// </summary>
		IEnumerator PopViewControllerRoutine(bool animated)
		{
			if (navigationStack.Count == 0 && NavigationController == null)
			{
				FENRIREXDebug.LogWarning("Attempting to pop viewController with nothing on the stack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			if (navigationStack.Count == 1 && rootViewController == null)
			{
				FENRIREXDebug.LogWarning("Attempting to pop viewController but no follow-up controller available!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}

			TSViewController lastController = TopViewController;
			// The link is cleared before the disappear callbacks, so the view no longer reports a
			// navigator while it hides.
			lastController.NavigationController = null;
			lastController.ViewWillDisappear(animated);
			if (animated)
			{
				yield return lastController.StartTransitionOut(animated);
			}
			else
			{
				lastController.StartTransitionOut(animated);
			}
			lastController.ViewDidDisappear(animated);
				lastController.gameObject.SetActive(false);

			// List.Remove drops the first match and does nothing if the view is not in this stack.
			navigationStack.Remove(lastController);

			TSViewController nextController;
			//If this is a navigationcontroller with no navigationstack left, pop this navigationcontroller.
			if(NavigationController != null && navigationStack.Count == 0)
				{
				// Example: a nested stack [root]. Popping root empties it, so this controller
				// leaves its parent's stack and the parent's top is shown instead.
				NavigationController.navigationStack.Remove(this);

				nextController = NavigationController.TopViewController;

				nextController.ViewWillAppear(animated);
				if (animated)
				{
					yield return nextController.StartTransitionIn(animated);
				}
				else
				{
					nextController.StartTransitionIn(animated);
				}
				
				// The parent link is dropped only after the parent's next view has been shown,
				// because the lines above reach the parent through it.
				NavigationController = null;
			}
			else
			{
				// For a top-level controller, an empty stack brings back rootViewController. With
				// stack [A], popping A leaves count 0 and the root is shown. With [A, B], popping
				// B leaves TopViewController returning A.
				nextController = rootViewController;
				if (navigationStack.Count > 0)
				{
					nextController = TopViewController;
				}

				nextController.ViewWillAppear(animated);
				if (animated)
				{
					yield return nextController.StartTransitionIn(animated);
				}
				else
				{
					nextController.StartTransitionIn(animated);
				}
			}
			SetIsInTransition(false);
			nextController.ViewDidAppear(animated);

			HandleNextQueueItem();
		}

		public Coroutine PopToRootViewController(bool animated = true)
		{
			if (IsInTransition)
			{
				if (allowTransitionQueueing)
				{
					transitionQueue.Add(new TransitionCommand
					{
						transitionType = TransitionCommand.TransitionType.PopToRoot,
						baseViewController = null,
						animated = animated
					});
					FENRIREXDebug.Log("Adding " + transitionQueue[transitionQueue.Count-1].transitionType + " to queue");
				}
				else
				{
					FENRIREXDebug.LogError("Cannot start transition during another transition!");
				}
				return null;
			}
			SetIsInTransition(true);

			return StartCoroutine(PopToRootViewControllerRoutine(animated));
		}

		/// <summary>
		/// Hides the visible view of owner and of every controller nested in it. All disappear
		/// calls and transitions start in one pass, then are awaited in turn, so animated
		/// transitions overlap and the wait ends once all have finished. Nested controllers are
		/// unlinked and emptied, but owner's own stack is left for the caller to clear.
		/// </summary>
		public IEnumerator TransitionOutNavigationControllerRoutine(TSNavigationController owner, bool animated)
		{
			List<TSNavigationController> navigationControllersInside = GetAllNavigationControllersInside(owner);
			navigationControllersInside.Add(owner);

			List<Coroutine> transitionOutRoutines = new List<Coroutine>(navigationControllersInside.Count);
			for (int i = 0; i < navigationControllersInside.Count; i++)
			{
				TSNavigationController ncTrans = navigationControllersInside[i];
				// LocalTopViewController makes each controller hide only its own view. Deeper
				// controllers are handled through their own entries in the list.
				ncTrans.LocalTopViewController.ViewWillDisappear(animated);
				if (animated)
				{
					transitionOutRoutines.Add(ncTrans.LocalTopViewController.StartTransitionOut(animated));
				}
				else
				{
					ncTrans.LocalTopViewController.StartTransitionOut(animated);
				}
			}

			if (animated)
			{
				for (int i = 0; i < transitionOutRoutines.Count; i++)
				{
					yield return transitionOutRoutines[i];
				}
			}
			for (int i = 0; i < navigationControllersInside.Count; i++)
			{
				TSNavigationController ncTrans = navigationControllersInside[i];
				ncTrans.LocalTopViewController.ViewDidDisappear(animated);
					ncTrans.LocalTopViewController.gameObject.SetActive(false);

				// The owner keeps its link and stack here, because the calling routine still needs
				// them.
				if (ncTrans != owner)
				{
					ncTrans.NavigationController = null;
					ncTrans.navigationStack.Clear();
				}
			}
		}

		/// <summary>
		/// Collects controllers depth-first, newest entries first. For a stack [N1, V, N2] where N2
		/// holds [N3], the result is N2, N3, N1. The caller appends owner afterwards.
		/// </summary>
		public List<TSNavigationController> GetAllNavigationControllersInside(TSNavigationController navigationController)
		{
			List<TSNavigationController> childControllers = new List<TSNavigationController>();
			childControllers = GetAllNavigationControllersRecursive(navigationController, childControllers);
			return childControllers;
		}

		public List<TSNavigationController> GetAllNavigationControllersRecursive(TSNavigationController owner, List<TSNavigationController> navigationControllers)
		{
			for (int i = owner.navigationStack.Count - 1; i >= 0; i--)
			{
				TSNavigationController nC = owner.navigationStack[i] as TSNavigationController;
				if (nC != null)
				{
					navigationControllers.Add(nC);
					// The owner argument sets which stack is scanned, so calling through nC or
					// through this controller gives the same result.
					nC.GetAllNavigationControllersRecursive(nC, navigationControllers);
				}
			}
			return navigationControllers;
		}

		/// <summary>
		/// Returns to the root view. It is rejected when nothing lies above the root: an empty
		/// stack for any controller, or only the root entry for a nested one. The whole visible
		/// chain is hidden and the stack cleared. In a nested controller the root is added back,
		/// since it is stored on the stack there.
		/// </summary>
		IEnumerator PopToRootViewControllerRoutine(bool animated)
		{
			if (navigationStack.Count == 0 || (NavigationController != null && navigationStack.Count == 1))
			{
				FENRIREXDebug.LogWarning("Attempting to pop to rootViewController with nothing on the stack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}

			if (rootViewController == null)
			{
				FENRIREXDebug.LogWarning("Attempting to pop to rootViewController but no rootViewController available!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}

			yield return StartCoroutine(TransitionOutNavigationControllerRoutine(this, animated));

			navigationStack.Clear();

			if(NavigationController != null)
			{
				navigationStack.Add(rootViewController);
			}

			rootViewController.ViewWillAppear(animated);
			if (animated)
			{
				yield return rootViewController.StartTransitionIn(animated);
			}
			else
			{
				rootViewController.StartTransitionIn(animated);
			}
			SetIsInTransition(false);
			rootViewController.ViewDidAppear(animated);
			HandleNextQueueItem();
		}

		public Coroutine PopAndPushViewController(TSViewController newViewcontroller, bool animated = true)
		{
			if (IsInTransition)
			{
				if (allowTransitionQueueing)
				{
					transitionQueue.Add(new TransitionCommand
					{
						transitionType = TransitionCommand.TransitionType.PopAndPush,
						baseViewController = newViewcontroller,
						animated = animated
					});
					FENRIREXDebug.Log("Adding " + transitionQueue[transitionQueue.Count-1].transitionType + " to queue");
				}
				else
				{
					FENRIREXDebug.LogError("Cannot start transition during another transition!");
				}
				return null;
			}
			SetIsInTransition(true);

			return StartCoroutine(PopAndPushViewControllerRoutine(newViewcontroller, animated));
		}

		/// <summary>
		/// Replaces the top view with newViewcontroller. Passing the current top itself is allowed:
		/// it is removed, added again and goes through a fresh appear sequence.
		/// </summary>
		IEnumerator PopAndPushViewControllerRoutine(TSViewController newViewcontroller, bool animated =true)
		{
			if (navigationStack.Count == 0 || (NavigationController != null && navigationStack.Count == 1))
			{
				FENRIREXDebug.LogWarning("Attempting to pop and push viewController with nothing on the stack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			if (navigationStack.Contains(newViewcontroller) && navigationStack[navigationStack.Count - 1] != newViewcontroller)
			{
				FENRIREXDebug.LogWarning("Attempting to push a viewController that is already on the stack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			// A null newViewcontroller gets past the first three checks, because the && stops
			// before its members are read. The fourth check rejects it.
			if (newViewcontroller != null && newViewcontroller.NavigationController != null && newViewcontroller.NavigationController != this)
			{
				FENRIREXDebug.LogWarning("Attempting to push a viewController that is already on a different navigationStack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}
			if (newViewcontroller == null)
			{
				FENRIREXDebug.LogWarning("Attempting to pop and push viewController but no follow-up controller available!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}

			TSViewController lastController = TopViewController;
			lastController.NavigationController = null;
			lastController.ViewWillDisappear(animated);
			if (animated)
			{
				yield return lastController.StartTransitionOut(animated);
			}
			else
			{
				lastController.StartTransitionOut(animated);
			}
			lastController.ViewDidDisappear(animated);
				lastController.gameObject.SetActive(false);

			navigationStack.Remove(lastController);

			navigationStack.Add(newViewcontroller);

			// newViewcontroller is now the last entry, so TopViewController returns it, and
			// nextController ends as the same object.
			TSViewController nextController = newViewcontroller; 
			nextController.NavigationController = this;
			if (navigationStack.Count > 0)
			{
				nextController = TopViewController;
			}

			nextController.ViewWillAppear(animated);
			if (animated)
			{
				yield return nextController.StartTransitionIn(animated);
			}
			else
			{
				nextController.StartTransitionIn(animated);
			}
			SetIsInTransition(false);
			nextController.ViewDidAppear(animated);
			HandleNextQueueItem();
		}

		public Coroutine PopToViewController(TSViewController viewController, bool animated = true)
		{
			if (IsInTransition)
			{
				if (allowTransitionQueueing)
				{
					transitionQueue.Add(new TransitionCommand
					{
						transitionType = TransitionCommand.TransitionType.PopToVC,
						baseViewController = viewController,
						animated = animated
					});
					FENRIREXDebug.Log("Adding " + transitionQueue[transitionQueue.Count-1].transitionType + " to queue");
				}
				else
				{
					FENRIREXDebug.LogError("Cannot start transition during another transition!");
				}
				return null;
			}
			SetIsInTransition(true);

			return StartCoroutine(PopToViewControllerRoutine(viewController, animated));
		}

		/// <summary>
		/// Empties this stack from the top down, unlinking each entry. Nested controllers are
		/// emptied recursively, so their whole subtrees are unlinked. Views are neither hidden nor
		/// deactivated here.
		/// </summary>
		private void PopAllFromStack()
		{
			for(int i = navigationStack.Count-1; i >=0; i--)
			{
				navigationStack[i].NavigationController = null;
				TSNavigationController nC = navigationStack[i] as TSNavigationController;
				if(nC != null)
				{
					nC.PopAllFromStack();
				}
				navigationStack.RemoveAt(i);
			}
		}
		
		/// <summary>
		/// Only the current top transitions out. Entries between it and the target are removed
		/// without disappear callbacks. Example: stack [A, B, C], pop to A. C transitions out, C
		/// and B are unlinked and removed, then A appears.
		/// </summary>
		IEnumerator PopToViewControllerRoutine(TSViewController viewController, bool animated = true)
		{
			if (!navigationStack.Contains(viewController))
			{
				FENRIREXDebug.LogWarning("Attempting to pop to view controller but this view controller is not found on the stack!");
				SetIsInTransition(false);
				HandleNextQueueItem();
				yield break;
			}

			TSViewController lastController = TopViewController;
			lastController.ViewWillDisappear(animated);
			if (animated)
			{
				yield return lastController.StartTransitionOut(animated);
			}
			else
			{
				lastController.StartTransitionOut(animated);
			}
			lastController.ViewDidDisappear(animated);
				lastController.gameObject.SetActive(false);


			// Removes from the top down and stops at the target, which stays on the stack as the
			// new top.
			for (int i = navigationStack.Count - 1; i >= 0; i--)
			{
				if (navigationStack[i] == viewController)
					break;

				navigationStack[i].NavigationController = null;
				TSNavigationController nC = navigationStack[i] as TSNavigationController;
				if (nC != null)
				{
					nC.PopAllFromStack();
				}
				navigationStack.RemoveAt(i);
			}

			viewController.ViewWillAppear(animated);
			if (animated)
			{
				yield return viewController.StartTransitionIn(animated);
			}
			else
			{
				viewController.StartTransitionIn(animated);
			}
			SetIsInTransition(false);

			viewController.ViewDidAppear(animated);
			HandleNextQueueItem();
		}
		#endregion

		/// <summary>
		/// Runs at the end of every routine and does nothing while a transition is still running.
		/// The command is removed before it is replayed, so a rejected or re-queued command never
		/// repeats the same entry. Replaying goes through the public methods, which start the next
		/// routine. That routine calls back here when it finishes, so queued commands run one at a
		/// time.
		/// </summary>
		void HandleNextQueueItem()
		{
			if (IsInTransition)
				return;
			
			if (transitionQueue.Count == 0)
				return;

			TransitionCommand nextAction = transitionQueue[0];
			transitionQueue.RemoveAt(0);

			switch (nextAction.transitionType)
			{
				case TransitionCommand.TransitionType.Push:
					// An as cast yields null when the stored object has a different type, and the
					// methods called below then reject it as a null argument.
					TSViewController viewController = nextAction.baseViewController as TSViewController;
					if (viewController != null)
					{
						PushViewController(viewController, nextAction.animated);
					}
					TSNavigationController navigationController = nextAction.baseViewController as TSNavigationController;
					if (navigationController != null)
					{
						PushNavigationController(navigationController, nextAction.animated);
					}
					break;
				case TransitionCommand.TransitionType.Pop:
					PopViewController(nextAction.animated);
					break;
				case TransitionCommand.TransitionType.PopToRoot:
					PopToRootViewController(nextAction.animated);
					break;
				case TransitionCommand.TransitionType.PopAndPush:
					PopAndPushViewController(nextAction.baseViewController as TSViewController, nextAction.animated);
					break;
				case TransitionCommand.TransitionType.PopToVC:
					PopToViewController(nextAction.baseViewController as TSViewController, nextAction.animated);
					break;
				case TransitionCommand.TransitionType.PushNavigation:
					PushNavigationController(nextAction.baseViewController as TSNavigationController, nextAction.transitionOutCurrent, nextAction.animated);
					break;
				case TransitionCommand.TransitionType.PopNavigation:
					PopNavigationController(nextAction.animated);
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Stored form of a deferred push or pop. baseViewController is null for the pop kinds that
		/// take no target, and transitionOutCurrent matters only for PushNavigation.
		/// </summary>
		class TransitionCommand
		{
			public enum TransitionType
			{
				Push,
				Pop,
				PopToRoot,
				PopAndPush,
				PopToVC,
				PushNavigation,
				PopNavigation
			}

			public TransitionType transitionType;
			public TSBaseViewController baseViewController;
			/// <summary>
			/// These defaults match the optional arguments of the public methods.
			/// </summary>
			public bool transitionOutCurrent = true;
			public bool animated = true;

			public TransitionCommand()
			{
				
			}
			
			/// <summary>
			/// Leaves transitionOutCurrent at its default of true.
			/// </summary>
			public TransitionCommand(TransitionType transitionType, TSBaseViewController viewController = null, bool animated = true)
			{
				this.transitionType = transitionType;
				this.baseViewController = viewController;
				this.animated = animated;
			}
		}
	}
}
