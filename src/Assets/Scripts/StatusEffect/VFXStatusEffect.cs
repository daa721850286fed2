/*
 * One-shot status effect that plays a visual effect on the owner by identifier, optionally at the
 * attack hit point.
 */
using UnityEngine;

public class VFXStatusEffect : StatusEffect
{
	public VFXStatusEffect(StatusEffectData data) : base(data)
	{
	}

	public override bool Activate(StatusEffects owner, Attack.AttackHitInfo? hitInfo)
	{
		if (!base.Activate(owner, hitInfo))
		{
			return false;
		}
		VFXStatusEffectData vFXStatusEffectData = (VFXStatusEffectData)mBaseData;
		if (vFXStatusEffectData.PlayAtHitPoint)
		{
			// This branch needs hitInfo, because reading .Value on a null hitInfo throws
			// InvalidOperationException.
			owner.VisualEffects.PlayOneShotEffect(vFXStatusEffectData.EffectIdentifier, hitInfo.Value.HitPoint);
		}
		else
		{
			owner.VisualEffects.PlayOneShotEffect(vFXStatusEffectData.EffectIdentifier);
		}
		// Returning false keeps StatusEffects from storing the effect; the visual is
		// fire-and-forget.
		return false;
	}
}
