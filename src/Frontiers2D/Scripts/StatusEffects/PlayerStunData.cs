/*
 * Asset that creates one PlayerStun effect when it loads and returns it reset for each request.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerStun", menuName = "StatusEffects/PlayerStun")]
[System.Serializable]
public class PlayerStunData : PlayerStatusEffectData 
{
    private PlayerStun DefaultStatusEffect;

    /// <summary>
    /// Defaults to a two-second incapacitating effect of the Stun type.
    /// </summary>
    public PlayerStunData() : base()
    {
        Duration = 2.0f;
        StatusEffectType = StatusEffectType.Stun;
        Incapacitate = true;
    }

    private void OnEnable()
    {
        DefaultStatusEffect = new PlayerStun(this);
    }

    public override StatusEffect CreateStatusEffect()
    {
        DefaultStatusEffect.Reset();

        return DefaultStatusEffect;
    }
}
