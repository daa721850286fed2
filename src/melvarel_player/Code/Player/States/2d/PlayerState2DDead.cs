/*
 * The 2D dead state. Entry applies the shared 2D main and dead setups, stops the tongue, drops any
 * held item, clears the last hit info and drops the quills collected since the last checkpoint.
 * Updates are handed to the shared dead logic, which starts the post-death sequence.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DDead : PlayerState
{
	public override void StateEnter(CharState fromState)
	{
		statesCommon.Common2DMain.StateEnterCheck( fromState, this );
		statesCommon.Common2DDead.StateEnterCheck( fromState, this );
		StateEnterStartDefaultAnimation( fromState, this );

		logic.MyPlayerTongue.InterruptTongue();
		if( logic.MyPlayerThrow.Item )
			logic.MyPlayerAsk.DropHeldItem();
		
		logic.MyPlayerAttackable.LastAttackHitInfo = null;
		logic.MyQuillDropper.Drop( DestroyableMonoBehaviourSingleton<PickupManager>.instance.GetAmountCollectedSinceLastCheckpoint( PickupType.Quill ) );
	}

	/// <summary>
	/// Read by the shared dead setup on entry, so rotation writes stay off for as long as the
	/// player is dead.
	/// </summary>
	public override bool GetRotationWriteEnabled()
	{
		return false;
	}

	public override void StateUpdate()
	{
		statesCommon.Common2DDead.StateUpdate( this );
	}

	public override void StateExit(CharState intoState)
	{
		statesCommon.Common2DDead.StateExitCheck( intoState, this );
		statesCommon.Common2DMain.StateExitCheck( intoState, this );
	}
}
