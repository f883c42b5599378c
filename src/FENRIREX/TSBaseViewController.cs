using UnityEngine;

namespace FENRIREX
{
	[RequireComponent( typeof( CanvasGroup ) )]
	public abstract class TSBaseViewController : MonoBehaviour
	{
		//Whether or not this view controller is in transtion - Subclasses should not access this directly and instead use IsInTransition property
		//This field is set internally via TSNavigationController - There should be no reason for subclasses to set this.
		private bool isInTransition = false;

		/// <summary>
		/// The NavigationController assigned to this view controller
		/// </summary>
		//Will most likely be set as soon as this ViewController is pushed or presented via TSNavigationController
		public TSNavigationController NavigationController
		{
			get;
			set;
		}

		/// <summary>
		/// Whether or not this view controller is in transition (This is updated by the navigation controller when pushing / poping, presenting / dismissing UINavigationViewControllers )
		/// IsInTransition is false be default and when not in transition - Once a push / pop or present / dismiss transition starts, IsInTransition will be set to true
		/// and once a present / dismiss or push / pop transition ends IsInTransition will be set back to false.  This is a convinient way to check if
		/// the view controller is in the middle of showing or hiding a view or animating while it is visible.
		/// </summary>
		public bool IsInTransition
		{
			get { return this.isInTransition; }
		}

		/// <summary>
		/// Allows setting the boolean flag "IsInTransition" which indicates wether or not this ViewController is in transition -> transitions are typically set in code by the TSNavigationController.
		/// However, when transition was presented via code, the code is responsible for setting this flag via SetIsInTransition(bool value) after you are done presenting it
		/// to indicate that it is no longer in transition and NavigationController can dismiss it safely.
		/// </summary>
		public virtual void SetIsInTransition( bool value )
		{
			this.isInTransition = value;
		}

		//Control back button
		//If this view is displayed and the back button is pressed, pop the controller
		[Exposed( "Back" )]
		public virtual void Back()
		{
			if( this.NavigationController == null )
			{
				FENRIREXDebug.LogWarning( "Attempting to use NavigationController features without a NavigationController being set!" );
				return;
			}

			this.NavigationController.PopViewController( true );
		}
	}
} //End of FENRIREX Namespace
