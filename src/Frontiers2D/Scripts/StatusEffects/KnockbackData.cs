using UnityEngine;

/// <summary>
/// Base class for entities that want to have a knockback status effect.
/// </summary>
[System.Serializable]
public abstract class KnockbackData : PlayerStatusEffectData
{
    /// <summary>
    /// Set by each subclass in OnEnable; this base class never assigns it.
    /// </summary>
    public StatusEffect         DefaultStatusEffect;
    public float                VelocityYAddition;
    public float                Strength = 10f;
    public bool                 ResetVelocity = true;

    /// <summary>
    /// Overridable so subclasses can have custom functionality for determining the direction that a 
    ///     knockback should go in.
    /// </summary>
    public virtual Vector3 GetKnockbackForce(Attack.AttackHitInfo hitInfo)
    {
        Vector3 result;
        // Players are pushed away from the attack collider. Other attackables get the opposite
        // direction, toward it.
        if (hitInfo.Attackable.Type == EAttackables.Player)
        {
            result = hitInfo.Attackable.transform.position - hitInfo.Attack.AttackCollider.transform.position;
        }
        else
        {
            result = hitInfo.Attack.AttackCollider.transform.position - hitInfo.Attackable.transform.position;
        }
        
        return result.normalized * Strength;
    }

    /// <summary>
    /// Returns the same instance every time after Reset, so all users of this asset share one
    /// effect object.
    /// </summary>
    public override StatusEffect CreateStatusEffect()
    {
        DefaultStatusEffect.Reset();

        return DefaultStatusEffect;
    }
}
