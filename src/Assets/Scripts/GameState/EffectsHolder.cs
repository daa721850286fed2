/*
 * Scene singleton that holds four impact flash prefabs and picks one from the isPlayer flag and
 * whether the hit did damage.
 */
using UnityEngine;

public class EffectsHolder : DestroyableMonoBehaviourSingleton<EffectsHolder>
{
    [System.NonSerialized]
    public EffectsHolder effectsHolder;

    [Header("Impact Effects")]
    [Tooltip("Particle effects to spawn when an attack connects, based on whether it does damage or not")]
    public GameObject PlayerImpactFlashDamage;
    public GameObject PlayerImpactFlashNoDamage;
    public GameObject DefaultImpactFlashDamage;
    public GameObject DefaultImpactFlashNoDamage;

    /// <summary>
    /// For example, isPlayer false with didDamage true returns DefaultImpactFlashDamage; an
    /// unassigned slot returns null.
    /// </summary>
    public GameObject GetImpactFlashEffect(bool isPlayer, bool didDamage)
    {
        if (isPlayer)
        {
            return !didDamage ? PlayerImpactFlashNoDamage : PlayerImpactFlashDamage;
        }
        else
        {
            return !didDamage ? DefaultImpactFlashNoDamage : DefaultImpactFlashDamage;
        }
    }
}
