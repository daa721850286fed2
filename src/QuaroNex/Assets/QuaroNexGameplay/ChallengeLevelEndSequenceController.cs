/*
 * Runs a challenge level's end sequence: starting it disables pausing, makes player 0 invulnerable
 * and asks the TimeMachine to move the time scale from StartTimeScale to TimeScale over
 * TweenDuration with the chosen ease. Ending the sequence, leaving a 2D level through a scene
 * transition, or a level reset all lead to one reset routine. That routine restores time, pausing
 * and vulnerability only while a time state ID is held.
 */
using UnityEngine;

public class ChallengeLevelEndSequenceController : MonoBehaviour
{
	public float TimeScale;
	public float StartTimeScale;
	public float TweenDuration;
	TimeMachineStateID mTimeMachineStateID = TimeMachineStateID.InvalidID;
	public ETweens Ease = ETweens.Linear;

	// Unity Methods -------------------------------------------------------------------------------

	void Awake()
	{
		EventDispatcher<SceneTransitionExited2DLevel>.Subscribe( OnOnSceneTransitionExited2DLevel );
		EventDispatcher<LevelResetEvent>.Subscribe( OnLevelResetEvent );
	}

	void OnDestroy()
	{
		EventDispatcher<SceneTransitionExited2DLevel>.Unsubscribe( OnOnSceneTransitionExited2DLevel );
		EventDispatcher<LevelResetEvent>.Unsubscribe( OnLevelResetEvent );
	}

	// Public --------------------------------------------------------------------------------------

	public void ChallengeLevelEndSequenceStart()
	{
		PauseMenuControllerBase.DisablePause();

		var player = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer( 0 );
		player.MyPlayerAttackable.IsInvulnerable = true;

		// The stored ID marks the sequence as running and is what ResetChallengeSequence later
		// passes to ResetTime.
		mTimeMachineStateID = DestroyableMonoBehaviourSingleton<TimeMachine>.instance.SetTimeScale(
				TimeScale,
				Ease,
				StartTimeScale,
				TweenDuration,
				TimeStateFlag.None );
	}

	public void ChallengeLevelEndSequenceEnd()
	{
		ResetChallengeSequence();
	}

	// Private -------------------------------------------------------------------------------------

	void OnOnSceneTransitionExited2DLevel( SceneTransitionExited2DLevel ev )
	{
		ResetChallengeSequence();
	}

	void OnLevelResetEvent( LevelResetEvent ev )
	{
		ResetChallengeSequence();
	}

	void ResetChallengeSequence()
	{
		// Clearing the ID after the first reset means later reset or transition events do nothing
		// until the sequence starts again.
		if( mTimeMachineStateID != TimeMachineStateID.InvalidID )
		{
			DestroyableMonoBehaviourSingleton<TimeMachine>.instance.ResetTime( mTimeMachineStateID );
			mTimeMachineStateID = TimeMachineStateID.InvalidID;

			PauseMenuControllerBase.EnablePause();

			var player = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer( 0 );
			player.MyPlayerAttackable.IsInvulnerable = false;
		}
	}
}
