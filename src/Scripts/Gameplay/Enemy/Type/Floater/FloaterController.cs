/*
 * Drives a floating enemy that paddles sideways toward a player inside its trigger box, stays
 * between left and right limits, and drops or throws depth charges. Trigger events from
 * PlayerTrigger set and clear the tracked player. FixedUpdate then steers toward that player or
 * coasts on the remaining speed, and feeds speed and paddling values to the Animator.
 * StartChargeDrop spawns and hides a charge, ShowCharge shows it and DropCharge releases it; all
 * three share mCurrentDepthCharge and so must run in that order. On death the held charge returns
 * to the pool and a spread of extra charges is dropped.
 */
using UnityEngine;

public class FloaterController : EnemyController, ICustomizableComponent
{
    private static readonly int sDropRight = Animator.StringToHash("DropRight");
    private static readonly int sDropLeft = Animator.StringToHash("DropLeft");
    private static readonly int sSpeedHash = Animator.StringToHash("Speed");
    private static readonly int sLeftRight = Animator.StringToHash("LeftRight");
    private static readonly float sInertialMotionThreshold = 0.01f;
    private static readonly float sDetectionAreaDepth = 5f;
    private static readonly float sDefaultDepthChargeLifeTime = 3f;
    private static readonly float sDeathCharceVerticalSpreadMin = 0.25f;
    private static readonly float sDeathCharceVerticalSpreadMax = 1f;

    [System.Serializable]
    public struct CustomParams
    {
        [MinValue(0f)]
        public float LeftLimit;
        [MinValue(0f)]
        public float RightLimit;
        public Vector2 DetectionAreaSize;
        public Vector2 DetectionAreaOffset;
        public float DepthChargeLifeTime;
    }

    public float PlayerDetectionSqrDistance;
    public float MovementSpeed;
    [Range(0f, 1f)]
    public float MovementMomentum;
    public float MovementThreshold;
    public float MaxSpeed;
    public float RotationSpeed;
    public float MaxRotationAngle;
    public float ChargeThrowAngle = 70f;
    public float StopPaddlingFactor;
    public float DirectionChangeStrength;
    public FloaterController.CustomParams Params;
    public EnemyControllerTriggerEventSender PlayerTrigger;
    public ObjectSpawner LeftHandSpawner;
    public ObjectSpawner RightHandSpawner;
    public int DeathChargesNumber;
    public float DeathChargesSpread;

    private Vector3 mLeftLimit;
    private Vector3 mRightLimit;
    private Transform mPlayerT;
    private float mCurrentSpeed;
    private FloaterDepthCharge mCurrentDepthCharge;
    private RigidbodyMover mRigidbodyMover;

    /// <summary>
    /// Absolute speed as a fraction of MaxSpeed, e.g. a speed of -0.3 with a MaxSpeed of 0.6 gives
    /// 0.5.
    /// </summary>
    public float NormalizedSpeed { get { return Mathf.Abs(mCurrentSpeed) / MaxSpeed; } }
    public float PaddlingForce { get; private set; }
    public bool PlayerDetected { get { return mPlayerT != null; } }
    private float ChargeLifeTime
    {
        get
        {
            // A lifetime of 0 in Params falls back to the 3 second default.
            return Params.DepthChargeLifeTime != 0f ? Params.DepthChargeLifeTime : FloaterController.sDefaultDepthChargeLifeTime;
        }
    }

    protected override void Awake()
    {
        base.Awake();

        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
    }

    protected override void Start()
    {
        base.Start();
        DoReset();
    }
    protected override void OnEnable()
    {
        base.OnEnable();

        // Skipped while paused, so an enable during a pause keeps the old limits and transform.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Limits are fixed at the enable position, e.g. x 10 with LeftLimit 3 and RightLimit 4
        // allows x from 7 to 14, and only their x is compared later.
        mLeftLimit = transform.position + Vector3.left * Params.LeftLimit;
        mRightLimit = transform.position + Vector3.right * Params.RightLimit;

        ResetTransform();
    }

    void OnDisable()
    {
        // While paused, the held charge is kept rather than returned to the pool.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        DestroyCurrentCharge();
    }

    private void DestroyCurrentCharge()
    {
        if (mCurrentDepthCharge)
        {
            mCurrentDepthCharge.GetComponentWithAssert<PoolableGameObject>().ReturnToPool();
        }
    }

    public void ResizeDetectionTrigger()
    {
        // Needs PlayerTrigger's collider to be a BoxCollider, since the cast yields null
        // otherwise. The box gets a fixed depth of 5.
        var boxCollider = PlayerTrigger.Collider as BoxCollider;
        boxCollider.size = new Vector3(Params.DetectionAreaSize.x, Params.DetectionAreaSize.y, FloaterController.sDetectionAreaDepth);
        boxCollider.center = Params.DetectionAreaOffset;
    }

    void FixedUpdate()
    {
        if (IsDead)
        {
            // While dead, the speed eases toward 0 by a deltaTime fraction per step and only the
            // Speed parameter is updated.
            mCurrentSpeed = Mathf.Lerp(mCurrentSpeed, 0f, Time.deltaTime);
            Animator.SetFloat(FloaterController.sSpeedHash, mCurrentSpeed);
            return;
        }

        if (mPlayerT != null)
        {
            MoveTowardsPlayer();
        }
        else if (Mathf.Abs(mCurrentSpeed) > FloaterController.sInertialMotionThreshold)
        {
            MoveByIntertia();
        }

        // The LeftRight value moves toward PaddlingForce by a RotationSpeed fraction. Speed is the
        // mean of its magnitude and NormalizedSpeed, e.g. 0.5 and 0.3 give 0.4.
        float angle = Mathf.Lerp(Animator.GetFloat(FloaterController.sLeftRight), PaddlingForce, RotationSpeed);
        Animator.SetFloat(FloaterController.sSpeedHash, (Mathf.Abs(angle) + NormalizedSpeed) / 2f);
        Animator.SetFloat(FloaterController.sLeftRight, angle);
    }

    private void MoveTowardsPlayer()
    {
        // Positive when the player is to the left. Within MovementThreshold of the player's x, the
        // floater coasts instead.
        float direction = transform.position.x - mPlayerT.position.x;
        if (Mathf.Abs(direction) < MovementThreshold)
        {
            MoveByIntertia();
            return;
        }

        // Sign(0) is 1, so from rest with the player 3 units to the left, direction clamps to 1
        // and the speed becomes minus MovementSpeed × DirectionChangeStrength.
        direction = Mathf.Clamp(direction, -1f, 1f);
        var speed = mCurrentSpeed;
        // Equal signs mean the current speed carries the floater away from the player, so that
        // correction is scaled by DirectionChangeStrength, while differing signs subtract the full
        // MovementSpeed.
        if (Mathf.Sign(direction) == Mathf.Sign(mCurrentSpeed))
        {
            speed -= direction * MovementSpeed * DirectionChangeStrength;
        }
        else
        {
            speed -= direction * MovementSpeed;
        }
        speed = Mathf.Clamp(speed, -MaxSpeed, MaxSpeed);
        // MovementMomentum sets how far the speed moves toward the new value each step: 0 keeps
        // the old speed and 1 takes the new one.
        mCurrentSpeed = Mathf.Lerp(mCurrentSpeed, speed, MovementMomentum);

        var position = transform.position + Vector3.right * mCurrentSpeed;
        // The check uses the current position, so a floater at or past a limit stops paddling only
        // while moving further outward and can still move back.
        if ((mCurrentSpeed > 0f && transform.position.x >= mRightLimit.x) ||
            (mCurrentSpeed < 0f && transform.position.x <= mLeftLimit.x))
        {
            StopPaddling();
            return;
        }
        
        PaddlingForce = direction;
        // The velocity added is the offset from EnemyMain to a point mCurrentSpeed units right of
        // this transform.
        mRigidbodyMover.AddToVelocity(position - EnemyMain.transform.position);
    }

    private void MoveByIntertia()
    {
        // At or past either limit nothing happens, and the speed does not decay either.
        if (transform.position.x >= mRightLimit.x || transform.position.x <= mLeftLimit.x)
        {
            return;
        }

        // The speed decays first, so this step moves by the decayed value.
        StopPaddling();
        var position = transform.position + Vector3.right * mCurrentSpeed;
        mRigidbodyMover.AddToVelocity(position - EnemyMain.transform.position);
    }

    private void StopPaddling()
    {
        // Each call moves both values a StopPaddlingFactor fraction toward 0, e.g. a factor of 0.1
        // turns a speed of 0.5 into 0.45.
        PaddlingForce = Mathf.Lerp(PaddlingForce, 0f, StopPaddlingFactor);
        mCurrentSpeed = Mathf.Lerp(mCurrentSpeed, 0f, StopPaddlingFactor);
    }

    public override void OnTriggerEnterEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        if (!collider.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        // Only player-tagged colliders reported by PlayerTrigger change the tracked player.
        if (sender == PlayerTrigger)
        {
            mPlayerT = collider.transform;
        }
    }

    public override void OnTriggerExitEvent(Collider collider, EnemyControllerTriggerEventSender sender)
    {
        if (!collider.gameObject.CompareTag(Tags.TagPlayer))
        {
            return;
        }

        if (sender == PlayerTrigger)
        {
            mPlayerT = null;
        }
    }

    public System.Type GetCustomizableParametersType()
    {
        return typeof(FloaterParameters);
    }

    public Level2DDirection GetPlayerDirection()
    {
        // Needs a tracked player, since mPlayerT is read without a check. A player level in x
        // counts as Right.
        float direction = (mPlayerT.position - EnemyMain.transform.position).x;
        if (direction < 0)
        {
            return Level2DDirection.Left;
        }
        else
        {
            return Level2DDirection.Right;
        }
    }

    public void StartChargeDrop()
    {
        var playerDir = GetPlayerDirection();
        PoolableGameObject charge = null;
        // A player to the right uses the left hand's spawner and the DropRight trigger, and a
        // player to the left uses the reverse.
        if (playerDir == Level2DDirection.Right)
        {
            Animator.SetTrigger(sDropRight);
            charge = LeftHandSpawner.SpawnObject();
            charge.transform.SetParent(LeftHandSpawner.transform);
        }
        else
        {
            Animator.SetTrigger(sDropLeft);
            charge = RightHandSpawner.SpawnObject();
            charge.transform.SetParent(RightHandSpawner.transform);
        }

        // The charge follows the hand it is parented to and stays hidden until ShowCharge.
        mCurrentDepthCharge = charge.GetComponent<FloaterDepthCharge>();
        mCurrentDepthCharge.gameObject.SetActive(false);
    }

    public void ShowCharge()
    {
        mCurrentDepthCharge.gameObject.SetActive(true);
    }


    public void DropCharge()
    {
        mCurrentDepthCharge.transform.parent = null;
        var chargePosition = mCurrentDepthCharge.transform.position;
        // Zeroes z, which puts the released charge on the z = 0 plane before its rotation is
        // cleared.
        chargePosition.Scale(new Vector3(1f, 1f, 0f));
        mCurrentDepthCharge.transform.position = chargePosition;
        mCurrentDepthCharge.transform.rotation = Quaternion.identity;
        // The charge is dropped in place when it is already in water, no player is tracked or the
        // player is higher than the floater; otherwise it is thrown.
        if (ShouldDropCharge())
        {
            mCurrentDepthCharge.Drop(ChargeLifeTime);
            // Clearing the reference hands the charge over, so a later disable or death does not
            // return it to the pool.
            mCurrentDepthCharge = null;
        }
        else
        {
            ThrowChargeToPlayer();
        }
    }

    private bool ShouldDropCharge()
    {
        return mCurrentDepthCharge.IsInWater || !mPlayerT
            || mPlayerT.transform.position.y > this.transform.position.y;
    }

    private void ThrowChargeToPlayer()
    {
        // With no tracked player the target is one unit below. Otherwise it is player 0's focus
        // point at the floater's own height.
        Vector3 target = transform.position + Vector3.down;
        if (mPlayerT)
        {
            target = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).MyPlayerAIFocusPoint.transform.position;
            target.y = this.transform.position.y;
        }
        float distance = target.x - mCurrentDepthCharge.transform.position.x;
        // The throw angle takes the sign of the horizontal distance, e.g. 70 becomes -70 for a
        // target to the left.
        var angle = Mathf.Sign(distance) * ChargeThrowAngle;
        mCurrentDepthCharge.ThrowTo(target, angle, ChargeLifeTime);
        mCurrentDepthCharge = null;
    }

    protected override void SetDead(bool dead)
    {
        base.SetDead(dead);

        if (dead)
        {
            // The held charge goes back to the pool before the death charges are created.
            DestroyCurrentCharge();
            CreateDeathCharges();
        }
    }

    public void CreateDeathCharges()
    {
        for (int i = 0; i < DeathChargesNumber; i++)
        {
            // Each death charge comes from LeftHandSpawner and sits 0.25 to 1 unit below EnemyMain
            // and up to DeathChargesSpread to either side.
            var newCharge = LeftHandSpawner.SpawnObject();
            var component = newCharge.GetComponentWithAssert<FloaterDepthCharge>();
            var verticalPosition = Vector3.down * UnityEngine.Random.Range(sDeathCharceVerticalSpreadMin, sDeathCharceVerticalSpreadMax);
            var horizontalPosition = Vector3.right * UnityEngine.Random.Range(-DeathChargesSpread, DeathChargesSpread);
            component.transform.position = EnemyMain.transform.position + verticalPosition + horizontalPosition;
            component.Drop(ChargeLifeTime);
        }
    }

    public override void DoReset()
    {
        base.DoReset();

        // Clears motion, paddling and the tracked player, then sizes the trigger box from Params.
        mCurrentSpeed = 0f;
        PaddlingForce = 0f;
        mPlayerT = null;

        ResizeDetectionTrigger();
    }
}
