/*
 * Asset that holds the lerp set PlayerOverrideInAirLerpSet applies, with one reusable effect
 * instance created when it loads.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PlayerOverrideInAirLerpSet", menuName = "StatusEffects/PlayerOverrideInAirLerpSet")]
public class PlayerOverrideInAirLerpSetData : PlayerStatusEffectData
{
    public PlayerLerpSet Original;
    /// <summary>
    /// The effect passes only Override to the motion component.
    /// </summary>
    public PlayerLerpSet Override;

    public PlayerOverrideInAirLerpSetData()
    {
        // Registered under the AccelerationScalar type.
        StatusEffectType = StatusEffectType.AccelerationScalar;
    }

    public PlayerOverrideInAirLerpSet DefaultStatusEffect { get; private set; }

    private void OnEnable()
    {
        DefaultStatusEffect = new PlayerOverrideInAirLerpSet(this);
    }

    public override StatusEffect CreateStatusEffect()
    {
        DefaultStatusEffect.Reset();

        return DefaultStatusEffect;
    }
}
