using UnityEngine;

/// <summary>
/// Player knockback status effect.
/// </summary>
public class PlayerKnockback : PlayerStatusEffect
{
	/// <summary>
	/// If the player is within "range" seconds of the start/end of the knockback
	/// when they take damage, don't do directional damage.
	/// </summary>
	protected const float KnockbackTimeNeededForRandomDirection = 0.2f;

	// Velocity and direction.
	protected float mVelocity;
	protected Vector3 mDirection;
	
	/// <summary>
	/// Initializes a new instance of the PlayerKnockback class.
	/// </summary>
	/// <param name="data">Configurable entity data.</param>
	public PlayerKnockback(StatusEffectData data) : base(data)
	{
	}
	
	/// <summary>
	/// Activate the player knockback status effect.
	/// </summary>
	/// <param name="owner">Status effect owner.</param>
	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (!base.Activate(owner, hitInfo))
		{
			return false;
		}
		
		PlayerKnockbackData knockbackData = mBaseData as PlayerKnockbackData;
		// If in random direction mode, put the knockback force in a random direction.
		mDirection = Vector3.zero;
		if (knockbackData.DoRandomDirections && mElapsedTime > KnockbackTimeNeededForRandomDirection && mElapsedTime <= knockbackData.Duration - KnockbackTimeNeededForRandomDirection)
		{
			mDirection = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f)).normalized;
			mVelocity = knockbackData.Strength;
		}
		else
		{
			mDirection = knockbackData.GetKnockbackForce(hitInfo.Value);
			mVelocity = mDirection.magnitude;
			mDirection.Normalize();
		}
		
		return true;
	}
	
	/// <summary>
	/// End the status effect.
	/// </summary>
	public override bool Deactivate()
	{
		if (!base.Deactivate())
		{
			return false;
		}
		
		// Turn off the flash.
		GameObject characterModel = mPlayerLogic.Model;
		if (characterModel != null)
		{
			characterModel.SendMessage("StopDamageFlash");
		}

		return true;
	}
	
	/// <summary>
	/// Called in FixedUpdate() if the effect is active.
	/// </summary>
	public override void FixedUpdate()
	{
		if (!IsActive())
		{
			return;
		}
		
		// Apply the knockback force to the player's velocity.
		mPlayerLogic.Motion.StatusEffectVelocity = mDirection * mVelocity * GetKnockbackStrength();
		
		// Flash on the model.
		GameObject characterModel = mPlayerLogic.Model;
		if (characterModel != null)
		{
			characterModel.SendMessage("DoDamageFlash", 0.5f);			
		}
	}

	/// <summary>
	/// Cannot move while being knocked back.
	/// </summary>
	/// <returns>Whether or not the player can move.</returns>
	public override bool CanMove()
	{
		// Check to see if the player can be controlled.
		if (mPlayerLogic.GetPlayerActivePushMode() != Frontiers2D.PlayerControlMode.Hoover)
		{
			return false;
		}

		return false;
	}
}
