/*
 * Asset that creates one PlayerBounceOff effect when it loads and hands it out reset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PlayerBounceOff", menuName = "StatusEffects/PlayerBounceOff")]
[System.Serializable]
public class PlayerBounceOffData : StatusEffectData
{
    private PlayerBounceOff DefaultStatusEffect;

    /// <summary>
    /// Defaults to a two-second incapacitating effect registered as the Stun type.
    /// </summary>
    public PlayerBounceOffData() : base()
    {
        Duration = 2.0f;
        StatusEffectType = StatusEffectType.Stun;
        Incapacitate = true;
    }

    private void OnEnable()
    {
        DefaultStatusEffect = new PlayerBounceOff(this);
    }

    public override StatusEffect CreateStatusEffect()
    {
        DefaultStatusEffect.Reset();

        return DefaultStatusEffect;
    }
}
