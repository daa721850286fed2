/*
 * Status effect that blocks movement and camera control, and activates only when it is given hit
 * information.
 */
using UnityEngine;

public class PlayerStun : PlayerStatusEffect
{
	public const string PlayerStunAnimationName = "Stun";
	public const string PlayerStunStartAnimationName = "StunStart";
	public const string PlayerStunEndAnimationName = "StunEnd";
	
	protected float mVelocity;
	
	public PlayerStun(StatusEffectData data) : base(data)
	{
	}
	
	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		// The base activation runs first even when no hit info is passed; in that case its result
		// is discarded.
		bool baseCompleted = base.Activate(owner, hitInfo);
		
		if (hitInfo == null || !hitInfo.HasValue)
			return false;
		
		return baseCompleted;
	}
	
	public override bool CanMove()
	{
		return false;
	}
	
	public override bool CanMoveCamera()
	{
		return false;
	}
}
