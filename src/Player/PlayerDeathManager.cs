/*
 * Coordinates what follows a player death. Registered post-death processes run first, and each
 * reports completion through a cached callback. Once the list empties, the sequence starts again
 * with no processes and applies the world's death rule: a player reset with a silhouette animation
 * and fade-out, a game over, or a return to the hub. Level reset and fade-in events bracket a
 * restart window during which the death rule is not applied again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used to manage the the storm and post-death sequences.
/// </summary>
public class PlayerDeathManager : DestroyableMonoBehaviourSingleton<PlayerDeathManager>
{
	private readonly List<PostPlayerDeathProcess> mPostDeathProcesses = new List<PostPlayerDeathProcess>();
	private bool mRunningPostDeathSequence;
	private bool mMidRestart;
	private Action<PostPlayerDeathProcess> mOnPostDeathProcessEnd;

	protected override void Awake()
	{
		base.Awake();
		// Caching the delegate avoids allocating a new one for every Subscribe and Unsubscribe
		// call on the processes.
		mOnPostDeathProcessEnd = OnPostDeathProcessEnd;
		EventDispatcher<FadeInEnd>.Subscribe(OnFadeInEndEvent);
		EventDispatcher<LevelResetEvent>.Subscribe(OnLevelResetEvent);
	}
	
	protected override void OnDestroy()
	{
		// This covers a death reset that is still waiting for its fade-out when the manager is
		// destroyed.
		EventDispatcher<FadeOutEnd>.Unsubscribe(OnSceneHiddenAfterDeath);
		EventDispatcher<FadeInEnd>.Unsubscribe(OnFadeInEndEvent);
		EventDispatcher<LevelResetEvent>.Unsubscribe(OnLevelResetEvent);
		
		for (int i = 0; i < mPostDeathProcesses.Count; i++)
		{
			mPostDeathProcesses[i].Unsubscribe(mOnPostDeathProcessEnd);
		}
		
		mPostDeathProcesses.Clear();

		base.OnDestroy();
	}

	/// <summary>
	/// Starts the post death sequence(s). If there are none the restart process will start
	/// </summary>
	public void StartPostDeathSequence()
	{
        // While processes are registered, this only starts them and returns. The death rule below
        // runs once OnPostDeathProcessEnd has removed the last one.
        if (mPostDeathProcesses.Count > 0)
		{
			for (int i = 0; i < mPostDeathProcesses.Count; i++)
			{
				mPostDeathProcesses[i].Subscribe(mOnPostDeathProcessEnd);
				mPostDeathProcesses[i].StartProcess();
			}

			return;
		}

		// Blocks a second reaction while a reset fade-out is pending, or between a level reset and
		// the next fade-in.
		if (mRunningPostDeathSequence || mMidRestart)
		{
			return;
		}
	    
        MonoBehaviourSingleton<AnalyticsEngine>.instance.Trigger(AnalyticsEngine.EventTrigger.LevelFail);

		switch (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.OnPlayerDeath)
		{
			case WorldInfo.OnPlayerDeathType.ResetPlayer:
				mRunningPostDeathSequence = true;
				DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.Animate(true);
				EventDispatcher<FadeOutEnd>.Subscribe(OnSceneHiddenAfterDeath);
				break;

			case WorldInfo.OnPlayerDeathType.GameOver:
				EventDispatcher<LevelEndSequenceChallengeFinishedEvent>.Dispatch();
				break;

			case WorldInfo.OnPlayerDeathType.ReturnToHub:
				DestroyableMonoBehaviourSingleton<LevelLoader>.instance.ReturnToHub();
				break;
		}
	}

	private void OnPostDeathProcessEnd(PostPlayerDeathProcess postDeath)
	{
		postDeath.Unsubscribe(mOnPostDeathProcessEnd);
		mPostDeathProcesses.Remove(postDeath);
				
		if (mPostDeathProcesses.Count <= 0)
		{
			StartPostDeathSequence();
		}
	}

	private void OnSceneHiddenAfterDeath(FadeOutEnd ev)
	{
		// Clearing the flag and unsubscribing ends the one-shot reset, so the next death can react
		// again.
		mRunningPostDeathSequence = false;
		EventDispatcher<ChallengeDeathFadeOutEvent>.Dispatch();
		DestroyableMonoBehaviourSingleton<HudSilhouetteController>.instance.Animate(false);
		EventDispatcher<FadeOutEnd>.Unsubscribe(OnSceneHiddenAfterDeath);
	}

	private void OnFadeInEndEvent(FadeInEnd ev)
	{
		mMidRestart = false;
	}

	private void OnLevelResetEvent(LevelResetEvent ev)
	{
		mMidRestart = true;
	}

	public void RegisterPostDeathProcess(PostPlayerDeathProcess process)
	{
		mPostDeathProcesses.Add(process);
	}

	public void UnregisterPostDeathProcess(PostPlayerDeathProcess process)
	{
		mPostDeathProcesses.Remove(process);
	}
}
