/*
 * Puts the player into the 3D fall-stun state, refusing when already stunned or dead; it returns
 * true only when the state changes.
 */
using System;

public class PlayerStun : PlayerStatusEffect
{
	public PlayerStun(StatusEffectData data) : base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (base.Activate(owner, hitInfo))
		{
			PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetState();
			if (mPlayerLogic.StateLogic.GetState() == mPlayerLogic.States.State3DFallStun)
			{
				return false;
			}
			// Death is read from the current state's flag mask.
			if (playerState.IsMaskFlagAllSet(StateFlagMask.Flags.IsDead))
			{
				return false;
			}
			mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State3DFallStun);
			return true;
		}
		return false;
	}
}
