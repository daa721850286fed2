/*
 * Status effect that blocks player movement and camera control while it is active.
 */
using UnityEngine;

public class PlayerBounceOff : StatusEffect
{
	protected float mVelocity;
    
	public PlayerBounceOff(StatusEffectData data) : base(data)
	{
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
