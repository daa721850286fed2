/*
 * Runs the player's carry actions on each state update: picking up, throwing or dropping a held
 * item, as allowed by a bitmask that the calling state passes in. A throw picks its animation by
 * context (rope, netting, upward in 2D, or the default forward throw), sets mThrowBehaviour, and
 * starts the StartThrow coroutine. That coroutine locks rotation and waits until the animation
 * handler raises the "Throw" perma flag, or a countdown runs out, before it releases the item. A
 * mThrowBehaviour other than None is the only sign that a throw is running, so each path here that
 * ends a throw resets it and restores rotation writing. MyStart must run first, because it stores
 * the player logic and the animator that every other method uses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PlayerStateCarryCommon
{
	public enum ThrowBehaviour
	{
		None	,
		Throw,
		ThrowUp
	}

	/// <summary>
	/// Seconds, counted down by Time.deltaTime in StartThrow; once it reaches zero the item is
	/// released even if the animation flag never arrives.
	/// </summary>
	private static readonly float sThrowTimeout = 10;
	
	/// <summary>
	/// Name of the perma flag on the animation event handler. It is cleared when a throw starts and
	/// in DoReset, set by SetThrowEndFlag, and polled by ThrowEnded.
	/// </summary>
	private static readonly string sAnimationEventQualifierThrow = "Throw";
				
	private static readonly int sThrowTriggerHash = Animator.StringToHash("ThrowItem");
	private static readonly int sThrowUpTriggerHash = Animator.StringToHash("ThrowItemUp");	
	private static readonly int sEatAdditiveNoTiltbackHash = Animator.StringToHash("EatAdditiveNoTiltback");
	private static readonly int sThrowActiveHash = Animator.StringToHash("ThrowActive");

	/// <summary>
	/// Compared with the absolute dot product of the stick direction and the x axis; values below
	/// it count as vertical input. For example, a stick at (0.5, 0, 0.87) gives 0.5 &lt; 0.6, so it
	/// is treated as up.
	/// </summary>
	public float NettingThrowStickDotThreshold = 0.6f;

	private PlayerLogic mPlayerLogic;

	private Coroutine mThrowingRoutine;
	private ThrowBehaviour mThrowBehaviour;

	private Animator mPlayerAnimator;
	
	private bool mEnteringLevel; // Used to check if cutscene is ongoing - can prevent 'dropping' if player idle
	
	
	public void MyStart(PlayerLogic playerLogic)
	{
		mPlayerLogic = playerLogic;

		mPlayerAnimator = mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent();
		mEnteringLevel = false;

		// The fade listeners are only added once a level entrance starts, in
		// OnLevelEntranceEnteringLevelStart; OnDestroy removes them in any case.
		EventDispatcher<LevelEntranceEnteringLevelStart>.Subscribe(OnLevelEntranceEnteringLevelStart);

		EventDispatcher<SceneTransitionExited2DLevel>.Subscribe(OnSceneTransitionExited2DLevel);
		EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(OnSceneTransitionExitedHubWorld);
	}

	public void OnDestroy()
	{
		EventDispatcher<LevelEntranceEnteringLevelStart>.Unsubscribe(OnLevelEntranceEnteringLevelStart);
		EventDispatcher<FadeInEnd>.Unsubscribe(OnFadeInEnd);
		EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);

		EventDispatcher<SceneTransitionExited2DLevel>.Unsubscribe(OnSceneTransitionExited2DLevel);
		EventDispatcher<SceneTransitionExitedHubWorld>.Unsubscribe(OnSceneTransitionExitedHubWorld);
	}

	/// <summary>
	/// Stops any running throw and clears the throw flag, so a stale flag cannot end the next throw
	/// at once. It then turns rotation writing back on.
	/// </summary>
	public void DoReset()
	{
		StopThrowingRoutine();

		mPlayerLogic.MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent().ClearPermaFlag(GetThrowFlag());
		mThrowBehaviour = ThrowBehaviour.None;
		mPlayerLogic.Rotate.SetRotationWriteEnabled(true);
	}

	/// <summary>
	/// While a throw is running, nothing else happens. Otherwise the order is: pickup, then throw
	/// or drop on release input, then forced drops. The DropDestroy and Drop branches compare the
	/// whole mask for equality rather than testing a single bit.
	/// </summary>
	public void StateUpdate(PlayerState currentState, CarryBehaviourFlag carryBehaviourMask)
	{
		if (IsThrowing())
		{
			return;
		}

		if(CanPick(carryBehaviourMask) && (mPlayerLogic.MyPlayerTongue.IsTonguePickupActive() || currentState.GetPlayerStatePickup().CanPickupItem()))
   		{
			currentState.GetPlayerStatePickup().StateUpdate();
		}
		else if (!mPlayerLogic.MyPlayerTongue.IsTonguePickupActive() && !mEnteringLevel && mPlayerLogic.MyPlayerThrow.IsReleasing())
		{
			// Throwing is preferred. Dropping is the fallback when the mask forbids throwing or
			// the throw component reports dropping.
			if(CanThrow(carryBehaviourMask) && !mPlayerLogic.MyPlayerThrow.IsDropping() && !IsThrowing())
			{
				Throw(currentState);
			}
			else if(CanDrop(carryBehaviourMask))
			{
				mPlayerLogic.MyPlayerThrow.Drop(true, true);
			}
		}
		else if(carryBehaviourMask == CarryBehaviourFlag.DropDestroy)
		{
			ThrowablePickup throwablePickup = mPlayerLogic.MyPlayerThrow.Item;
			if(throwablePickup)
			{
				mPlayerLogic.MyPlayerThrow.Drop(true, true);
				// The stop routine runs on the shared coroutine helper, not on the player, so
				// stopping the player's coroutines does not cut it short.
				MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(throwablePickup.Projectile.BeginStopThrowable(throwablePickup.transform.position));
			}
				
		}
		else if(carryBehaviourMask == CarryBehaviourFlag.Drop)
		{
			mPlayerLogic.MyPlayerThrow.Drop(true, true);
		}
	}

	/// <summary>
	/// The context throws are tried in order, and DoThrow runs only if none of them returns true. A
	/// true result means the release input is used up, even when no throw started.
	/// </summary>
	void Throw(PlayerState currentState)
	{
		if(TryThrowFromRope(currentState))
		{
			return;
		}
		else if(TryThrowFromNetting(currentState))
		{
			return;
		}
		else if(TryThrowUp(currentState))
		{
			return;
		}

		DoThrow(currentState);
	}

	bool TryThrowFromRope(PlayerState currentState)
	{
		if(!IsOnRope())
		{
			return false;
		}
		else if(!mPlayerLogic.SwingingRope.IsRopeStatic())
		{
			// On a moving rope the release is swallowed: this returns true without starting a
			// throw, so Throw does not fall through to DoThrow.
			return true;
		}

		if(IsThrowingBackOnRope())
		{
			mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DThrowOverrideRopeBack, 0.0f, 0);
		}
		else
		{
			mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DThrowOverrideRope, 0.0f, 0);
		}
		
		mThrowBehaviour = ThrowBehaviour.Throw;
		mThrowingRoutine = mPlayerLogic.StartCoroutine(StartThrow(currentState));
		return true;
	}

	public bool TryInterruptThrow()
	{
		bool isInterruptingThrow = IsThrowing();

		if(isInterruptingThrow)
		{
			SetThrowEndFlag();
		}

		return isInterruptingThrow;
	}

	bool TryThrowFromNetting(PlayerState currentState)
	{
		if(!IsOnNetting())
		{
			return false;
		}

		Vector3 inputVector = mPlayerLogic.InputStore.MoveStick.InputVectorXZ;

		// A stick at rest normalizes to zero and gives a dot of 0. It takes this branch, fails the
		// z > 0 test, and returns true with no throw. The same happens for downward input.
		if(Mathf.Abs(Vector3.Dot(inputVector.normalized, Vector3.right)) < NettingThrowStickDotThreshold)
		{
			if(inputVector.z > 0)
			{
				mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DThrowOverrideNettingUp, 0.0f, 0);
				mThrowBehaviour = ThrowBehaviour.ThrowUp;
			}
			else
			{
				return true;
			}
		}
		else if(inputVector.x > 0)
		{
			mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DThrowOverrideNettingRight, 0.0f, 0);
			mThrowBehaviour = ThrowBehaviour.Throw;
		}
		else if(inputVector.x < 0)
		{
			mPlayerLogic.Transition.CrossFadeInFixedTime(PlayerAnimationHash.AnimatorState2DThrowOverrideNettingLeft, 0.0f, 0);
			mThrowBehaviour = ThrowBehaviour.Throw;
		}
		else
		{
			return true;
		}

		mThrowingRoutine = mPlayerLogic.StartCoroutine(StartThrow(currentState));
		return true;
	}

	bool TryThrowUp(PlayerState currentState)
	{
		// An upward throw needs both a 2D scene and the throw component reporting an upward throw.
		// It fires an animator trigger rather than a cross-fade.
		if(!DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D
			|| !mPlayerLogic.MyPlayerThrow.IsThrowingUp())
		{
			return false;
		}
	
		mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent().SetTrigger(sThrowUpTriggerHash);
		mThrowBehaviour = ThrowBehaviour.ThrowUp;
		mThrowingRoutine = mPlayerLogic.StartCoroutine(StartThrow(currentState));
		return true;
	}

	void DoThrow(PlayerState currentState)
	{
		mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent().SetTrigger(sThrowTriggerHash);
		mThrowBehaviour = ThrowBehaviour.Throw;
		mThrowingRoutine = mPlayerLogic.StartCoroutine(StartThrow(currentState));
	}

	public void StateExitCheck(PlayerState toState, PlayerState fromState)
	{
		StopThrowingRoutine();
	}

	/// <summary>
	/// Clears any stale end flag, starts the throw, and saves the current rotation-write setting
	/// before disabling it. It then picks a direction: along the rope's target direction, flipped
	/// when throwing back; straight up or by stick sign on netting; or the throw component's
	/// direction otherwise. Rope and netting throws skip the throw offset. It then polls once per
	/// fixed update.
	/// </summary>
	IEnumerator StartThrow(PlayerState fromState)
	{
		mPlayerLogic.MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent().ClearPermaFlag(GetThrowFlag());
		mPlayerLogic.MyPlayerThrow.BeginThrow();

		// Lock rotation
		bool originalRotationWriteAndEnable = fromState.rotate.GetRotationWriteEnabled();
		fromState.rotate.SetRotationWriteEnabled(false);

		Transform trackedItemTransform = mPlayerLogic.MyPlayerItemHeadTracker.GetTrackedItemTransform();
		
		Vector3 originalDir = Vector3.zero;
		bool useThrowOffset = true;
		if(IsOnRope())
		{
			float throwDir = mPlayerLogic.States.State2DSwingingRopeMotion.TargetDirection();
			originalDir.x = IsThrowingBackOnRope() ? -throwDir : throwDir;
			useThrowOffset = false;
		}
		else if(IsOnNetting())
		{
			if(mThrowBehaviour == ThrowBehaviour.ThrowUp)
			{
				originalDir.y = 1;
			}
			else
			{
				// Mathf.Sign returns 1 for zero, so a stick at rest here gives a rightward throw.
				originalDir.x = Mathf.Sign(mPlayerLogic.InputStore.MoveStick.InputVectorXZ.x);
			}
			
			useThrowOffset = false;
		}
		else
		{
			originalDir = mPlayerLogic.MyPlayerThrow.GetThrowDirection();
		}
		
		float timeOut = sThrowTimeout;		
		while(IsThrowing())
		{
			PlayerState currentState = (PlayerState)mPlayerLogic.StateLogic.GetState();

			timeOut -= Time.deltaTime;

			if(ThrowEnded(fromState, currentState, timeOut))
			{
				// In 3D the direction is worked out again at release. It aims at the item tracked
				// at throw start if that item still exists, so the direction stored earlier only
				// applies in 2D.
				if(!DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
				{
					if(trackedItemTransform)
					{
						originalDir = mPlayerLogic.MyPlayerThrow.GetThrowDirectionTo(trackedItemTransform);
					}
					else
					{
						originalDir = mPlayerLogic.MyPlayerThrow.GetThrowDirection();
					}
				}

				mPlayerLogic.MyPlayerThrow.Throw(originalDir, useThrowOffset);
				mThrowBehaviour = ThrowBehaviour.None;

				// Unlock rotation
				if(fromState == currentState)
				{
					fromState.rotate.SetRotationWriteEnabled(originalRotationWriteAndEnable);
				}
				else
				{
					currentState.rotate.SetRotationWriteEnabled(currentState.GetRotationWriteEnabled());
				}

				yield break;
			}

			yield return Yielders.FixedUpdate;
		}
	}

	bool IsOnRopeOrNetting()
	{
		return IsOnRope() || IsOnNetting();
	}

	bool IsOnRope()
	{
		return mPlayerLogic.StateLogic.GetState() == mPlayerLogic.States.State2DSwingingRopeMotion;
	}
	
	/// <summary>
	/// True when the stick's x is nonzero and points against the rope's target direction. For
	/// example, target 1 and stick x -0.3 give ropeDir -1 and sign -1, so the throw goes back.
	/// </summary>
	bool IsThrowingBackOnRope()
	{
		float ropeDir = -mPlayerLogic.States.State2DSwingingRopeMotion.TargetDirection();
		float inputDir = mPlayerLogic.InputStore.MoveStick.InputVectorXZ.x;

		return inputDir != 0 && ropeDir == Mathf.Sign(inputDir);
	}

	bool IsOnNetting()
	{
		return mPlayerLogic.StateLogic.GetState() == mPlayerLogic.States.State2DNettingMotion;
	}

	public void SetThrowEndFlag() // just set the throw end flag
	{
		// ThrowEnded waits for this flag, so setting it mid-throw makes StartThrow release the
		// item on its next poll. TryInterruptThrow uses this.
		mPlayerLogic.MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent().PermaFlag(GetThrowFlag());
	}

	public bool IsThrowing()
	{
		return mThrowBehaviour != ThrowBehaviour.None;
	}

	public bool IsThrowingAnimActive()
	{
		// Reads the animator stored in MyStart, not the one GetAnimatorCurrent returns now.
		return mPlayerAnimator.GetBool(sThrowActiveHash);
	}

	public ThrowBehaviour GetCurrentThrowBehaviour()
	{
		return mThrowBehaviour;
	}

	/// <summary>
	/// Enabling the additive sets the no-tiltback bool to false, and disabling sets it to true.
	/// Both do nothing while the animator's object is inactive.
	/// </summary>
	public void EnableEatAdditive()
	{
		Animator animator = mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent();
		if(animator.gameObject.activeInHierarchy)
		{
			animator.SetBool(sEatAdditiveNoTiltbackHash, false);
		}
	}
	
	public void DisableEatAdditive()
	{
		Animator animator = mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent();
		if(animator.gameObject.activeInHierarchy)
		{
			animator.SetBool(sEatAdditiveNoTiltbackHash, true);
		}
	}

	bool ThrowEnded(CharState startState, CharState currentState, float timeOut)
	{
		// A throw ends when the animation event flag is set or the countdown has reached zero.
		return mPlayerLogic.MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent().IsPermaFlagSet(GetThrowFlag()) || timeOut <= 0.0f;
	}

	void OnLevelEntranceEnteringLevelStart(LevelEntranceEnteringLevelStart ev)
	{
		// Each listener removes itself after it fires once, so mEnteringLevel stays true from the
		// end of the fade-out to the end of the next fade-in, and releases are ignored in between.
		EventDispatcher<FadeInEnd>.Subscribe(OnFadeInEnd);
		EventDispatcher<FadeOutEnd>.Subscribe(OnFadeOutEnd);
	}
	
	void OnFadeOutEnd(FadeOutEnd ev)
	{
		mEnteringLevel = true;
		EventDispatcher<FadeOutEnd>.Unsubscribe(OnFadeOutEnd);
	}
	
	void OnFadeInEnd(FadeInEnd ev)
	{
		mEnteringLevel = false;
		EventDispatcher<FadeInEnd>.Unsubscribe(OnFadeInEnd);
	}
	
	void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorld ev)
	{
		StopThrowingRoutine();
	}

	void OnSceneTransitionExited2DLevel(SceneTransitionExited2DLevel ev)
	{
		StopThrowingRoutine();
	}

	/// <summary>
	/// Acts only when a coroutine handle exists. StartThrow's unlock code never runs after a stop,
	/// so rotation writing is restored here from the current state's own setting.
	/// </summary>
	void StopThrowingRoutine()
	{
		if(mThrowingRoutine != null)
		{
			mPlayerLogic.StopCoroutine(mThrowingRoutine);
			mThrowingRoutine = null;

			if(IsThrowing())
			{
				mThrowBehaviour = ThrowBehaviour.None;
				PlayerState currentState = (PlayerState)mPlayerLogic.StateLogic.GetState();
				currentState.rotate.SetRotationWriteEnabled(currentState.GetRotationWriteEnabled());
			}
		}
	}

	private string GetThrowFlag()
	{
		return sAnimationEventQualifierThrow;
	}

	bool CanPick(CarryBehaviourFlag stateMask)
	{
		return IsFlagRaised(stateMask, CarryBehaviourFlag.CanPick);
	}

	bool CanThrow(CarryBehaviourFlag stateMask)
	{
		return IsFlagRaised(stateMask, CarryBehaviourFlag.CanThrow);
	}

	bool CanDrop(CarryBehaviourFlag stateMask)
	{
		return IsFlagRaised(stateMask, CarryBehaviourFlag.CanDrop);
	}

	/// <summary>
	/// Every bit of flag must be present. For example, CarryBehaviour3D (CanPick | CanThrow) passes
	/// CanThrow but fails CanDrop.
	/// </summary>
	bool IsFlagRaised(CarryBehaviourFlag stateMask, CarryBehaviourFlag flag)
	{
		return (stateMask & flag) == flag;
	}
}
