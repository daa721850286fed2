/*
 * A ScriptableObject that builds one RumbleStatusEffect when enabled. It returns that same
 * instance, reset, from every CreateStatusEffect call.
 */
using System;
using UnityEngine;

[Serializable]
[CreateAssetMenu]
public class RumbleStatusEffectData : StatusEffectData
{
    public RumbleData RumbleData;

    public RumbleStatusEffect DefaultStatusEffect;

    private void OnEnable()
	{
		DefaultStatusEffect = new RumbleStatusEffect(this);
	}

	public override StatusEffect CreateStatusEffect()
	{
		DefaultStatusEffect.Reset();
		return DefaultStatusEffect;
	}
}
