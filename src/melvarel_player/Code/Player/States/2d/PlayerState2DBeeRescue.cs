/*
 * Holds the player during a bee rescue: pausing is disabled and the player's ask component is
 * suspended for the whole state. Exit re-enables both and subtracts one from the bee guard armour,
 * so each rescue that ends costs one armour point.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DBeeRescue : PlayerState
{


	public override void StateEnter( CharState fromState )
	{
		base.StateEnter( fromState );
		StateEnterStartDefaultAnimation( fromState, this );
		PauseMenuControllerBase.DisablePause();

		logic.MyPlayerAsk.SetSuspended( true );
		statesCommon.Common2DMain.StateEnterCheck( fromState, this );
	}

	public override void StateUpdate()
	{
		base.StateUpdate();
	}

	public override void StateExit( CharState intoState )
	{
		PauseMenuControllerBase.EnablePause();

		logic.MyPlayerAsk.SetSuspended( false );
		logic.MyPlayerBeeGuardArmour.SubtractFromArmour( 1 );
		statesCommon.Common2DMain.StateExitCheck( intoState, this );
		base.StateExit( intoState );
	}
}
