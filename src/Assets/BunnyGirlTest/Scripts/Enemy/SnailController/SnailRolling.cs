/*
 * Rolling behaviour: on entry it aligns the snail to the surface, enables the body colliders,
 * stops the tracker, plays the roll animation and fades two animator layers out. Until the
 * animation's HideEnd flag is set, the snail stays glued to the surface. StartRolling then hides
 * the body mesh, switches to dynamic physics and swaps the no-roll attack for the roll attack.
 * While rolling, it heads toward the player each physics step and destroys the enemy once it is
 * both far from the player and off screen.
 */
using UnityEngine;

public class SnailRolling : SnailBehaviour
{
    public PlayerTargetTracker PlayerTracker;
    public GameObject BodyMesh;
    public float RollSpeed;
    public GameObject OnDestroyEffect;
    public float DeactivationDistace;

    [Tooltip("This determines how much the snail reduces speed when gets closer to the player")]
    public float DistanceScalar;

    public float Acceleration = 1f;
    public float RollingTime = 5f;
    public float GravityBoost = -1;
    public float LookAtPlayerStrength = 0.5f;
    public float LayerWeightDeactivationTime = 1f;

    private bool mRolling;
    private float mRollDirection;
    private float mCurrentSpeed;
    private float mSqrDeactivationDistance;
    private float mLayerWeight;

    private static float sOffScreenThreshold = 5.0f;

    private static readonly int sMaxAngularVelocity = 20;
    private static readonly int sXPosDiffThreshold = 1;
    private static readonly int sRollingHash = Animator.StringToHash("Rolling");
    private static readonly int sRollSpeedHash = Animator.StringToHash("RollSpeed");
    
    private static readonly string sHideEndFlag = "HideEnd";
    private static readonly int sAnimatorLayerLook = 1;
    private static readonly int sAnimatorLayerShellOffset = 2;

    void Start()
    {
        // Squared once so IsFarEnoughFromplayer can compare squared magnitudes; for example, 20
        // becomes 400.
        mSqrDeactivationDistance = DeactivationDistace * DeactivationDistace;
        Snail.RigidBody.maxAngularVelocity = sMaxAngularVelocity;
    }

    public override void EnterState()
    {
        base.EnterState();
        mRolling = false;
        mCurrentSpeed = 0;

        //It sticks to the ground facing completely up (no side rotation)
        Snail.Tracker.CheckSurface(Snail.CurrentDirection);
        Vector3 euler = Snail.Tracker.SurfaceRotation.eulerAngles;
        euler.z = 0;
        Snail.transform.rotation = Quaternion.Euler(euler);

        Snail.SetBodyColliderEnabled(true); //Rolling snail's body has all the collisions

        Snail.Tracker.enabled = false;

        Snail.Animator.SetBool(sRollingHash, true);
        Snail.Animator.Play(sRollingHash);

        // Update counts the weight down by one unit per second until it reaches zero, so with 1 s
        // the weights are 0.75 after a quarter second; ExitState puts both layers back to 1.
        mLayerWeight = LayerWeightDeactivationTime;
    }
    
    private void Update()
    {
        if(mLayerWeight > 0)
        {
            mLayerWeight = Mathf.Max(mLayerWeight - Time.deltaTime, 0);
            Snail.Animator.SetLayerWeight(sAnimatorLayerLook, mLayerWeight);
            Snail.Animator.SetLayerWeight(sAnimatorLayerShellOffset, mLayerWeight);
        }
    }

    public void FixedUpdate()
    {
        // A dead snail stops moving and gets back the body mesh that StartRolling hid.
        if(Snail.IsDead)
        {
            if(BodyMesh.activeSelf == false)
            {
                BodyMesh.SetActive(true);
            }
            return;
        }

        // There are three phases: wait on the surface until the hide animation flags its end,
        // start rolling once, then roll every step.
        if(!mRolling && Snail.AnimEventHandler.IsEndFlagSet(sHideEndFlag))
        {
            StartRolling();
        }
        else if(mRolling)
        {
            Roll();
        }
        else
        {
            StickToSurface(Snail.Tracker.GetSurfaceHit());
        }
    }

    private void Roll()
    {
        mRollDirection = GetRollDirection();
        RollOnSurface();

        // Both tests must pass: the snail must be beyond the deactivation distance and have a
        // viewport distance above sOffScreenThreshold (5).
        if(IsFarEnoughFromplayer(mSqrDeactivationDistance) &&
            CameraExtensions.GetDistanceFromViewport(CameraManager.instance.Camera, transform.position) > sOffScreenThreshold)
        {
            EnemyController.Destroy();
        }
    }

    private void StickToSurface(RaycastHit hit)
    {
        if(hit.collider)
        {
            // Moves onto the hit point in X and Y only, keeping the current Z.
            Vector3 newPos = hit.point - transform.position;
            newPos.z = 0;
            Snail.RigidbodyMover.AddToPosition(newPos);
        }
    }

    public bool IsFarEnoughFromplayer(float sqrDistance)
    {
        return Vector3.SqrMagnitude(PlayerTracker.GetAsTransform().position - EnemyController.EnemyMain.transform.position) > sqrDistance;
    }

    private void StartRolling()
    {
        mRolling = true;
        BodyMesh.SetActive(false);
        // Physics takes over from here; surface tracking was already disabled on entry.
        Snail.Tracker.ClearSurface(false);
        Snail.RigidBody.useGravity = true;
        Snail.RigidBody.isKinematic = false;
        Snail.RigidBody.angularVelocity = Vector3.zero;
        Snail.RigidBody.velocity = Vector3.zero;
        Snail.Attacker.StopAttack(AttackTypes.SpikeySnailNoRoll);
        Snail.Attacker.StartAttack(AttackTypes.SpikeySnailRoll);
    }

    public override void ExitState()
    {
        base.ExitState();
        // Restores what rolling changed: the body mesh is visible, colliders are off, both spikey
        // attacks are stopped and the animator layers are back to full weight.
        BodyMesh.SetActive(true);
        Snail.SetBodyColliderEnabled(false);
        Snail.Attacker.StopAttack(AttackTypes.SpikeySnailNoRoll);
        Snail.Attacker.StopAttack(AttackTypes.SpikeySnailRoll);
        if(Snail.Animator.isActiveAndEnabled)
        {
            Snail.Animator.SetLayerWeight(sAnimatorLayerLook, 1);
            Snail.Animator.SetLayerWeight(sAnimatorLayerShellOffset, 1);
        }
    }

    private void RollOnSurface()
    {
        //Going forward but there is an obstacle, don't move
        bool obstacle = Snail.Tracker.CheckObstacle(mRollDirection * Vector3.right);

        // Speed drops near the player. For example, with DistanceScalar 0.2, an X gap of 2 gives
        // 0.4 of RollSpeed, and any gap of 5 or more gives full speed; an obstacle ahead sets the
        // target to 0.
        float xPlayerDiff = PlayerTracker.GetAsTransform().position.x - transform.position.x;
        float distanceScalar = Mathf.Clamp01(Mathf.Abs(xPlayerDiff * DistanceScalar));
        float speed = (!obstacle) ?
            mRollDirection * RollSpeed * distanceScalar :
            0;

        // Moves a fraction of Time.deltaTime × Acceleration toward the target each step, so
        // stopping and starting are gradual.
        mCurrentSpeed = Mathf.Lerp(mCurrentSpeed, speed, Time.deltaTime * Acceleration);

        // X is the eased speed and Y is the constant GravityBoost, which pushes down by default.
        Snail.RigidbodyMover.AddToPosition(new Vector3(mCurrentSpeed, GravityBoost));
        // Animation speed is the fraction of RollSpeed, signed by the facing.
        Snail.Animator.SetFloat(sRollSpeedHash, (mCurrentSpeed / RollSpeed) * Snail.CurrentDirection.AsScalar());
    }
    
    private float GetRollDirection()
    {
        Vector3 rollDirection = PlayerTracker.GetAsTransform().position - transform.position;
        // Within one unit of the player in X, the previous direction is kept, so the snail doesn't
        // flip while under or over the player; that stored value is 0 until a direction is first
        // picked.
        return (Mathf.Abs(rollDirection.x) > sXPosDiffThreshold) ?
            Mathf.Sign(rollDirection.x) :
            mRollDirection;
    }
}
