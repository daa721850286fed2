/*
 * Decides whether an incoming hit applies to this object and applies it. An invulnerable object
 * only dispatches an invulnerable event, and an immune one ignores the hit entirely. Otherwise the
 * hit is recorded, and if it carries damage or effects, a Shield status blocks damage, attacked
 * status effects and OnAttackedResponse. Even under a shield, the attacked event and the
 * attacker's OnAttackSuccessful still fire. Subclasses react through OnAttackedEnd and
 * OnAttackedResponse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Attackable : MonoBehaviour
{
    /// <summary>
    /// Set once the invulnerability and immunity checks pass, even for hits carrying no damage or
    /// effects; null until then.
    /// </summary>
    [NonSerialized] public Attack.AttackHitInfo? LastAttackHitInfo = null;

	public bool IsInvulnerable 
	{
		get { return mIsInvulnerable; }
		set { mIsInvulnerable = value; }
	}

    public EAttackables Type;

	protected bool mIsInvulnerable = false;
    
    protected ObjectEventDispatcher mEventDispatcher;

    protected Health mHealth;

    private Attacker mAttacker;

    private StatusEffects mStatusEffects;

    /// <summary>
    /// Both event objects are reused for every dispatch, with their AttackHitInfo overwritten each
    /// time.
    /// </summary>
    private AttackedEvent mAttackedEvent = new AttackedEvent();

    private AttackedWhileInvulnerableEvent mAttackedWhileInvulnerableEvent = new AttackedWhileInvulnerableEvent();

    /// <summary>
    /// Every component fetched here is optional, and each use checks for null.
    /// </summary>
    protected virtual void Awake()
    {
        mHealth = GetComponent<Health>();
        mAttacker = GetComponent<Attacker>();
        mEventDispatcher = GetComponent<ObjectEventDispatcher>();
        mStatusEffects = GetComponent<StatusEffects>();
    }

    public virtual void OnAttacked(Attack.AttackHitInfo attackHitInfo)
    {
		if (mIsInvulnerable)
		{
			if (mEventDispatcher)
			{
				mAttackedWhileInvulnerableEvent.AttackHitInfo = attackHitInfo;
				mEventDispatcher.Dispatch(mAttackedWhileInvulnerableEvent);
			}
			
			return;
		}
		
		if (IsImmuneToIncomingAttack(attackHitInfo.AttackType))
		{
			return;
		}

		LastAttackHitInfo = attackHitInfo;

		// A hit stops here only when it has no damage and neither status-effect list has entries;
		// attacker effects are not applied in this method but still count.
		if (attackHitInfo.AttackData.Damage <= 0
			&& attackHitInfo.AttackData.AttackedStatusEffectsData.Count <= 0
			&& attackHitInfo.AttackData.AttackerStatusEffectsData.Count <= 0)
		{
			return;
		}

        bool hasShieldStatus = mStatusEffects && mStatusEffects.IsStatusEffectActive(StatusEffectType.Shield);

		if (mHealth && hasShieldStatus == false)
		{
			mHealth.SubtractHealth(attackHitInfo.AttackData.Damage);
		}

        if (hasShieldStatus == false && mStatusEffects && attackHitInfo.AttackData.AttackedStatusEffectsData.Count > 0)
        {
            for (int i = 0; i < attackHitInfo.AttackData.AttackedStatusEffectsData.Count; ++i)
            {
				mStatusEffects.ApplyStatusEffect(attackHitInfo.AttackData.AttackedStatusEffectsData[i], attackHitInfo, false);
            }
        }

		if (mEventDispatcher)
        {
			mAttackedEvent.AttackHitInfo = attackHitInfo;
			mEventDispatcher.Dispatch(mAttackedEvent);
        }

		if (!hasShieldStatus)
		{
			OnAttackedResponse(attackHitInfo);
		}

		if (attackHitInfo.Attacker)
		{
			attackHitInfo.Attacker.OnAttackSuccessful(attackHitInfo);
		}
    }

    public virtual void OnAttackedEnd(Attack.AttackHitInfo attackHitInfo)
    {
        
    }

    protected virtual void OnAttackedResponse(Attack.AttackHitInfo attackHitInfo)
    {
        
    }

    /// <summary>
    /// Checks are made in this order: no health left, an active status effect granting immunity, an
    /// active attack of this object's own Attacker, then a recently connected attack within the
    /// grace period.
    /// </summary>
    private bool IsImmuneToIncomingAttack(AttackTypes incomingAttack)
    {
        if (mHealth && mHealth.CurrentHealth <= 0)
        {
            return true;
        }

        if(mStatusEffects != null)
        {
            for(int i = 0; i < mStatusEffects.ActiveStatusEffects.Count; ++i)
            {
                if(DestroyableMonoBehaviourSingleton<AttackDataManager>.instance.StatusEffectProvidesImmunity(incomingAttack, mStatusEffects.ActiveStatusEffects[i].GetEffectType()))
                {
                    return true;
                }
            }
        }

        if (mAttacker != null)
        {
            AttackDataManager attackDataManager = DestroyableMonoBehaviourSingleton<AttackDataManager>.instance;
            HashSet<AttackTypes> attackTypes = mAttacker.GetAllActiveAttackTypes();
            foreach (AttackTypes attackType in attackTypes)
            {
                if (attackDataManager.AttackProvidesImmunity(attackType, incomingAttack))
                {
                    return true;
                }
            }

            Dictionary<AttackTypes, float> previousAttackTypes = mAttacker.GetRecentlyConnectedAttackTypes();
            foreach (AttackTypes attackType in previousAttackTypes.Keys)
            {
                if (attackDataManager.AttackProvidesImmunity(attackType, incomingAttack))
                {
                    float gracePeriod = attackDataManager.GetImmunityGracePeriod();
                    // With a 0.2 grace period and a connection at time 10.0, the check gives
                    // immunity at 10.15 (10.0 > 9.95) but not at 10.25 (10.0 > 10.05 fails).
                    if (previousAttackTypes[attackType] > Time.time - gracePeriod)
                    { 
                        return true;
                    }
                }
            }
        }

        return false;
    }
}
