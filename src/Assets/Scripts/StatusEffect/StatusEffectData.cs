/*
 * Base data asset holding a status effect's type, incapacitation and invulnerability flags and
 * duration, and creating a new StatusEffect for each application.
 */
using System;
using UnityEngine;

[Serializable]
public class StatusEffectData : ScriptableObject
{
	public StatusEffectType StatusEffectType;
	[Tooltip("Set to true if this effect should stop the affected object from performing actions.")]
	public bool Incapacitate;
	[Tooltip("Set to true if this effect should have a invunerability cool down on the affected attackable after connecting.")]
	public bool HasInvunerability;
	/// <summary>
	/// A value of zero or less, including the default -1, means StatusEffect.Update never times the
	/// effect out.
	/// </summary>
	public float Duration = -1f;

	public virtual StatusEffect CreateStatusEffect()
	{
		return new StatusEffect(this);
	}

	public virtual void OnStatusEffectFinish(StatusEffect effect)
	{
	}
}
