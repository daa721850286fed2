/*
 * Singleton that converts inspector-edited lists of attack rules into dictionaries in Awake, then
 * answers combat queries from those dictionaries. Damage and status-effect data are looked up by
 * an attack type paired with the receiving attackable type, and DefaultAttackData is the fallback.
 * Immunity is looked up by attack-versus-attack and attack-versus-status-effect pairs. Two
 * single-key sets mark the attack types that disable the impact flash or ignore the recovery
 * window. The lists must be filled before Awake runs, because queries read only the dictionaries.
 * Each pair query writes into one reused key object per dictionary, so those key fields are shared
 * between calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class AttackDataManager : DestroyableMonoBehaviourSingleton<AttackDataManager>
{
    [Serializable]
    public struct KnockBackData
    {
        public AnimationCurve Curve;
        public float Duration;
        public float MaxHeight;
        public float XZDistance;
    }

    [Serializable]
    public struct AttackData
    {
        public AttackTypes          AttackType;
        public EAttackables         ReceivingAttackerType;
        public int                  Damage;
        /// <summary>
        /// FormerlySerializedAs lets Unity load values stored under the name StatusEffectsData into
        /// this field.
        /// </summary>
        [FormerlySerializedAs("StatusEffectsData")]
        public List<StatusEffectData>    AttackedStatusEffectsData;
        /// <summary>
        /// Status effects that Attacker.OnAttackSuccessful applies to the attacking object itself.
        /// </summary>
        public List<StatusEffectData>    AttackerStatusEffectsData;
    }

    [Serializable]
    public struct AttackImmunity
    {
        /// <summary>
        /// A pair means: while this attack type is involved, the other type is ignored;
        /// AttackProvidesImmunity reads it in that order.
        /// </summary>
        public AttackTypes ThisAttackProvidesImmunity;
        public AttackTypes ThisAttackIsIgnored;
    }

    [Serializable]
    public struct AttackVsStatusEffect
    {
        public AttackTypes  ThisAttackIsIgnored;
        public StatusEffectType ThisStatusEffectProvidesImmunity;
    }

    [HideInInspector]
    public List<AttackData>      AttackDataList;
    [HideInInspector]
    public List<AttackImmunity>  AttackPriorityList;
    [HideInInspector]
    public List<AttackVsStatusEffect> AttackVsStatusEffectList;
    [HideInInspector]
    public List<AttackTypes>     AttackImpactFlashDisablesList;
    [HideInInspector]
    public List<AttackTypes>     AttackIgnoreRecoveryWindowList;
    [HideInInspector]
    public AttackData            DefaultAttackData;
    [HideInInspector]
    public int                   KnockbackOwnerLayer;
    public LayerMask             KnockbackCollisionLayers;
    /// <summary>
    /// Keyed by (attack type, receiving attackable type); built only in Awake.
    /// </summary>
    private Dictionary<Tuple<AttackTypes, EAttackables>, AttackData>          mAttackDataDict;
    private Dictionary<Tuple<AttackTypes, AttackTypes>, bool>                 mAttackImmunityDict;
    private Dictionary<Tuple<AttackTypes, StatusEffectType>, bool>            mAttackVsStatusEffectDict;
    /// <summary>
    /// Only key presence is read; every stored value is true.
    /// </summary>
    private Dictionary<AttackTypes, bool>        mAttackImpactFlashDisablesDict;
    private Dictionary<AttackTypes, bool>        mAttackIgnoreRecoveryWindowDict;
    /// <summary>
    /// Reused key object for pair lookups, filled with Item1 and Item2 before each dictionary call.
    /// </summary>
    private Tuple<AttackTypes, EAttackables>   mAtackDataTupleKey      = new Tuple<AttackTypes, EAttackables>();
    private Tuple<AttackTypes, AttackTypes>    mImmunityTupleKey       = new Tuple<AttackTypes, AttackTypes>();
    private Tuple<AttackTypes, StatusEffectType> mStatusEffectTupleKey  = new Tuple<AttackTypes, StatusEffectType>();

    private class AttackAttackableTypeEquality : IEqualityComparer<Tuple<AttackTypes, EAttackables>>
    {
        public bool Equals(Tuple<AttackTypes, EAttackables> x, Tuple<AttackTypes, EAttackables> y)
        {
            return x.Item1 == y.Item1 && x.Item2 == y.Item2;
        }

        public int GetHashCode(Tuple<AttackTypes, EAttackables> obj)
        {
            // Mixes both enum values into one int, for example Item1 = 2 and Item2 = 3 give 3 + 47
            // * 2 = 97; different pairs can share a hash, which Equals still tells apart.
            return (int)obj.Item2 + 47*(int)obj.Item1;
        }
    }

    private class AttackAttackTypeEquality : IEqualityComparer<Tuple<AttackTypes, AttackTypes>>
    {
        public bool Equals(Tuple<AttackTypes, AttackTypes> x, Tuple<AttackTypes, AttackTypes> y)
        {
            return x.Item1 == y.Item1 && x.Item2 == y.Item2;
        }

        public int GetHashCode(Tuple<AttackTypes, AttackTypes> obj)
        {
            // Same scheme with multiplier 63, for example Item1 = 1 and Item2 = 4 give 4 + 63 =
            // 67.
            return (int)obj.Item2 + 63*(int)obj.Item1;
        }
    }

    private class AttackStatusEffectTypeEquality : IEqualityComparer<Tuple<AttackTypes, StatusEffectType>>
    {
        public bool Equals(Tuple<AttackTypes, StatusEffectType> x, Tuple<AttackTypes, StatusEffectType> y)
        {
            return x.Item1 == y.Item1 && x.Item2 == y.Item2;
        }

        public int GetHashCode(Tuple<AttackTypes, StatusEffectType> obj)
        {
            // Same scheme with multiplier 20, for example Item1 = 1 and Item2 = 5 give 5 + 20 =
            // 25.
            return (int)obj.Item2 + 20 * (int)obj.Item1;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        // Custom comparers make keys compare by their enum values rather than by object identity.
        mAttackDataDict = new Dictionary<Tuple<AttackTypes, EAttackables>, AttackData>(new AttackAttackableTypeEquality());
        mAttackImmunityDict = new Dictionary<Tuple<AttackTypes, AttackTypes>, bool>(new AttackAttackTypeEquality());
        mAttackVsStatusEffectDict = new Dictionary<Tuple<AttackTypes, StatusEffectType>, bool>(new AttackStatusEffectTypeEquality());
        mAttackImpactFlashDisablesDict = new Dictionary<AttackTypes, bool>(new AttackTypeEquality());
        mAttackIgnoreRecoveryWindowDict = new Dictionary<AttackTypes, bool>(new AttackTypeEquality());

        for (int i = 0; i < AttackDataList.Count; ++i)
        {
            mAtackDataTupleKey.Item1 = AttackDataList[i].AttackType;
            mAtackDataTupleKey.Item2 = AttackDataList[i].ReceivingAttackerType;
            // This list is the only one guarded by ContainsKey; the other lists call Add directly,
            // and Dictionary.Add throws ArgumentException when an equal key is already present.
            if (!mAttackDataDict.ContainsKey(mAtackDataTupleKey))
            {
                mAttackDataDict.Add(mAtackDataTupleKey, AttackDataList[i]);
            }
        }

        for (int i = 0; i < AttackPriorityList.Count; ++i)
        {
            mImmunityTupleKey.Item1 = AttackPriorityList[i].ThisAttackProvidesImmunity;
            mImmunityTupleKey.Item2 = AttackPriorityList[i].ThisAttackIsIgnored;
            // The value is always true, so key presence alone carries the rule.
            mAttackImmunityDict.Add(mImmunityTupleKey, true);
        }

        for (int i = 0; i < AttackVsStatusEffectList.Count; ++i)
        {
            mStatusEffectTupleKey.Item1 = AttackVsStatusEffectList[i].ThisAttackIsIgnored;
            mStatusEffectTupleKey.Item2 = AttackVsStatusEffectList[i].ThisStatusEffectProvidesImmunity;
            mAttackVsStatusEffectDict.Add(mStatusEffectTupleKey, true);
        }

        for (int i = 0; i < AttackImpactFlashDisablesList.Count; ++i)
        {
            mAttackImpactFlashDisablesDict.Add(AttackImpactFlashDisablesList[i], true);
        }

        for (int i = 0; i < AttackIgnoreRecoveryWindowList.Count; ++i)
        {
            mAttackIgnoreRecoveryWindowDict.Add(AttackIgnoreRecoveryWindowList[i], true);
        }
    }

    /// <summary>
    /// Returns a struct copy, but the List fields inside it still refer to the lists held in the
    /// manager.
    /// </summary>
    public AttackData GetAttackData(AttackTypes attackType, EAttackables receivingAttackerType)
    {
        mAtackDataTupleKey.Item1 = attackType;
        mAtackDataTupleKey.Item2 = receivingAttackerType;

        if (mAttackDataDict.ContainsKey(mAtackDataTupleKey))
        {
            return mAttackDataDict[mAtackDataTupleKey];
        }

        // If we couldn't look this up assign the default and the attack type and receiving attacker type
        DefaultAttackData.AttackType = attackType;
        DefaultAttackData.ReceivingAttackerType = receivingAttackerType;
        return DefaultAttackData;
    }

    public bool AttackProvidesImmunity(AttackTypes attackThatMightProvideImmunity, AttackTypes attackThatMightBeIgnored)
    {
        mImmunityTupleKey.Item1 = attackThatMightProvideImmunity;
        mImmunityTupleKey.Item2 = attackThatMightBeIgnored;

        // Because only true is ever stored, an absent pair yields false, which means no immunity.
        return mAttackImmunityDict.ContainsKey(mImmunityTupleKey) && mAttackImmunityDict[mImmunityTupleKey];
    }

    public float GetImmunityGracePeriod()
    {
        return sDefaultImmunityGracePeriod;
    }

    /// <summary>
    /// Argument order matters: the key is (attack, status effect), matching the way
    /// AttackVsStatusEffectList is loaded in Awake.
    /// </summary>
    public bool StatusEffectProvidesImmunity(AttackTypes attackThatMightBeIgnored, StatusEffectType statusEffectThatMightProvideImmunity)
    {
        mStatusEffectTupleKey.Item1 = attackThatMightBeIgnored;
        mStatusEffectTupleKey.Item2 = statusEffectThatMightProvideImmunity;

        return mAttackVsStatusEffectDict.ContainsKey(mStatusEffectTupleKey) && mAttackVsStatusEffectDict[mStatusEffectTupleKey];
    }

    /// <summary>
    /// Presence check only; an attack type that is absent from the list keeps its impact flash.
    /// </summary>
    public bool ImpactFlashIsDisabledForAttack(AttackTypes attackToCheck)
    {
        return mAttackImpactFlashDisablesDict.ContainsKey(attackToCheck);
    }

    public bool IgnoreRecoveryWindowForAttack(AttackTypes attackToCheck)
    {
        return mAttackIgnoreRecoveryWindowDict.ContainsKey(attackToCheck);
    }

    /// <summary>
    /// A single constant; every caller of GetImmunityGracePeriod gets this same value.
    /// </summary>
    private static readonly float sDefaultImmunityGracePeriod = 0.25f;
}
