/*
 * Tracks one player-tagged character inside this trigger volume and, each frame, offers
 * interaction only while the trigger is enabled and the InteractionController's CanInteract
 * accepts that character. When interaction becomes available, the character's context input
 * request is registered and the prompt and highlight are shown; when it stops, the request is
 * unregistered and both are hidden. A press of the context input while active starts the
 * interaction through the InteractionController. The component stays enabled, so Update runs, only
 * while an interactor is held, and that interactor is released on trigger exit, on this component
 * being disabled outside pause, or on the character's OnDisableNotifier firing.
 */
using UnityEngine;

[RequireComponent( typeof( InteractionController ))]
public class InteractionTrigger : MonoBehaviour
{
	[Tooltip( "Prompt, shown when the character can press a button to interact." +
			" Hidden while a character is interacting." )]
	public Transform Prompt;

	[Tooltip( "Highlight, shown while the character is in trigger area." )]
	public Transform Highlight;

	InteractionController mInteractionController;
	protected PlayerLogic mInteractor;
	OnDisableNotifier mPlayerOnDisableNotifier;
	System.Action<OnDisableNotifier> mOnDisableNotifierCallback;

	bool mTriggerEnabled;
	bool mIsInteractionActive;

	// Unity Methods -------------------------------------------------------------------------------

	protected virtual void Awake()
	{
		mInteractionController = this.GetComponentWithAssert<InteractionController>();

		// Caching the method group as a delegate means subscribing and unsubscribing do not
		// allocate a new delegate each time.
		mOnDisableNotifierCallback = OnDisableNotifierCallback;

		// Disable ourselves until a character enters us
		enabled = false;

		// We must be enabled by default; there's no way to disable ourselves while inactive
		EnableTrigger( true );

		// mIsInteractionActive is still false here, so this only hides the prompt and highlight
		// and touches no interactor input.
		DeactivateInteraction();
	}

	protected virtual void Update()
	{
		// Comparing against the stored state makes activation changes run once per transition; for
		// example, when CanInteract turns false, the next Update deactivates once and later frames
		// do nothing.
		if( mIsInteractionActive != ShouldInteractionBeActive() )
		{
			ToggleInteractionActive( !mIsInteractionActive );
		}

		if( mIsInteractionActive && IsInteractionPressed() )
		{
			mInteractionController.StartInteraction( mInteractor );
		}
	}

	void OnDisable()
	{
		// While paused the interactor is kept, so a pause does not release the character standing
		// in the trigger.
		if( Singleton<PauseController>.instance.IsPaused )
		{
			return;
		}

		if( mInteractor )
		{
			RemoveInteractor( mInteractor );
		}
	}

	void OnTriggerEnter( Collider other )
	{
		if( !other.gameObject.CompareTag( Tags.TagPlayer ))
		{
			return;
		}

		var playerLogic = other.GetComponentWithAssert<PlayerLogic>();

		AddInteractor( playerLogic );
	}

	void OnTriggerExit( Collider other )
	{
		if( !other.gameObject.CompareTag( Tags.TagPlayer ))
		{
			return;
		}

		var playerLogic = other.GetComponentWithAssert<PlayerLogic>();

		RemoveInteractor( playerLogic );
	}

	// Methods -------------------------------------------------------------------------------------

	protected virtual bool IsInteractionPressed()
	{
		return mInteractor.InputStore.Context.isPressedDown;
	}

	protected virtual void ActivateInteractorInput( PlayerLogic interactor )
	{
		interactor.RegisterContextRequest();
	}

	protected virtual void DeactivateInteractorInput( PlayerLogic interactor )
	{
		interactor.UnregisterContextRequest();
	}

	bool ShouldInteractionBeActive()
	{
		return mTriggerEnabled && mInteractionController.CanInteract( mInteractor );
	}

	public void ShowPrompt( bool enable )
	{
		if( Prompt )
		{
			Prompt.gameObject.SetActive( enable );
		}
	}

	void ShowHighlight( bool enable )
	{
		if( Highlight )
		{
			Highlight.gameObject.SetActive( enable );
		}
	}

	public void EnableTrigger( bool enable )
	{
		mTriggerEnabled = enable;
	}

	public bool IsTriggerEnabled()
	{
		return mTriggerEnabled;
	}

	void AddInteractor( PlayerLogic interactor )
	{
		// Only one interactor is tracked, and a second player entering meanwhile is ignored; it
		// stays untracked after the first leaves unless it enters again.
		if( mInteractor )
		{
			return;
		}

		mInteractor = interactor;

		mPlayerOnDisableNotifier = mInteractor.GetComponentWithAssert<OnDisableNotifier>();
		// A character disabled while inside is released through OnDisableNotifierCallback.
		mPlayerOnDisableNotifier.Subscribe( mOnDisableNotifierCallback );

		enabled = true;
	}

	void RemoveInteractor( PlayerLogic interactor )
	{
		// Exits or disables of any player other than the held one are ignored.
		if( !mInteractor || ( mInteractor != interactor ))
		{
			return;
		}

		mPlayerOnDisableNotifier.Unsubscribe( mOnDisableNotifierCallback );
		mPlayerOnDisableNotifier = null;

		// This must run before mInteractor is cleared, because it unregisters the input on
		// mInteractor.
		DeactivateInteraction();

		mInteractor = null;

		enabled = false;
	}

	void ToggleInteractionActive( bool show )
	{
		if( show )
		{
			ActivateInteraction();
		}
		else
		{
			DeactivateInteraction();
		}
	}

	void ActivateInteraction()
	{
		ActivateInteractorInput( mInteractor );

		ShowPrompt( true );
		ShowHighlight( true );

		mIsInteractionActive = true;
	}

	void DeactivateInteraction()
	{
		// Unregistering only when active keeps RegisterContextRequest and UnregisterContextRequest
		// calls paired.
		if( mIsInteractionActive )
		{
			DeactivateInteractorInput( mInteractor );
		}

		ShowPrompt( false );
		ShowHighlight( false );

		mIsInteractionActive = false;
	}

	// OnDisableNotifierCallback -------------------------------------------------------------------

	void OnDisableNotifierCallback( OnDisableNotifier onDisableNotifier )
	{
		var playerLogic = onDisableNotifier.GetComponentWithAssert<PlayerLogic>();

		RemoveInteractor( playerLogic );
	}
}
