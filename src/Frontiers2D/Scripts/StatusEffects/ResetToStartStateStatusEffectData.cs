/*
 * Asset of the ResetToStartState type that builds its single effect instance when it loads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ResetToStartStateStatusEffectData", menuName = "StatusEffects/ResetToStartStateStatusEffectData")]
public class ResetToStartStateStatusEffectData : StatusEffectData
{
    public ResetToStartStateStatusEffectData()
    {
        StatusEffectType = StatusEffectType.ResetToStartState;
    }

    public ResetToStartStateStatusEffect DefaultStatusEffect { get; private set; }

    private void OnEnable()
    {
        DefaultStatusEffect = new ResetToStartStateStatusEffect(this);
    }

    /// <summary>
    /// Resets and returns the same instance every time, so all callers share one effect for each
    /// asset.
    /// </summary>
    public override StatusEffect CreateStatusEffect()
    {
        DefaultStatusEffect.Reset();

        return DefaultStatusEffect;
    }
}
