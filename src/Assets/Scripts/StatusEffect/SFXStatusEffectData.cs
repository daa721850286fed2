/*
 * Data asset for SFXStatusEffect that hands out one shared effect instance, built in OnEnable and
 * reset before each reuse.
 */
using System;
using UnityEngine;

[Serializable, CreateAssetMenu]
public class SFXStatusEffectData : StatusEffectData
{
	public SerialisedWwiseID Event;
	public SFXStatusEffect DefaultStatusEffect;
	public GameObject DetachedSoundObject;

	private void OnEnable()
	{
		DefaultStatusEffect = new SFXStatusEffect(this);
	}

	public override StatusEffect CreateStatusEffect()
	{
		// Reset clears the active flag left by the previous base.Activate, which would otherwise
		// make the next activation fail.
		DefaultStatusEffect.Reset();
		return DefaultStatusEffect;
	}
}
