/*
 * Switches the player between physics movement and NavMesh movement, then ends. Turning it on
 * makes the player invulnerable and kinematic, picks an idle state and enables the agent; turning
 * it off undoes those settings.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Ask Player to Use NavMesh")]
[Category ("Scriptos/Player")]
public class AskPlayerSetUseNavMesh : PlayerActionTask
{
	public BBParameter<bool> UseNavMesh;

	protected override string info
	{
		get { return "Set Player Use NavMesh = " + UseNavMesh; }
	}

	protected override void OnExecute()
	{
		base.OnExecute();

		if (UseNavMesh.value)
		{
			StartUsingNavMesh();
		}
		else
		{
			StopUsingNavMesh();
		}

		EndAction();
	}

	void StartUsingNavMesh()
	{
		mPlayerLogic.MyPlayerAttackable.IsInvulnerable = true;
		mPlayerLogic.MyRigidbody.isKinematic = true;

		mPlayerLogic.MyPlayerAsk.SetAppropriateIdleState();
		mPlayerLogic.MyPlayerAsk.SetMoveOnNavMesh(true);

		// The agent is enabled only after the rigidbody is kinematic and NavMesh movement has been
		// requested.
		mPlayerLogic.MyPlayerNavMeshAgent.enabled = true;
	}

	void StopUsingNavMesh()
	{
		mPlayerLogic.MyPlayerAsk.SetMoveOnNavMesh(false);

		mPlayerLogic.MyRigidbody.isKinematic = false;
		mPlayerLogic.MyPlayerAttackable.IsInvulnerable = false;

		mPlayerLogic.MyPlayerNavMeshAgent.enabled = false;
	}
}
