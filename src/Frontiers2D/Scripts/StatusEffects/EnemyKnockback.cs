/*
 * Status effect that pushes an enemy's rigidbody by adding a velocity on every physics step, and
 * deactivates once the accumulated time passes the effect's duration.
 */
using UnityEngine;

public class EnemyKnockback : StatusEffect
{
	RigidbodyMover mRigidbodyMover;
	float mTime;
	Vector3 mKnockbackForce;
	
	public EnemyKnockback(StatusEffectData data) : base(data)
	{
	}
	
	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (!base.Activate(owner, hitInfo))
		{
			return false;
		}
		
		mTime = 0f;
		
		KnockbackData knockbackData = mBaseData as KnockbackData;
		// The force is computed once here from the hit and reused on every physics step.
		mKnockbackForce = knockbackData.GetKnockbackForce(hitInfo.Value);
		
		EnemyController enemyController = owner.GetComponent<EnemyController>();
		mRigidbodyMover = enemyController.RigidBody.GetComponent<RigidbodyMover>();
		
		return true;
	}
    
	public override void FixedUpdate()
	{
		KnockbackData knockbackData = mBaseData as KnockbackData;
		// Outside a 2D scene, only the horizontal direction of the stored force is kept, rescaled
		// to Strength, with VelocityYAddition added upward. For example, force (3, 5, 4) with
		// Strength 10 gives (6, 0, 8) plus the addition. A vertical or zero force falls back to
		// Vector3.back.
		if (!DestroyableMonoBehaviourSingleton<WorldInfo>.exists || !DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
		{
			Vector3 normal = mKnockbackForce;
			normal = Vector3.ProjectOnPlane(normal, Vector3.up).normalized;
			if (normal.IsZero())
			{
				normal = Vector3.back;
			}
			normal *= knockbackData.Strength;
			normal.y += knockbackData.VelocityYAddition;
			mRigidbodyMover.AddToVelocity(normal);
		}
		else
		{
			mRigidbodyMover.AddToVelocity(mKnockbackForce);
		}
		
		mTime += Time.deltaTime;
		if (mTime > GetEffectDuration())
		{
			Deactivate();
		}
	}
}
