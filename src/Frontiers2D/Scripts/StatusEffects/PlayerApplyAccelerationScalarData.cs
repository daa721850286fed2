/*
 * Asset that holds the acceleration curve and the exit-air option for
 * PlayerApplyAccelerationScalar.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerApplyAccelerationScalar", menuName = "StatusEffects/PlayerApplyAccelerationScalar")]
public class PlayerApplyAccelerationScalarData : PlayerStatusEffectData
{
    public AnimationCurve ScalarOverTimeCurve;

    public bool CancelOnExitAir;

    public PlayerApplyAccelerationScalarData()
    {
        StatusEffectType = StatusEffectType.AccelerationScalar;
    }

    public PlayerApplyAccelerationScalar DefaultStatusEffect { get; private set; }

    private void OnEnable()
    {
        DefaultStatusEffect = new PlayerApplyAccelerationScalar(this);
    }
    
    /// <summary>
    /// Resets and returns the one instance built in OnEnable, so every request for this asset
    /// shares that object.
    /// </summary>
    public override StatusEffect CreateStatusEffect()
    {
        DefaultStatusEffect.Reset();
        
        return DefaultStatusEffect;
    }
}
