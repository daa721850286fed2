/*
 * Status effect that, on a successful activation for a living player, tries to put the player into
 * the 2D or 3D jump-bounce-off state, picked by whether the scene is 2D; it returns false on every
 * path.
 */
using UnityEngine;

public class PlayerBounceOff : PlayerStatusEffect
{
	public PlayerBounceOff(StatusEffectData data) : base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (base.Activate(owner, hitInfo))
		{
			if (mPlayerLogic.MyPlayerAsk.IsDead())
			{
				return false;
			}
			var component = hitInfo.Value.Attacker.GetComponent<JumpBounceOffSettings>();
			bool inStateGroundPound = mPlayerLogic.MyPlayerAsk.IsInStateGroundPound();
			// The up axis of the collider from the attackable's last hit serves as the bounce
			// direction.
			Collider attackCollider = hitInfo.Value.Attackable.LastAttackHitInfo.Value.Attack.AttackCollider;
			PlayerStateJumpBounceOffCommon playerStateJumpBounceOffCommon;
			if (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
			{
				playerStateJumpBounceOffCommon = mPlayerLogic.States.State2DJumpBounceOff;
			}
			else
			{
				playerStateJumpBounceOffCommon = mPlayerLogic.States.State3DJumpBounceOff;
			}
			PlayerStateJumpBounceOffCommon playerStateJumpBounceOffCommon2 = playerStateJumpBounceOffCommon;
			playerStateJumpBounceOffCommon2.TryEnterState(hitInfo.Value.Attackable.LastAttackHitInfo.Value.Attacker.gameObject, attackCollider.transform.up, component, inStateGroundPound);
		}
		return false;
	}
}
