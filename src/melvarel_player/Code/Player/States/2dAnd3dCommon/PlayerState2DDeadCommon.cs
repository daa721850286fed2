/*
 * Dead-state logic shared by the dead states. Entry makes motion kinematic, blocks XZ input, turns
 * off joint updates, applies the state's rotation-write setting and turns the capsule trigger
 * ignore-on-disable setting off; exit reverses each of these. Each update waits for the 2DDeadEnd
 * animation event and then asks PlayerDeathManager to start the post-death sequence, only once per
 * entry.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DDeadCommon
{
	private const string AnimationEventQualifierDeadEnd = "2DDeadEnd";
	/// <summary>
	/// Reset on each entry so a second death starts its own post-death sequence.
	/// </summary>
	private bool mIsPostDeathSequenceStarted;



	public void StateEnterCheck( CharState sourceCharState, CharState enteringCharState )
	{
		PlayerState playerState = (PlayerState)enteringCharState;
		playerState.motion.SetMotionMode( PlayerMotion.MotionModes.ModeKinematic );
		playerState.logic.MyPlayerAsk.ToggleCapsuleColliderTriggersIgnoreOnDisable(false);

		// Paired with the unregister in StateExitCheck, so the input block lasts only as long as
		// the dead state.
		playerState.logic.RegisterDisableXZInputRequest();
		playerState.rotate.SetRotationWriteEnabled( playerState.GetRotationWriteEnabled() );
		playerState.joints.SetJointUpdateEnabled( false );

		mIsPostDeathSequenceStarted = false;
	}

	public void StateUpdate( CharState currentState )
	{
		PlayerState playerState = (PlayerState)currentState;
		var animationEventHandler = playerState.MyPlayerXFModels.GetPlayerAnimationEventHandlerCurrent();
		if( !mIsPostDeathSequenceStarted && animationEventHandler.IsEndFlagSet( AnimationEventQualifierDeadEnd ) )
		{
			DestroyableMonoBehaviourSingleton<PlayerDeathManager>.instance.StartPostDeathSequence();
			mIsPostDeathSequenceStarted = true;
		}
	}

	public void StateExitCheck( CharState destinationCharState, CharState exitingCharState )
	{
		PlayerState playerState = (PlayerState)exitingCharState;
		playerState.logic.UnregisterDisableXZInputRequest();
		playerState.rotate.SetRotationWriteEnabled( true );
		playerState.joints.SetJointUpdateEnabled( true );
		playerState.motion.SetMotionMode( PlayerMotion.MotionModes.ModeDefault );
		playerState.logic.MyPlayerAsk.ToggleCapsuleColliderTriggersIgnoreOnDisable(true);
	}
}
