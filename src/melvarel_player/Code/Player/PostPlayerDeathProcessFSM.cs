/*
 * Runs a post-death step as a NodeCanvas state machine: StartProcess enables the FSMOwner fetched
 * in Awake and starts it, and NotifyEnd is raised only on a successful finish. Enable and disable
 * are ignored while paused, so pausing neither disables nor stops the machine.
 */
using System;
using NodeCanvas.StateMachines;
using UnityEngine;

public class PostPlayerDeathProcessFSM : PostPlayerDeathProcess
{
	private FSMOwner mFSM;
	private Action<bool> mOnFSMFinish;


	
	protected void Awake()
	{
		// Cached once so every StartBehaviour call reuses one delegate instead of converting the
		// method group again.
		mOnFSMFinish = OnFSMFinish;
		mFSM		 = this.GetComponentWithAssert<FSMOwner>();
	}

	private void OnEnable()
	{
		if( Singleton<PauseController>.instance.IsPaused )
			return;
		mFSM.enabled = false;
	}
	private void OnDisable()
	{
		if( Singleton<PauseController>.instance.IsPaused )
			return;
		mFSM.StopBehaviour( false );
	}

	public override void StartProcess()
	{
		mFSM.enabled = true;
		mFSM.StartBehaviour( mOnFSMFinish );
	}

	private void OnFSMFinish( bool success )
	{
		if( success )
			NotifyEnd();
	}
}
