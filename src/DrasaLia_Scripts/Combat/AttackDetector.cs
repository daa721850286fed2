/*
 * Trigger component that tracks which AttackableColliders currently inside its trigger volume can
 * be hurt by its configured attack type. On enter, a collider is added only if its tag is not
 * ignored and the AttackDataManager entry for this attack against the owner's type has damage or
 * attacked status effects. On exit, the collider is removed. Entries are pooled DetectedItem
 * wrappers. Stale entries are purged on most list operations, so queries see only colliders that
 * are still live, enabled and active.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

[UsedImplicitly]
public class AttackDetector : MonoBehaviour, IResettable
{
    /// <summary>
    /// Pooled wrapper around a detected collider; Reset clears its reference so a pooled item holds
    /// nothing.
    /// </summary>
    public class DetectedItem
    {
        public AttackableCollider   attackableCollider;

        public DetectedItem()
        {
            attackableCollider = null;
        }

        public void Initialise(AttackableCollider attackableCollider)
        {
            this.attackableCollider = attackableCollider;
        }

        public void Reset()
        {
            attackableCollider = null;
        }
    }

    public DevBool      IsLoggingEnabled;
    public DevBool      IsLoggingDetectedListAfterAdds;
    public DevBool      IsDrawingDetectedList;

    [Header("The attack to detect")]
    public  AttackTypes AttackType;
    [Header("Ignore Collision If GameObject Has This Tag")]
    public  string      IgnoreGameObjectTag;
    private const int   DetectedItemsInitialCapacity = 30;
    private List<DetectedItem>   mDetectedItems      = new List<DetectedItem>(DetectedItemsInitialCapacity);
    /// <summary>
    /// The pool is given a callback that calls Reset on an item, so recycled wrappers start out
    /// empty.
    /// </summary>
    private ObjectPool<DetectedItem>   mDetectedItemsPool = new ObjectPool<DetectedItem>(DetectedItemsInitialCapacity, x => { x.Reset(); });

    public virtual void Awake()
    {
    }

    /// <summary>
    /// Purges before counting, so colliders that were disabled or destroyed without a trigger exit
    /// are not counted.
    /// </summary>
    public bool IsDetectingAnyColliderVulnerableToAttack()
    {
        PurgeInactiveItemsInList();
        return mDetectedItems.Count > 0;
    }

    protected virtual void OnTriggerEnter(Collider otherGameObjectsCollider)
    {
        AttackableCollider attackableCollider  = otherGameObjectsCollider.GetComponentWithAssert<AttackableCollider>();
        EAttackables       otherAttackableType = attackableCollider.Owner.Type;
        AttackDataManager.AttackData attackData = AttackDataManager.instance.GetAttackData(AttackType, otherAttackableType);
        // An empty or null IgnoreGameObjectTag turns tag filtering off entirely.
        bool ignoreGameObject = !string.IsNullOrEmpty(IgnoreGameObjectTag) && otherGameObjectsCollider.gameObject.CompareTag(IgnoreGameObjectTag);

        // When there is no data entry, the check falls back to DefaultAttackData with its damage
        // and status list, so that default decides whether unknown pairs are tracked.
        if (!ignoreGameObject && (attackData.Damage > 0 || attackData.AttackedStatusEffectsData.Count > 0))
        {
            AddDetectedItem(attackableCollider);
        }
    }

    protected virtual void OnTriggerExit(Collider otherGameObjectsCollider)
    {
        AttackableCollider attackableCollider = otherGameObjectsCollider.GetComponentWithAssert<AttackableCollider>();
        // We dont care if a game object has the AttackableTypes that can inflict this attack cause idk it wouldn't have been added.
        RemoveDetectedItem(attackableCollider);
    }

    /// <summary>
    /// Each enter adds a new entry even if the same collider is already listed, so two enters need
    /// two exits to clear it.
    /// </summary>
    protected virtual void AddDetectedItem(AttackableCollider item)
    {
        PurgeInactiveItemsInList();
        DetectedItem newDetectedItem = mDetectedItemsPool.GetFromPool();
        newDetectedItem.Initialise(item);
        mDetectedItems.Add(newDetectedItem);
    }

    protected virtual void RemoveDetectedItem(AttackableCollider item)
    {
        // Searches from the end and removes only the first match found, which is the most recently
        // added entry for that collider.
        for(int i = mDetectedItems.Count - 1; i >= 0; --i)
        {
            DetectedItem detectedItem = mDetectedItems[i];
            if(detectedItem.attackableCollider == item)
            {
                // Remove matches by reference, and each wrapper is a distinct pooled object, so
                // exactly this entry goes.
                mDetectedItems.Remove(detectedItem);
                mDetectedItemsPool.ReturnToPool(detectedItem);

                PurgeInactiveItemsInList();
                return;
            }
        }
        PurgeInactiveItemsInList();
    }

    /// <summary>
    /// Returns every wrapper to the pool before clearing, so none are lost from the pool.
    /// </summary>
    protected virtual void ClearDetectedItems()
    {
        for(int i = 0; i < mDetectedItems.Count; ++i)
        {
            mDetectedItemsPool.ReturnToPool(mDetectedItems[i]);
        }
        mDetectedItems.Clear();
    }

    public void DoReset()
    {
        ClearDetectedItems();
    }

    private void PurgeInactiveItemsInList()
    {
        // Iterates backwards so that removing an entry does not shift the indices still to be
        // visited.
        for(int i = mDetectedItems.Count - 1; i >= 0; --i)
        {
            DetectedItem detectedItem  = mDetectedItems[i];
            AttackableCollider attackableCollider = detectedItem.attackableCollider;

            // Have to go beyond just checking if the attackableCollider is null,
            // because once an object has been destroyed (by a scene change in some cases), calling a
            // Unity method to check if it's null will generate garbage and peform a native memory allocation.
            // Setting a breakpoint in MemoryManager.MarkGCHandleAsDestroyed and looking at the call stack
            // will show you exactly why this is done.
            if (attackableCollider == null || !attackableCollider.enabled || !attackableCollider.GetCollider().enabled || !attackableCollider.gameObject.activeInHierarchy)
            {
                mDetectedItems.Remove(detectedItem);
                mDetectedItemsPool.ReturnToPool(detectedItem);
            }
        }
    }
}
