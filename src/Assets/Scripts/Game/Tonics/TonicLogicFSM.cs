/*
 * Runs a NodeCanvas FSM from a prefab as a tonic's behaviour. Activate instantiates the owner
 * under the TonicManager, runs its Activate state to completion synchronously, hides the object,
 * then enters an Update state if one exists; Deactivate reruns the owner through its Deactivate
 * state and destroys it.
 */
using System;
using NodeCanvas;
using NodeCanvas.BehaviourTrees;
using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;

[CreateAssetMenu(fileName = "TonicLogicFSM", menuName = "Tonics/TonicLogicFSM")]
public class TonicLogicFSM : TonicLogic
{
	public FSMOwner FSMOwnerPrefab;

	private static readonly string sActivateStateName = "Activate";

	private static readonly string sUpdateStateName = "Update";

	private static readonly string sDeactivateStateName = "Deactivate";

	private FSMOwner mFSMOwner;

	public override void Activate()
	{
		this.mFSMOwner = UnityEngine.Object.Instantiate<FSMOwner>(this.FSMOwnerPrefab, DestroyableMonoBehaviourSingleton<TonicManager>.instance.transform);
		this.mFSMOwner.gameObject.SetActive(true);
		this.mFSMOwner.StartBehaviour();
		if (this.UpdateFSMStateUtilFinsihed(sActivateStateName))
		{
			this.OnActivateFSMFinish(true);
		}
		else
		{
			// When the Activate state is missing or never finishes, the Update state is skipped.
			this.OnActivateFSMFinish(false);
			return;
		}
		FSM behaviour = this.mFSMOwner.behaviour;
		FSMState stateWithName = behaviour.GetStateWithName(sUpdateStateName);
		if (stateWithName != null)
		{
			this.mFSMOwner.StartBehaviour();
			behaviour.EnterState(stateWithName);
		}
	}

	public override void Deactivate()
	{
		// A still-running Update state is stopped before the Deactivate state is triggered.
		if (this.mFSMOwner.isRunning)
		{
			this.mFSMOwner.StopBehaviour(true);
		}
		this.mFSMOwner.gameObject.SetActive(true);
		this.mFSMOwner.StartBehaviour();
		if (this.UpdateFSMStateUtilFinsihed(sDeactivateStateName))
		{
			this.OnDeactivateFSMFinish(true);
		}
		else
		{
			this.OnDeactivateFSMFinish(false);
		}
	}

	private bool UpdateFSMStateUtilFinsihed(string stateName)
	{
		if (this.mFSMOwner.TriggerState(stateName) == null)
		{
			return false;
		}
		int num = 0;
		// Updates the FSM by hand until it stops; the 1001st update counts as a failure.
		while (this.mFSMOwner.isRunning)
		{
			this.mFSMOwner.UpdateBehaviour();
			num++;
			if (num > 1000)
			{
				return false;
			}
		}
		return true;
	}

	private void OnActivateFSMFinish(bool success)
	{
		this.mFSMOwner.gameObject.SetActive(false);
	}

	private void OnDeactivateFSMFinish(bool success)
	{
		UnityEngine.Object.Destroy(this.mFSMOwner.gameObject);
		this.mFSMOwner = null;
	}
}
