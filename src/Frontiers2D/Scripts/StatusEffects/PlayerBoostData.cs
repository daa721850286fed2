/*
 * Asset that holds the boost curve and the in-air timescale for PlayerBoost, with one reusable
 * effect instance created when it loads.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerBoost", menuName = "StatusEffects/PlayerBoost")]
[System.Serializable]
public class PlayerBoostData : PlayerStatusEffectData 
{
    public PlayerBoost DefaultStatusEffect;
    
    [Header("Boost Curve")] 
    public AnimationCurve BoostCurve;
    
    /// <summary>
    /// Values below 1 slow the curve's progress while the player is airborne, and values above 1
    /// speed it up.
    /// </summary>
    [Header("Contextual Modifiers")]
    
    [Tooltip("The value taken from the curve is scaled by this value when the player is not grounded.")]
    public float InAirTimescaleMultiplier = 1;
    
    public PlayerBoostData()
    {
        StatusEffectType = StatusEffectType.Boost;
    }

    private void OnEnable()
    {
        DefaultStatusEffect = new PlayerBoost(this);
    }

    public override StatusEffect CreateStatusEffect()
    {
        DefaultStatusEffect.Reset();

        return DefaultStatusEffect;
    }
}
