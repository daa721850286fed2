/*
 * Turns contacts between this object's collider and AttackableColliders into hits. StartAttack
 * arms the attack with a new instance ID. Each collision or trigger enter calls PerformAttack,
 * which creates or reuses one AttackHitInfo per collider. It then lands the hit only if the
 * target's Attackable is not already in the cooldown list, notifying the target and the
 * AttackOwner. Update ticks that cooldown list and, for continuous attacks, re-runs PerformAttack
 * on every tracked collider; exits, disables and StopAttack send OnAttackedEnd and drop the
 * tracked state. The component turns itself off when nothing needs ticking. The hit-data pool, the
 * ID counter and the deferred-removal list are static and shared by all Attack instances.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

public class Attack : MonoBehaviour
{
    /// <summary>
    /// Used with the target's Attackable type to look up AttackData, and in Start to decide whether
    /// the cooldown is zeroed.
    /// </summary>
    public AttackTypes AttackType;

    [Tooltip("This will be sent to an attacked object as 'the attacker'")]
    public Attacker AttackOwner;

    [Tooltip("Prevent this attack from hitting the same target in rapid succession.")]
    public float AttackCooldown = 0.5f;

    public Collider AttackCollider;

    /// <summary>
    /// When true, contacts stay tracked and PerformAttack is retried on them every Update, so a
    /// target that stays inside is hit again each time its cooldown runs out.
    /// </summary>
    [SerializeField]
    protected bool DamagesContinuously;

    /// <summary>
    /// Taken from the static counter on each StartAttack, so hits from separate activations carry
    /// different IDs.
    /// </summary>
    protected int AttackInstanceID;

    /// <summary>
    /// Gates both PerformAttack overloads; set by StartAttack and cleared by StopAttack.
    /// </summary>
    protected bool mAttackActive;

    /// <summary>
    /// Built once in Awake and passed to both Subscribe and Unsubscribe on OnDisableNotifier.
    /// </summary>
    private System.Action<OnDisableNotifier> mAttackedObjectDisabled;
    /// <summary>
    /// True while Update enumerates mAttackHitInfoDict; removals are then queued in
    /// mAttackHitInfoToRemove, because changing a Dictionary during foreach throws
    /// InvalidOperationException.
    /// </summary>
    private bool mIteratingAttackHitInfo;

    public float LastConnectedTime { get; private set; }
    public bool StartedActive { get; private set; }

    //Use to disable attackers in the inspector that are independent (not children of the attacker).
    [SerializeField, HideInInspector]  private bool mRequiresAttackerInHierarchy = true;

    public virtual bool RequiresAttackerInHierarchy
    {
        get { return mRequiresAttackerInHierarchy; }
    }

    #region Related to temporal restriction attack

    /// <summary>
    /// Pooled cooldown entry pairing a hit Attackable with the seconds elapsed since the hit.
    /// </summary>
    private class RecentlyAttackedData
    {
        public Attackable mAttackable;
        public float mTimer;

        /// <summary>
        /// Only clears the reference; AddRecentlyAttacked sets mTimer to 0 when the entry is
        /// reused.
        /// </summary>
        public void Reset()
        {
            mAttackable = null;
        }
    }

    private static int mAttackInstanceIDCounter = 0;

    #region ObjectPooling
    /// <summary>
    /// The reset callback clears each entry's Attackable reference.
    /// </summary>
    private static ObjectPool<RecentlyAttackedData> mRecentlyAttackedDataPool = new ObjectPool<RecentlyAttackedData>(50
        , x => { x.Reset(); }
        );
    /// <summary>
    /// Cleared after each use in Update's continuous-damage block.
    /// </summary>
    private static List<AttackableCollider> mAttackHitInfoToRemove = new List<AttackableCollider>();
    
    #endregion

    /// <summary>
    /// Keyed by Attackable, not collider, so an Attackable with several AttackableColliders takes
    /// at most one hit per cooldown.
    /// </summary>
    private List<RecentlyAttackedData> mRecentlyAttacked = new List<RecentlyAttackedData>(1);
    /// <summary>
    /// Created on first contact and reused, so HitPoint and AttackInstanceID keep their
    /// first-contact values for as long as the contact is tracked.
    /// </summary>
    private Dictionary<AttackableCollider, AttackHitInfo> mAttackHitInfoDict = new Dictionary<AttackableCollider, AttackHitInfo>(1);
    /// <summary>
    /// Groups tracked colliders under their parent OnDisableNotifier so each notifier is subscribed
    /// once.
    /// </summary>
    private Dictionary<OnDisableNotifier, List<AttackableCollider>> mOnDisableNotifiers = new Dictionary<OnDisableNotifier, List<AttackableCollider>>(1);

    #endregion

    /// <summary>
    /// Snapshot of one contact; Attacker, Attackable, AttackType and AttackableType are read live
    /// from the Attack and collider each time they are accessed.
    /// </summary>
    public struct AttackHitInfo
    {
        public Attack Attack { get; private set; }
        public AttackableCollider AttackableCollider { get; private set; }
        public AttackDataManager.AttackData AttackData { get; private set; }
        public int AttackInstanceID { get; private set; }
        public Vector3 HitPoint { get; private set; }
        public Attacker Attacker { get { return Attack.AttackOwner; } }
        public Attackable Attackable { get { return AttackableCollider.Owner; } }
        public AttackTypes AttackType { get { return Attack.AttackType; } }
        public EAttackables AttackableType { get { return Attackable.Type; } }

        public AttackHitInfo(Attack attack, AttackableCollider attackableCollider, int attackInstanceID)
        {
            Attack = attack;
            AttackableCollider = attackableCollider;
            AttackInstanceID = attackInstanceID;
            // Point on the target collider closest to the centre of this attack collider's bounds.
            HitPoint = attackableCollider.GetCollider().ClosestPoint(attack.AttackCollider.bounds.center);
            AttackData = DestroyableMonoBehaviourSingleton<AttackDataManager>.instance.GetAttackData(attack.AttackType, attackableCollider.Owner.Type);
        }

        [System.Diagnostics.ConditionalAttribute("UNITY_EDITOR")]
        public void Log(string information)
        {
            string logMessage = (Attacker == null) ? "None" : Attacker.name;
        }
    }

    protected virtual void Awake()
    {
        if (!AttackOwner)
        {
            AttackOwner = GetComponentInParent<Attacker>();
        }

        // Assume the AttackCollider is on this game object if none is specified
        if (AttackCollider == null)
        {
            AttackCollider = this.GetComponentWithAssert<Collider>();
        }
		
        // Records the inspector-set enabled state before StartAttack or StopAttack change it.
        StartedActive = enabled;

        mAttackedObjectDisabled = AttackedObjectDisabled;
    }

    protected virtual void Start()
    {
        if(DestroyableMonoBehaviourSingleton<AttackDataManager>.instance.IgnoreRecoveryWindowForAttack(AttackType))
        {
            AttackCooldown = 0.0f;
        }
    }

    /// <summary>
    /// Entries are walked backwards so RemoveAt does not skip any. An entry is dropped once its
    /// Attackable is destroyed or its timer reaches AttackCooldown: with a cooldown of 0.5 at 60
    /// fps that is about 30 frames.
    /// </summary>
    protected virtual void Update()
    {
        float deltaTime = Time.deltaTime;
        for(int i = mRecentlyAttacked.Count - 1; i >= 0; --i)
        {
            RecentlyAttackedData recentlyAttackedData = mRecentlyAttacked[i];
            if(recentlyAttackedData.mAttackable != null)
            {
                recentlyAttackedData.mTimer += deltaTime;
            }

            if(recentlyAttackedData.mAttackable == null || recentlyAttackedData.mTimer >= AttackCooldown)
            {
                mRecentlyAttackedDataPool.ReturnToPool(recentlyAttackedData);
                mRecentlyAttacked.RemoveAt(i);
            }
        }

        // This runs after the cooldown pass, so an entry that expires this frame is re-hit in the
        // same Update. With AttackCooldown 0, a target is removed and re-hit every frame.
        if(DamagesContinuously)
        {
            mIteratingAttackHitInfo = true;
            foreach(KeyValuePair<AttackableCollider, AttackHitInfo> keyValue in mAttackHitInfoDict)
            {
                AttackableCollider attackableCollider = keyValue.Key;
                // Colliders that are destroyed, inactive or whose Collider is disabled are only
                // dropped here; no OnAttackedEnd is sent for them.
                if (attackableCollider != null && attackableCollider.isActiveAndEnabled && attackableCollider.GetCollider().enabled)
                {
                    PerformAttack(attackableCollider);
                }
                else
                {
                    mAttackHitInfoToRemove.Add(attackableCollider);
                }
            }

            mIteratingAttackHitInfo = false;

            foreach (AttackableCollider attackableCollider in mAttackHitInfoToRemove)
            {
                mAttackHitInfoDict.Remove(attackableCollider);
            }

            mAttackHitInfoToRemove.Clear();
        }

        if(!RequiresUpdate())
        {
            // Setting enabled false runs OnDisable. Outside pause, this ends and clears every
            // tracked contact, so a non-continuous attack ends its contacts once its cooldown list
            // empties.
            enabled = false;
        }
    }

    private void OnDisable()
    {
        // While paused, tracked contacts are kept so they survive a pause that disables this
        // component.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }
        EndAllAttacks();
    }

    private void OnDestroy()
    {
        StopAttack();
    }

    /// <summary>
    /// Does not clear the cooldown list; StopAttack does that.
    /// </summary>
    public virtual void StartAttack()
    {
        if (AttackCollider)
        {
            AttackCollider.enabled = true;
        }
        AttackInstanceID = mAttackInstanceIDCounter++;
        mAttackActive = true;
        enabled = true;
    }

    public virtual void StopAttack()
    {
        EndAllAttacks();

        // Only trigger colliders are turned off; a solid collider stays enabled after the attack
        // stops.
        if (AttackCollider && AttackCollider.isTrigger)
        {
            AttackCollider.enabled = false;
        }

        foreach (var r in mRecentlyAttacked)
        {
            mRecentlyAttackedDataPool.ReturnToPool(r);
        }
        mRecentlyAttacked.Clear();

        mAttackActive = false;

        LastConnectedTime = 0;

        // This runs OnDisable again, which finds the dictionary already emptied by EndAllAttacks.
        enabled = false;
    }

    public virtual bool IsActive()
    {
        return mAttackActive;
    }

    protected virtual bool RequiresUpdate()
    {
        return mRecentlyAttacked.Count > 0 || (DamagesContinuously && mAttackHitInfoDict.Count > 0);
    }

    protected virtual void OnCollisionEnter(Collision other)
    {
        PerformAttack(other.collider);
    }

    protected virtual void OnCollisionExit(Collision other)
    {
        EndAttack(other.collider);
    }

    protected virtual void OnTriggerEnter(Collider other)
    {
        PerformAttack(other);
    }

    protected virtual void OnTriggerExit(Collider other)
    {
        EndAttack(other);
    }

    public void PerformAttack(Collider other)
    {
        if (!mAttackActive)
        {
            return;
        }

        AttackableCollider attackableCollider = other.GetComponentWithAssert<AttackableCollider>();
        PerformAttack(attackableCollider);
    }

    /// <summary>
    /// Checks run in this order: the attack is active, the collider exists, the target is not the
    /// owner, and the target collider is enabled. Hit info is registered before the cooldown check,
    /// so a contact made during cooldown still gets OnAttackedEnd on exit.
    /// </summary>
    public void PerformAttack(AttackableCollider attackableCollider)
    {
        if (!mAttackActive)
        {
            return;
        }

        if (attackableCollider)
        {
			// With no AttackOwner there is no self-hit filter.
			if(!AttackOwner || AttackOwner.gameObject != attackableCollider.Owner.gameObject)
			{
				if (attackableCollider.GetCollider().enabled)
				{
					AttackHitInfo attackHitInfo = GetOrAddAttackHitInfo(attackableCollider);

					if (!WasRecentlyAttacked(attackableCollider.Owner))
					{
						AddRecentlyAttacked(attackableCollider.Owner);

						attackableCollider.OnAttacked(attackHitInfo);

						if (AttackOwner)
						{
							AttackOwner.OnAttackConnected(attackHitInfo);
						}

						LastConnectedTime = Time.time;
					}
				}
			}
        }
    }

    public void EndAttack(Collider other)
    {
        AttackableCollider attackableCollider = other.GetComponentWithAssert<AttackableCollider>();
        EndAttack(attackableCollider);
    }

    /// <summary>
    /// Passing false for removeAttack leaves the dictionary entry in place; EndAllAttacks uses this
    /// and clears the dictionary itself.
    /// </summary>
    public void EndAttack(AttackableCollider attackableCollider, bool removeAttack = true)
    {
        if (mAttackHitInfoDict.ContainsKey(attackableCollider))
        {
            SendOnAttackedEnd(mAttackHitInfoDict[attackableCollider]);
            if (removeAttack)
            {
                if (mIteratingAttackHitInfo)
                {
                    mAttackHitInfoToRemove.Add(attackableCollider);
                }
                else
                {
                    mAttackHitInfoDict.Remove(attackableCollider);
                }
            }
        }

        if (DamagesContinuously)
        {
            // The loop may edit a notifier's List while enumerating the dictionary, because only
            // the dictionary itself must stay unchanged. The break follows the one step that
            // removes a dictionary entry.
            foreach (var onDisableNotifer in mOnDisableNotifiers)
            {
                if (onDisableNotifer.Value.Contains(attackableCollider))
                {
                    onDisableNotifer.Value.Remove(attackableCollider);
                    if (onDisableNotifer.Value.Count == 0)
                    {
                        mOnDisableNotifiers.Remove(onDisableNotifer.Key);
                        onDisableNotifer.Key.Unsubscribe(mAttackedObjectDisabled);
                        break;
                    }

                }
            }
        }
    }

    /// <summary>
    /// In continuous mode this also hooks the target's parent OnDisableNotifier so a disabled
    /// target ends its contacts. It also enables this component, so damage ticks from the next
    /// Update.
    /// </summary>
    protected AttackHitInfo GetOrAddAttackHitInfo(AttackableCollider attackableCollider)
    {
        if (mAttackHitInfoDict.ContainsKey(attackableCollider))
        {
            return mAttackHitInfoDict[attackableCollider];
        }

        AttackHitInfo attackhitInfo = new AttackHitInfo(this, attackableCollider, AttackInstanceID);
        mAttackHitInfoDict.Add(attackableCollider, attackhitInfo);

        if (DamagesContinuously)
        {
            OnDisableNotifier onDisableNotifier = attackableCollider.GetComponentInParent<OnDisableNotifier>();
            if (onDisableNotifier)
            {
                List<AttackableCollider> attackableColliderList = null;
                if (mOnDisableNotifiers.TryGetValue(onDisableNotifier, out attackableColliderList))
                {
                    attackableColliderList.Add(attackableCollider);
                }
                else
                {
                    attackableColliderList = new List<AttackableCollider>();
                    attackableColliderList.Add(attackableCollider);
                    onDisableNotifier.Subscribe(mAttackedObjectDisabled);
                    mOnDisableNotifiers.Add(onDisableNotifier, attackableColliderList);
                }
            }

            //Apply damage immediately
            enabled = true;
        }

        return attackhitInfo;
    }
    
    private void AttackedObjectDisabled(OnDisableNotifier onDisableNotifer)
    {
        List<AttackableCollider> attackableColliders = null;
        if (mOnDisableNotifiers.TryGetValue(onDisableNotifer, out attackableColliders))
        {
            // Iterates backwards because each EndAttack removes from this same list; when the list
            // empties, EndAttack also unsubscribes and drops the notifier.
            for(int i = attackableColliders.Count - 1; i >= 0; --i)
            {
                EndAttack(attackableColliders[i]);
            }
        }
    }

    protected void SendOnAttackedEnd(AttackHitInfo attackHitInfo)
    {
        // Goes straight to the Attackable, not through the AttackableCollider.
        attackHitInfo.Attackable.OnAttackedEnd(attackHitInfo);
    }

    #region Private methods related to temporal restriction attack

    private bool WasRecentlyAttacked(Attackable attackable)
    {
        foreach (RecentlyAttackedData r in mRecentlyAttacked)
        {
            if (r.mAttackable == attackable)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Re-enables the component so Update ticks the new entry's timer.
    /// </summary>
    private void AddRecentlyAttacked(Attackable attackable)
    {
        RecentlyAttackedData recentlyAttackedData = mRecentlyAttackedDataPool.GetFromPool();
        recentlyAttackedData.mAttackable = attackable;
        recentlyAttackedData.mTimer = 0;
        mRecentlyAttacked.Add(recentlyAttackedData);
        enabled = true;
    }

    /// <summary>
    /// EndAttack is called with removeAttack false so the dictionary is not changed inside this
    /// foreach. If Update is mid-iteration, keys are queued instead of cleared.
    /// </summary>
    private void EndAllAttacks()
    {
        foreach (KeyValuePair<AttackableCollider, AttackHitInfo> keyValue in mAttackHitInfoDict)
        {
            EndAttack(keyValue.Key, false);
            if (mIteratingAttackHitInfo)
            {
                mAttackHitInfoToRemove.Add(keyValue.Key);
            }
        }

        if (!mIteratingAttackHitInfo)
        {
            mAttackHitInfoDict.Clear();
        }
    }

    #endregion
}
