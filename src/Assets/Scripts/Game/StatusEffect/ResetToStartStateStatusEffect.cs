/*
 * Returns the owner's object to its cached start state and re-enables its GameObject; activation
 * returns false even then.
 */
using UnityEngine;

public class ResetToStartStateStatusEffect : StatusEffect
{
	public ResetToStartStateStatusEffect(StatusEffectData data) : base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (!base.Activate(owner, hitInfo))
		{
			return false;
		}
		ObjectStateCache componentWithAssert = owner.GetComponentWithAssert<ObjectStateCache>();
		componentWithAssert.ResetToStartState();
		componentWithAssert.gameObject.SetActive(true);
		return false;
	}
}
