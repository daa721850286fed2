/*
 * Data asset for VFXStatusEffect that reuses one effect instance, created in OnEnable and reset on
 * each CreateStatusEffect call.
 */
using System;
using UnityEngine;

[Serializable, CreateAssetMenu]
public class VFXStatusEffectData : StatusEffectData
{
	public string EffectIdentifier;
	public bool PlayAtHitPoint;
	public VFXStatusEffect DefaultStatusEffect;

	private void OnEnable()
	{
		DefaultStatusEffect = new VFXStatusEffect(this);
	}

	public override StatusEffect CreateStatusEffect()
	{
		DefaultStatusEffect.Reset();
		return DefaultStatusEffect;
	}
}
