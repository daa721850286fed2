/*
 * Makes an enemy carry a spike and drop it on whatever enters this trigger. Reloading eases a
 * freshly spawned kinematic spike into place under the enemy; ReadyToDrop waits until the trigger
 * holds at least one collider and the enemy is within the viewport bounds; dropping releases the
 * spike under gravity and starts the cooldown, and the cooldown's end spawns the next spike.
 * Start's DoReset begins the first reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ObjectSpawner))]
public class PropellerMinionDropSpikeTrigger : MonoBehaviour, IResettable, IPoolableResponder
{
    private static readonly int sDropHash = Animator.StringToHash("Drop");
    private static readonly int sHasSpike = Animator.StringToHash("HasSpike");
    public float FireSpeed;
    public float CooldownTimeSeconds;
    public Transform SpikeParentTransform;
    public EnemyController EnemyRoot;

    public ETweens SpikeTweenEaseType;
    public float SpikeTweenDuration;

    public float ScreenMarginPercentage;

    private ObjectSpawner mObjectSpawner;
    private TweenFloat mSpikeTween = new TweenFloat();

    private Rigidbody mSpikeRigidbody;
    private PropellerMinionDropSpike mPropellerMinionDropSpike;
    private PoolableGameObject mSpawnedSpike;
    private Collider[] mIgnoreColliders;

    private Timer mCooldownTimer;
    private int mNumberOfTargets;
    private StateEnum mState;

    private void Awake()
    {
        mObjectSpawner = this.GetComponentWithAssert<ObjectSpawner>();

        // The spike ignores every collider under the enemy, so a dropped spike is not destroyed by
        // the enemy that carried it.
        mIgnoreColliders = EnemyRoot.GetComponentsInChildren<Collider>();

        mCooldownTimer = new Timer
        {
            TimeLimit = CooldownTimeSeconds
        };

        // The tween runs once from 0 to 1 and drives the spike's slide into its carried position.
        mSpikeTween.ChangeTweenParameters(0, 1, new TweenParams
        {
            Duration = SpikeTweenDuration,
            Ease = SpikeTweenEaseType,
            Mode = TweenMode.Once
        });
    }

    private void Start()
    {
        DoReset();
    }

    public void OnReturnedToPool()
    {
        // When the enemy goes back to the pool, the spike is returned too, as long as it is still
        // out. mSpawnedSpike is not cleared on drop, so this also covers a spike that has already
        // fallen.
        if (mSpawnedSpike && !mSpawnedSpike.IsCurrentlyPooled)
        {
            mSpawnedSpike.ReturnToPool();
            mSpawnedSpike = null;
            EnemyRoot.Animator.SetBool(sHasSpike, false);
        }
    }

    private void Update()
    {
        switch (mState)
        {
            case StateEnum.Cooldown:
                mCooldownTimer.Update();

                if (!mCooldownTimer.IsRunning())
                {
                    // The next spike appears as soon as the cooldown ends, rather than waiting for
                    // a target.
                    SpawnSpike();
                    mState = StateEnum.Reloading;
                }

                break;

            case StateEnum.Reloading:
                // Moves between two local positions; the spike shares this trigger's parent, so
                // the tween value slides it from the trigger's local position toward
                // SpikeParentTransform's local position.
                mSpikeRigidbody.transform.localPosition =
                    Vector3.Lerp(transform.localPosition, SpikeParentTransform.localPosition, mSpikeTween.TweenValue());

                if (!mSpikeTween.IsTweening())
                {
                    mPropellerMinionDropSpike.OnReadyToDrop();
                    mState = StateEnum.ReadyToDrop;
                }

                break;

            case StateEnum.ReadyToDrop:
                // A drop needs both something inside the trigger and the enemy inside the viewport
                // bounds, with the margin passed negated.
                if (mNumberOfTargets > 0 && IsEnemyOnScreen())
                {
                    DropSpike();

                    mCooldownTimer.ResetAndStartTimer();
                    mState = StateEnum.Cooldown;
                }

                break;
        }
    }

    private bool IsEnemyOnScreen()
    {
        return ViewportUtils.GetWorldViewportBounds(-ScreenMarginPercentage, 10f).Contains(
            EnemyRoot.transform.position);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any collider entering or leaving changes the count, and DoReset sets it back to zero.
        mNumberOfTargets++;
    }

    private void OnTriggerExit(Collider other)
    {
        mNumberOfTargets--;
    }

    public void DoReset()
    {
        // Has not run Awake yet
        if (!mObjectSpawner)
            return;

        if (mSpikeRigidbody)
            mSpikeRigidbody.GetComponentWithAssert<Destroy>().DestroyObject();

        mNumberOfTargets = 0;
        SpawnSpike();
        mState = StateEnum.Reloading;
    }

    private void SpawnSpike()
    {
        mSpawnedSpike = mObjectSpawner.SpawnObject();
        mSpikeRigidbody = mSpawnedSpike.GetComponentWithAssert<Rigidbody>();
        mPropellerMinionDropSpike = mSpawnedSpike.GetComponentWithAssert<PropellerMinionDropSpike>();

        // Parenting to the trigger's parent, kinematic and without gravity, makes the spike ride
        // along with the enemy until it is dropped.
        mSpikeRigidbody.transform.SetParent(transform.parent, false);
        mSpikeRigidbody.transform.localPosition = transform.localPosition;
        mSpikeRigidbody.transform.localRotation = transform.localRotation;
        mSpikeRigidbody.useGravity = false;
        mSpikeRigidbody.isKinematic = true;

        var destroyOnHit = mSpawnedSpike.GetComponentWithAssert<DestroyOnHit>();
        // The list is cleared first because the spawner can hand back an object that already
        // carries an earlier list.
        destroyOnHit.IgnoreColliders.Clear();
        destroyOnHit.IgnoreColliders.AddRange(mIgnoreColliders);

        EnemyRoot.Animator.SetBool(sHasSpike, true);

        mSpikeTween.RestartTween();
    }

    private void DropSpike()
    {
        mSpikeRigidbody.transform.SetParent(null);
        mSpikeRigidbody.rotation = Quaternion.identity;
        mSpikeRigidbody.useGravity = true;
        mSpikeRigidbody.isKinematic = false;
        // VelocityChange sets the downward speed to FireSpeed whatever the spike's mass.
        mSpikeRigidbody.AddForce(Vector3.down * FireSpeed, ForceMode.VelocityChange);

        mPropellerMinionDropSpike.OnDropped();

        // Both references are cleared so that neither Reloading nor DoReset touches the spike once
        // it is released.
        mSpikeRigidbody = null;
        mPropellerMinionDropSpike = null;

        EnemyRoot.Animator.SetTrigger(sDropHash);
        EnemyRoot.Animator.SetBool(sHasSpike, false);
    }

    private enum StateEnum
    {
        Cooldown,
        Reloading,
        ReadyToDrop
    }
}
