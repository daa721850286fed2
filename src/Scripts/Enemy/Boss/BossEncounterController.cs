/*
 * Restarts the encounter's state machine on reset by stopping it and starting it again.
 */
using UnityEngine;
using NodeCanvas.StateMachines;

public class BossEncounterController : MonoBehaviour, IResettable {

	public BossController Boss;

	private FSMOwner mFSM;

	private void Awake() {
		mFSM = this.GetComponentWithAssert<FSMOwner>();
	}

	public void DoReset() {
		mFSM.StopBehaviour(true);
		mFSM.StartBehaviour();
	}
}
