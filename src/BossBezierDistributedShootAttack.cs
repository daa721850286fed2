/*
 * Fires projectiles from points spread along a Bezier curve. StartAttack(direction) stores the
 * shot direction and rotation, arms the attack and enables the item enabler, whose toggle callback
 * then fires one projectile for each toggled item index. DisableRandomProjectiles removes indexes
 * so those points only show a failed muzzle flash. Shots come from the object pooler, are reported
 * through the optional dispatcher, and trigger the Shoot animation.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(BezierDistributedItemEnabler))]
[RequireComponent(typeof(BezierDistributor))]
public class BossBezierDistributedShootAttack : EnemyAttackModule<BossController> 
{
    public GameObject Projectile;
    public GameObject MuzzleFlash;

    public GameObject FailedMuzzleFlash;

    public ObjectEventDispatcher    ObjEventDispatcher;
    public ModelHookID ModelHook;

    private BezierDistributedItemEnabler mBezierDistributedItemEnabler;
    private BezierDistributor mBezierDistributor;
    
    /// <summary>
    /// One event instance is reused for every shot; only its Projectile field is overwritten before
    /// each dispatch.
    /// </summary>
    private ProjectileFiredEvent mFireEvent = new ProjectileFiredEvent(null);

    private bool mAttackActive;
    
    private Vector3 mShotDirection;
    private Quaternion mShotRotation;

    /// <summary>
    /// Indexes of distributed items that may fire; a toggled index missing from this list produces
    /// a failed shot instead.
    /// </summary>
    private List<int> mEnabledProjectileIndexes = new List<int>();
    
    private static readonly int sShootHash = Animator.StringToHash("Shoot");
    
    protected override void Awake()
    {
        base.Awake();
        
        mBezierDistributedItemEnabler = this.GetComponentWithAssert<BezierDistributedItemEnabler>();
        mBezierDistributor = this.GetComponentWithAssert<BezierDistributor>();

        // The enabler stays off until an attack starts, so no toggles arrive outside an attack.
        mBezierDistributedItemEnabler.enabled = false;
        mBezierDistributedItemEnabler.OnDistributedItemActiveToggled += OnDistributedItemActiveToggled;
    }

    protected void OnDestroy()
    {
        mBezierDistributedItemEnabler.OnDistributedItemActiveToggled -= OnDistributedItemActiveToggled;
    }
    
    public override void StartAttack()
    {
        base.StartAttack();
        
        mBezierDistributedItemEnabler.DoReset();
        mBezierDistributedItemEnabler.enabled = true;
        
        EnemyController.SetState(BossController.States.ShootUp, -1.0f);
    }

    public void StartAttack(Vector3 direction)
    {
        // The list is refilled here, so a DisableRandomProjectiles call must come after this
        // method to affect the current attack.
        ReenableAllProjectiles();
        
        mAttackActive = true;
        mShotDirection = direction;
        // Vector3.back is passed as the up hint, so the rotation's up axis leans toward negative
        // z.
        mShotRotation = Quaternion.LookRotation(direction, Vector3.back);
        StartAttack();
    }
    
    public override void StopAttack()
    {
        base.StopAttack();
        mAttackActive = false;
        mBezierDistributedItemEnabler.enabled = false;
    }

    public void DisableRandomProjectiles(int amount)
    {
        ReenableAllProjectiles();
        // Clamped to Number so RemoveAt never runs on an empty list; with Number 5 and amount 8,
        // all five indexes are removed.
        amount = Mathf.Min(amount, mBezierDistributor.Number);
        for (int i = 0; i < amount; i++)
        {
            int randIndex = Random.Range(0, mEnabledProjectileIndexes.Count);
            mEnabledProjectileIndexes.RemoveAt(randIndex);
        }
    }

    public void ReenableAllProjectiles()
    {
        mEnabledProjectileIndexes.Clear();
        for (int i = 0; i < mBezierDistributor.Number; i++)
        {
            mEnabledProjectileIndexes.Add(i);    
        }
    }
    
    private void OnDistributedItemActiveToggled(Transform distributedItem, int index)
    {
        if (!mAttackActive)
            return;
        
        // When a model hook is set, every shot starts at that hook rather than at the toggled
        // item, and z is then forced to 0.
        Vector3 shootPos = !ModelHook 
                          ? distributedItem.position
                          : EnemyController.ModelHookLookup.GetModelHookTransform(ModelHook, true).position;
                          shootPos.z = 0.0f;
            
        // Disabled indexes spawn only the optional failed muzzle flash and fire nothing.
        if (!mEnabledProjectileIndexes.Contains(index))
        {
            if (FailedMuzzleFlash != null)
            {
                var muzzleFlash = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(FailedMuzzleFlash, shootPos, mShotRotation).gameObject;
            }
            return;
        }
    
        ShootFrom(shootPos);
    }

    private void ShootFrom(Vector3 position)
    {
        GameObject muzzleFlash;
        if (MuzzleFlash != null)
        {
            muzzleFlash = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(MuzzleFlash, position, mShotRotation).gameObject;
        }
        
        GameObject projGameObject         = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(Projectile, position, mShotRotation).gameObject;
        Projectile projectile             = projGameObject.GetComponent<Projectile>();
        // The flight direction comes from the stored shot direction, not from the distributed
        // item's orientation.
        projectile.Params.InitialDirection= mShotDirection;
        projectile.InitProjectile(position, projectile.Params);
        
        DispatchFireEvent(projectile);
        
        EnemyController.Animator.SetTrigger(sShootHash);
    }
    
    private void DispatchFireEvent(Projectile projectile)
    {
        if (ObjEventDispatcher != null)
        {
            mFireEvent.Projectile = projectile;

            ObjEventDispatcher.Dispatch(mFireEvent);        
        }
    }
}
