/*
 * Activate takes the force for a hit, may start a flash and switch to the knockback state, and
 * FixedUpdate then pushes the player each physics step until Duration has passed and the effect
 * deactivates itself.
 */
using UnityEngine;

public class PlayerKnockback : PlayerStatusEffect
{
	private float mTime;
	private Vector3 mKnockbackForce;

	public PlayerKnockback() : base(null)
	{
	}

	public PlayerKnockback(StatusEffectData data) : base(data)
	{
	}

	/// <summary>
	/// Lets one instance be reused with new data.
	/// </summary>
	public void Reset(StatusEffectData data)
	{
		mBaseData = data;
		base.Reset();
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (!base.Activate(owner, hitInfo))
		{
			return false;
		}
		if (mPlayerLogic.MyPlayerAsk.IsDead())
		{
			return false;
		}
		mTime = 0f;
		PlayerKnockbackData playerKnockbackData = mBaseData as PlayerKnockbackData;
		mKnockbackForce = playerKnockbackData.GetKnockbackForce(hitInfo.Value);
		if (playerKnockbackData.DoFlash)
		{
			mPlayerLogic.MyPlayerMaterial.StartFlash(mPlayerLogic.MyPlayerAttackable.GetRecoveryWindowDurationCurrent(), true);
		}
		if (playerKnockbackData.EnterKnockbackState)
		{
			PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetState();
			mPlayerLogic.StateLogic.SetState(playerState.GetPlayerStateKnockback());
		}
		return true;
	}

	/// <summary>
	/// Overrides without calling base, so per-frame work is skipped; the push runs in FixedUpdate.
	/// </summary>
	public override void Update()
	{
	}

	public override void FixedUpdate()
	{
		base.FixedUpdate();
		PlayerKnockbackData playerKnockbackData = mBaseData as PlayerKnockbackData;
		if (playerKnockbackData.ResetVelocity)
		{
			mPlayerLogic.VelocityCache.ResetVelocity();
		}
		if (!DestroyableMonoBehaviourSingleton<WorldInfo>.exists || !DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
		{
			Vector3 force = mKnockbackForce;
			// Outside 2D scenes the push is flattened and normalised: force (3,4,0) becomes
			// (1,0,0), then Strength 5 and VelocityYAddition 2 give (5,2,0).
			force = Vector3.ProjectOnPlane(force, Vector3.up).normalized;
			if (force.IsZero())
			{
				// A purely vertical force flattens to zero, so it falls back to pushing backwards.
				force = Vector3.back;
			}
			force *= playerKnockbackData.Strength;
			force.y += playerKnockbackData.VelocityYAddition;
			mPlayerLogic.VelocityCache.AddToVelocity(force);
		}
		else if (playerKnockbackData.PushForceOverDuration != null && playerKnockbackData.PushForceOverDuration.length > 0)
		{
			// In 2D the curve scales the force by elapsed time and feeds external velocity.
			Vector3 additiveVel = mKnockbackForce * playerKnockbackData.PushForceOverDuration.Evaluate(mTime);
			mPlayerLogic.VelocityCache.AddToExternalVelocity(additiveVel);
		}
		else
		{
			mPlayerLogic.VelocityCache.AddToVelocity(mKnockbackForce);
		}
		// Inside FixedUpdate, Time.deltaTime is the fixed step.
		mTime += Time.deltaTime;
		if (mTime >= playerKnockbackData.Duration)
		{
			Deactivate();
		}
	}
}
