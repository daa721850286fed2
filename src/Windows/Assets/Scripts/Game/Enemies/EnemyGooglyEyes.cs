/*
 * A pooled decoration that ApplyTo attaches to an enemy, adding one armour point. When the enemy's
 * armour is depleted, the eyes pop off as a physics object with effects and self-destruction
 * enabled. Whichever side returns to its pool first breaks the link. The enemy's return sends the
 * eyes back too, and the eyes' own return removes their armour point and, if they popped, plays
 * the destroy effects.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(PoolableGameObject))]
[RequireComponent(typeof(DestroySelf))]
public class EnemyGooglyEyes : MonoBehaviour, IResettable
{
	public Vector3 PopForce;

    public GameObject FXOnPop;
    public GameObject FXOnDestroy;

    public AK.Wwise.Event SFXOnPop;
    public AK.Wwise.Event SFXOnDestroy;

    private DestroySelf mDestroySelf;
	private Rigidbody mRigidbody;
	private Collider mCollider;
	private EnemyController mEnemy;
	private PoolableGameObject mEnemyPoolable;
	private PoolableGameObject mPoolable;

	/// <summary>
	/// Handlers are cached so each += and -= uses the same delegate instance.
	/// </summary>
	private EventDispatcher<HealthArmourDepletedEvent>.EventCallback mOnArmourDepleted;
	private Action<PoolableGameObject> mOnEnemyReturnedToPool;
	private Action<PoolableGameObject> mOnReturnedToPool;

    private bool mPopped;

	void Awake()
	{
		mOnArmourDepleted = OnArmourDepleted;
		mOnEnemyReturnedToPool = OnEnemyReturnedToPool;
		mOnReturnedToPool = OnReturnedToPool;

        mDestroySelf = this.GetComponentWithAssert<DestroySelf>();
		mCollider = this.GetComponentWithAssert<Collider>();
		mRigidbody = this.GetComponentWithAssert<Rigidbody>();
		mPoolable = this.GetComponentWithAssert<PoolableGameObject>();

		// Starts inert: kinematic, gravity off, collider and DestroySelf disabled.
		DoReset();
	}

	public void DoReset()
	{
		Clear();

        mDestroySelf.enabled = false;

        mRigidbody.Sleep();
		mRigidbody.isKinematic = true;
		mRigidbody.useGravity = false;

		mCollider.enabled = false;

        mPopped = false;
	}

	public void ApplyTo(EnemyController enemy)
	{
		mEnemy = enemy;
		mEnemy.Armour.AddToArmourIncreasingMax(1);

		mEnemy.ObjEventDispatcher.Subscribe<HealthArmourDepletedEvent>(mOnArmourDepleted);

		mEnemyPoolable = mEnemy.GetComponentInParentWithAssert<PoolableGameObject>();
		mEnemyPoolable.OnReturnedToPool += mOnEnemyReturnedToPool;

		mPoolable.OnReturnedToPool += mOnReturnedToPool;
	}

	void OnReturnedToPool(PoolableGameObject poolable)
	{
		// Also runs after a pop, since Pop does not clear the enemy link, so the armour point is
		// subtracted here.
		RemoveFromEnemy();

        if (mPopped)
        {
            if (FXOnDestroy)
            {
                DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
                    FXOnDestroy,
                    transform.position,
                    transform.rotation);
            }

            if (SFXOnDestroy.IsValid())
            {
                SFXOnDestroy.Post(gameObject);
            }
        }
	}

	void OnEnemyReturnedToPool(PoolableGameObject poolable)
	{
		RemoveFromEnemy();

		// Clear has already removed OnReturnedToPool, so this path skips the destroy effects.
		mPoolable.ReturnToPool();
	}

	void RemoveFromEnemy()
	{
		EnemyController enemy = mEnemy;
		// The enemy is copied first because Clear sets mEnemy to null.
		Clear();

		enemy.Armour.SubtractFromArmour(1);
	}

	void Clear()
	{
		if (mEnemy)
		{
			mEnemy.ObjEventDispatcher.Unsubscribe<HealthArmourDepletedEvent>(mOnArmourDepleted);
			mEnemy = null;

			mEnemyPoolable.OnReturnedToPool -= mOnEnemyReturnedToPool;
			mEnemyPoolable = null;
		}

		// Runs even with no enemy linked, so DoReset also drops the pool callback.
		mPoolable.OnReturnedToPool -= mOnReturnedToPool;
	}

	void OnArmourDepleted(HealthArmourDepletedEvent ev)
	{
		Pop();
	}

	public void Pop()
	{
        mPopped = true;

        // Detaching from the parent lets the eyes fall freely instead of following the enemy.
        transform.parent = null;

        mDestroySelf.enabled = true;

        mRigidbody.WakeUp();
		mRigidbody.isKinematic = false;
		mRigidbody.useGravity = true;

		mCollider.enabled = true;

		mRigidbody.AddForce(PopForce, ForceMode.Impulse);
		// The same vector serves as both the impulse force and the torque.
		mRigidbody.AddTorque(PopForce, ForceMode.Impulse);

        if (FXOnPop)
        {
            DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(
                FXOnPop,
                transform.position,
                transform.rotation);
        }

        if (SFXOnPop.IsValid())
        {
            SFXOnPop.Post(gameObject);
        }
    }
}
