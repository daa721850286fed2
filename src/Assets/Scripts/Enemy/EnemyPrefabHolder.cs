/*
 * Spawns one pooled enemy for this placeholder when its trigger area is entered and gets rid of it
 * after the area is left. Spawning is deferred to an update action on TimedCallbackManager. After
 * an exit, a second action polls at a fixed interval until the player is far enough away, then
 * destroys the enemy. InstanceState carries over between spawns: the pool-return callback records
 * whether the enemy died or lost all armour, and a killed enemy is not respawned until the next
 * unpaused enable resets the state. Each callback-data field also marks whether its action is
 * pending and is cleared when that action is removed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TriggerAreaObserver))]
[RequireComponent(typeof(ObjectEventDispatcher))]
public abstract class EnemyPrefabHolder : PrefabHolder
{
    /// <summary>
    /// Measured between the main player and the enemy's EnemyMain; Awake squares it to 1600 for
    /// comparison with squared distances.
    /// </summary>
    private const float DistanceFromPlayerDestruction = 40f;
    /// <summary>
    /// Interval passed along with the destruction polling action.
    /// </summary>
    private const float CheckDestructionTimeInterval = 1f;
    private float mSqrDistanceFromPlayerDestruction;
    private ObjectEventDispatcher mObjEventDispatcher;

    private CustomizableComponentParameters[] mCustomizableComponentParams;
    /// <summary>
    /// True when this object or a parent has a Rigidbody; such holders pass their own transform to
    /// the pooler with a zero position and identity rotation instead of their world pose.
    /// </summary>
    private bool mIsDynamic;
    public EnemyInstanceState InstanceState = new EnemyInstanceState();

    protected EnemyController mEnemyController;
    private PoolableGameObject mEnemyPoolable;
    /// <summary>
    /// A single event object is reused for every spawn; Holder is set once in Awake and Enemy on
    /// each spawn, so a listener that keeps it sees later values.
    /// </summary>
    private EnemySpawnedEvent mEnemySpawnedEvent = new EnemySpawnedEvent();
    /// <summary>
    /// Delegates are created once in Awake instead of converting the method group on every
    /// registration.
    /// </summary>
    private Action mInstantiateEnemyAction;
    private Action mTryToDestroyEnemyAction;
    private TimedCallbackManager.TimedCallbackData mInstantiateEnemyTimedCallbackData;
    private TimedCallbackManager.TimedCallbackData mTryToDestroyEnemyTimedCallbackData;
    /// <summary>
    /// When false, or when no TimedCallbackManager exists, leaving the trigger area destroys the
    /// enemy at once.
    /// </summary>
    public bool CheckDistanceToPlayerBeforeDeactivation = true;

    protected EnemyPrefabHolder() : base()
    {
    }

    protected bool IsEnemyInstantiated => InstantiatedObject != null;
    /// <summary>
    /// Unity's object truth test treats a destroyed controller as absent.
    /// </summary>
    public bool IsEnemyKilled => InstanceState.Killed || mEnemyController && mEnemyController.IsDead;

    protected virtual void Awake()
    {
        mObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mCustomizableComponentParams = GetComponents<CustomizableComponentParameters>();

        mIsDynamic = GetComponentInParent<Rigidbody>() != null;
        mSqrDistanceFromPlayerDestruction = DistanceFromPlayerDestruction * DistanceFromPlayerDestruction;

        // An instance already held in the serialized field is destroyed on wake; its controller is
        // looked up first because DestroyEnemy acts through it.
        if (InstantiatedObject)
        {
            mEnemyController = InstantiatedObject.GetComponentInChildren<EnemyController>();

            DestroyEnemy();
        }

        mInstantiateEnemyAction = InstantiateEnemy;
        mTryToDestroyEnemyAction = TryToDestroyEnemy;
        mEnemySpawnedEvent.Holder = this;
    }

    protected virtual void OnEnable()
    {
        // While paused, enable and disable do nothing, so pausing neither drops the trigger
        // subscriptions nor resets InstanceState.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }
        mObjEventDispatcher.Subscribe<TriggerAreaEnterEvent>(OnTriggerAreaEnter);
        mObjEventDispatcher.Subscribe<TriggerAreaExitEvent>(OnTriggerAreaExit);

        // Each unpaused enable clears the killed, activated and armour flags, so a killed enemy
        // may spawn again.
        EnableInstantiation();
    }

    protected virtual void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }
        mObjEventDispatcher.Unsubscribe<TriggerAreaEnterEvent>(OnTriggerAreaEnter);
        mObjEventDispatcher.Unsubscribe<TriggerAreaExitEvent>(OnTriggerAreaExit);
    }

    protected virtual void OnDestroy()
    {
        // The manager may already be gone during teardown, so pending actions are removed only if
        // it still exists.
        if (MonoBehaviourSingleton<TimedCallbackManager>.exists)
        {
            if (mInstantiateEnemyTimedCallbackData)
            {
                MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mInstantiateEnemyTimedCallbackData);
            }

            if (mTryToDestroyEnemyTimedCallbackData)
            {
                MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mTryToDestroyEnemyTimedCallbackData);
            }
        }
    }

    private void OnTriggerAreaEnter(TriggerAreaEnterEvent e)
    {
        CheckInstantiation();
    }

    public class EnemyInstanceState
    {
        public bool Activated;
        public bool Killed;
        public bool ArmourDepleted;
    }

    public void EnableInstantiation()
    {
        InstanceState.Killed = false;
        InstanceState.Activated = false;
        InstanceState.ArmourDepleted = false;
    }

    public void CheckInstantiation()
    {
        // If there is already an enemy instance in the level and is instantiated, return.
        if (!InstanceState.Killed && IsEnemyInstantiated && !InstanceState.Activated)
        {
            // Instance exists, is not killed but is inactive: switch its triggerable components
            // back on.
            SetActive(true);
        }
        else if (InstanceState.Killed || IsEnemyInstantiated)
        {
            // Killed, or instantiated and active: no spawn, and any pending destruction poll is
            // stopped.
            CancelDestroy();
        }
        else if (!mInstantiateEnemyTimedCallbackData)
        {
            // Otherwise InstantiateEnemy is queued; the pending marker keeps it from being queued
            // twice.
            mInstantiateEnemyTimedCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mInstantiateEnemyAction);
        }
    }

    private void InstantiateEnemy()
    {
        if (PrefabReference == null)
        {
            return;
        }
       
        var prefab = PrefabReference;
        // The source prefab is deactivated before the pooler is asked for an instance.
        prefab.SetActive(false);

        if (mIsDynamic)
        {
            mEnemyPoolable = GameObjectPooler.instance.GetPooledGameObject(prefab, Vector3.zero, Quaternion.identity, null, transform, true, false);
        }
        else
        {
            mEnemyPoolable = GameObjectPooler.instance.GetPooledGameObject(prefab, transform.position, transform.rotation);
        }

        InstantiatedObject = mEnemyPoolable.gameObject.transform;
        mEnemyController = InstantiatedObject.GetComponentInChildren<EnemyController>();

        CustomiseEnemy();

        // Components are switched off while the instance is inactive, then on again after it is
        // activated and the pool hook is attached.
        SetActive(false);

        mEnemyPoolable.gameObject.SetActive(true);

        // Paired with the unsubscribe in Clear.
        mEnemyPoolable.OnReturnedToPool += OnInstanceReturnedToPool;

        SetActive(true);

        mEnemySpawnedEvent.Enemy = mEnemyController;
        EventDispatcher<EnemySpawnedEvent>.Dispatch(mEnemySpawnedEvent);

        // A spawn removes its own update action and clears the pending marker; the early return
        // for a missing prefab does neither.
        MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mInstantiateEnemyTimedCallbackData);
        mInstantiateEnemyTimedCallbackData = null;
    }

    protected virtual void CustomiseEnemy()
    {
        CustomizableComponentParametersHelper.ApplyParametersToGameObject(mEnemyController.gameObject, mCustomizableComponentParams);
    }

    private void SetActive(bool active)
    {
        // Needs mEnemyController; Activated records the last value written to all triggerable
        // components.
        List<Behaviour> listOfEnablebles = mEnemyController.TriggerableComponents;
        for (int i = 0; i < listOfEnablebles.Count; i++)
        {
            listOfEnablebles[i].enabled = active;
        }

        InstanceState.Activated = active;
    }

    private void OnTriggerAreaExit(TriggerAreaExitEvent e)
    {
        if (IsEnemyInstantiated)
        {
            // Polling starts only once; further exits while one is pending add nothing.
            if (CheckDistanceToPlayerBeforeDeactivation && MonoBehaviourSingleton<TimedCallbackManager>.exists)
            {
                if (!mTryToDestroyEnemyTimedCallbackData)
                {
                    mTryToDestroyEnemyTimedCallbackData = MonoBehaviourSingleton<TimedCallbackManager>.instance.AddUpdateAction(mTryToDestroyEnemyAction, CheckDestructionTimeInterval);
                }
            }
            else
            {
                DestroyEnemy();
            }
        }
    }

    private void TryToDestroyEnemy()
    {
        // The poll ends when the instance is already gone or once it is destroyed. At 30 units the
        // squared distance is 900, under 1600, so polling goes on; at 50 it is 2500 and the enemy
        // is destroyed. Exactly 40 gives 1600, which is not greater, so the enemy stays.
        bool shouldComplete = false;

        if (!IsEnemyInstantiated)
        {
            shouldComplete = true;
        }
        else if (IsFarEnoughFromPlayer())
        {
            DestroyEnemy();
            shouldComplete = true;
        }

        if (shouldComplete)
        {
            CancelDestroy();
        }
    }

    protected void CancelDestroy()
    {
        // Does nothing when no poll is pending.
        if (mTryToDestroyEnemyTimedCallbackData)
        {
            MonoBehaviourSingleton<TimedCallbackManager>.instance.RemoveUpdateAction(mTryToDestroyEnemyTimedCallbackData);
            mTryToDestroyEnemyTimedCallbackData = null;
        }
    }

    private bool IsFarEnoughFromPlayer()
    {
        float sqrDistanceToPlayer = Vector3Extensions.SquareDistance(DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer((int)PlayerType.MainPlayer).transform.position, mEnemyController.EnemyMain.transform.position);

        return sqrDistanceToPlayer > mSqrDistanceFromPlayerDestruction;
    }

    protected virtual void OnInstanceReturnedToPool(PoolableGameObject poolableGameObject)
    {
        // Recorded before Clear drops the controller; Killed makes CheckInstantiation skip
        // respawning, and armour counts as depleted only at exactly 0.
        InstanceState.Killed = mEnemyController.IsDead;
        InstanceState.ArmourDepleted = mEnemyController.Armour.CurrentArmour == 0;

        Clear();
    }

    public void DestroyEnemy()
    {
        mEnemyController.Destroy();
    }

    public void Clear()
    {
        InstantiatedObject = null;
        mEnemyController = null;

        if (mEnemyPoolable)
        {
            // Unhooked before the reference is dropped, so later returns of the same pooled object
            // no longer reach this holder.
            mEnemyPoolable.OnReturnedToPool -= OnInstanceReturnedToPool;
        }

        mEnemyPoolable = null;
    }


    protected virtual Matrix4x4 GetInstanceMatrix()
    {
        // The matrix combines the offset position with the holder's rotation and local scale.
        Vector3 pos = GetInstancePosition();

        Matrix4x4 matrix = Matrix4x4.TRS(pos, transform.rotation, transform.localScale);

        return matrix;
    }

    private Vector3 GetInstancePosition()
    {
        Vector3 pos = transform.position;

        // Fetched again rather than read from the array cached in Awake. At (1, 0, 0) with offsets
        // (0, 2, 0) and (0, 0, 3) the result is (1, 2, 3).
        CustomizableComponentParameters[] activeParams = GetComponents<CustomizableComponentParameters>();
        foreach (var param in activeParams)
        {
            pos += param.GetPositionOffset();
        }

        return pos;
    }
}
