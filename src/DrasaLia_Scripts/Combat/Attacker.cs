/*
 * Per-object registry of Attack components grouped by attack type, plus the set of types currently
 * started. Awake registers every Attack found under this object, and Start calls DoReset so each
 * attack matches its StartedActive flag. Starting or stopping a type acts on every Attack of that
 * type together. Stopping a type also records the latest time any of its attacks connected. Hit
 * callbacks reach listeners as events on the object's dispatcher, and a successful hit applies the
 * attacker's own status effects.
 */
using System.Collections.Generic;
using UnityEngine;

public class Attacker : MonoBehaviour, IResettable
{
    /// <summary>
    /// True while at least one attack type has been started and not stopped.
    /// </summary>
    public bool IsAttacking { get { return mActiveAttacks.Count > 0; } }

    protected ObjectEventDispatcher                                   mObjectEventDispatcher;
    private StatusEffects                                             mStatusEffects;
    /// <summary>
    /// Maps each type to every registered Attack of that type; StartAttack and StopAttack index it
    /// directly, so the type must be registered or the indexer throws KeyNotFoundException.
    /// </summary>
    protected Dictionary<AttackTypes, List<Attack>>                   mAttacks = new Dictionary<AttackTypes, List<Attack>>(new AttackTypeEquality());
    /// <summary>
    /// Single event instances are reused for every dispatch, and their AttackHitInfo is overwritten
    /// on each call.
    /// </summary>
    private AttackConnectedEvent                                      mAttackConnectedEvent = new AttackConnectedEvent();
    private AttackSuccessfulEvent                                     mAttackSuccessfulEvent = new AttackSuccessfulEvent();
    private HashSet<AttackTypes>                                      mActiveAttacks = new HashSet<AttackTypes>(new AttackTypeEquality());
    /// <summary>
    /// Per attack type, the highest LastConnectedTime recorded when that type was stopped; cleared
    /// by DoReset.
    /// </summary>
    private Dictionary<AttackTypes, float>                            mRecentlyConnectedAttacks = new Dictionary<AttackTypes, float>(new AttackTypeEquality());

    protected virtual void Awake()
    {
        mObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
        mStatusEffects         = GetComponent<StatusEffects>();

        foreach(Attack attackComponent in this.GetComponentsInChildrenStopAtThisComponentType<Attack>(true))
        {
            RegisterAttack(attackComponent);
        }
    }

    private void Start()
    {
        DoReset();
    }

    /// <summary>
    /// Restores the initial state: attacks running that should not start active are stopped, and
    /// attacks that should start active are started.
    /// </summary>
    public void DoReset()
    {
        foreach(KeyValuePair<AttackTypes, List<Attack>> attackTypeToAttackList in mAttacks)
        {
            List<Attack> attackList = attackTypeToAttackList.Value;
            for(int i = 0; i < attackList.Count; ++i)
            {
                Attack attack   = attackList[i];
                bool   isActive = attack.IsActive();
                if(isActive && !attack.StartedActive)
                {
                    // Calls the Attack directly instead of StopAttack(type), so this path records
                    // no connection time.
                    mActiveAttacks.Remove(attack.AttackType);
                    attack.StopAttack();
                }
                else if(!isActive && attack.StartedActive)
                {
                    // Starts every Attack of this type, not only this one, and does nothing if the
                    // type is already active.
                    StartAttack(attack.AttackType);
                }
            }
        }
        mRecentlyConnectedAttacks.Clear();
    }

    public virtual void StartAttack(AttackTypes attackType)
    {
        if(!IsAttackActive(attackType))
        {
            mActiveAttacks.Add(attackType);
            List<Attack> attackList = mAttacks[attackType];
            for(int i = 0; i < attackList.Count; ++i)
            {
                attackList[i].StartAttack();
            }
        }
    }

    public virtual void StopAttack(AttackTypes attackType)
    {
        if(IsAttackActive(attackType))
        {
            mActiveAttacks.Remove(attackType);
            List<Attack> attackList = mAttacks[attackType];
            for(int i = 0; i < attackList.Count; ++i)
            {
                // A LastConnectedTime of zero or less is treated as never connected.
                if (attackList[i].LastConnectedTime > 0)
                {
                    float recentlyHitTime = 0;
                    // A missing entry leaves recentlyHitTime at 0, so any positive connection time
                    // is stored.
                    mRecentlyConnectedAttacks.TryGetValue(attackType, out recentlyHitTime);

                    float connectedTime = attackList[i].LastConnectedTime;
                    // Keeps the latest time, for example a stored 3.2 with a new 5.0 becomes 5.0,
                    // while a new 2.0 leaves 3.2.
                    if (connectedTime > recentlyHitTime)
                    {
                        mRecentlyConnectedAttacks[attackType] = connectedTime;
                    }
                }
                attackList[i].StopAttack();
            }
        }
    }

    public bool IsAttackActive(AttackTypes attackType)
    {
        return mActiveAttacks.Contains(attackType);
    }

    /// <summary>
    /// StopAttack skips types that are not active, so this is a no-op for them.
    /// </summary>
    public virtual void StopAllAttacks()
    {
        foreach(AttackTypes attackType in mAttacks.Keys)
            StopAttack(attackType);
    }

    public virtual void StartAllAttacks()
    {
        foreach(AttackTypes attackType in mAttacks.Keys)
            StartAttack(attackType);
    }

    /// <summary>
    /// Dispatches the event first, then applies each AttackerStatusEffectsData entry to this
    /// object; either step is skipped when its component is missing.
    /// </summary>
    public virtual void OnAttackSuccessful(Attack.AttackHitInfo attackHitInfo)
    {
        mAttackSuccessfulEvent.AttackHitInfo = attackHitInfo;
        if(mObjectEventDispatcher)
            mObjectEventDispatcher.Dispatch(mAttackSuccessfulEvent);

        if(mStatusEffects)
        {
            for(int statusIndex = 0; statusIndex < attackHitInfo.AttackData.AttackerStatusEffectsData.Count; ++statusIndex)
            {
                mStatusEffects.ApplyStatusEffect(attackHitInfo.AttackData.AttackerStatusEffectsData[statusIndex], attackHitInfo, false);
            }
        }
    }

    public virtual void OnAttackConnected(Attack.AttackHitInfo attackHitInfo)
    {
        mAttackConnectedEvent.AttackHitInfo = attackHitInfo;
        if(mObjectEventDispatcher)
            mObjectEventDispatcher.Dispatch(mAttackConnectedEvent);
    }

    /// <summary>
    /// Returns the live set rather than a copy, so a caller that changes it changes this Attacker's
    /// state.
    /// </summary>
    public HashSet<AttackTypes> GetAllActiveAttackTypes()
    {
        return mActiveAttacks;
    }

    public Dictionary<AttackTypes, float> GetRecentlyConnectedAttackTypes()
    {
        return mRecentlyConnectedAttacks;
    }

    /// <summary>
    /// Sets this Attacker as the attack's owner; registering the same Attack twice adds it to the
    /// list twice.
    /// </summary>
    public void RegisterAttack(Attack attack)
    {
        List<Attack> attacks;
        if (!mAttacks.TryGetValue(attack.AttackType, out attacks))
        {
            attacks = new List<Attack>();
            mAttacks.Add(attack.AttackType, attacks);
        }

        attack.AttackOwner = this;
        attacks.Add(attack);
    }

    public void UnregisterAttack(Attack attack)
    {
        List<Attack> attacks;
        if (!mAttacks.TryGetValue(attack.AttackType, out attacks))
        {
            return;
        }

        attacks.Remove(attack);

        // When the last Attack of a type leaves, the type is dropped from both the active set and
        // the map, so HasAttack then returns false for it.
        if (attacks.Count == 0)
        {
            mActiveAttacks.Remove(attack.AttackType);
            mAttacks.Remove(attack.AttackType);
        }

        attack.AttackOwner = null;
    }

    public bool HasAttack(AttackTypes attackType)
    {
        return mAttacks.ContainsKey(attackType);
    }
}
