/*
 * Drives a jumping enemy whose steps are called from animation events. JumpIntro stores the start
 * position and triggers the jump animation, Jump arms the launch velocity, and an optional
 * SecondJump adds curve-driven lift once the body starts to descend. Fall times the fall animation
 * to the remaining drop and starts the fall attack. FixedUpdate feeds mCurrentVelocity to the
 * RigidbodyMover only while mJumping is set, and a floor contact calls Land to clear the jump
 * state. UpdateOffset tracks the height gained so the fall can be timed.
 */
using UnityEngine;

public class FrogController : EnemyController, ICustomizableComponent
{
    [System.Serializable]
    public struct CustomParams
    {
        public Level2DDirection Direction;
        public float TimeBetweenJumps;
    }

    /// <summary>
    /// Animator layer index of the lean layer. Awake gives it full weight only when the jump has
    /// horizontal distance.
    /// </summary>
    private static readonly int sAnimatorLayerLean = 1;
    /// <summary>
    /// A contact normal within about 60 degrees of straight up counts as floor (dot above 0.5). One
    /// within 60 degrees of straight down counts as ceiling.
    /// </summary>
    private static readonly float sFloorDotThreshold = 0.5f;
    private static readonly float sFallingThreshold = -0.01f;

    private static readonly int sFallHash = Animator.StringToHash("Fall");
    private static readonly int sLandHash = Animator.StringToHash("Land");
    private static readonly int sJumpHash = Animator.StringToHash("Jump");
    private static readonly int sFallMultiplierHash = Animator.StringToHash("FallMultiplier");

    private static readonly string sFallAnimClipName = "Frog_Jump_Fall";

    public float LeanAnimStrength = 0f;

    public Vector2 JumpDistance;

    public AnimationCurve SecondJumpCurve;

    public bool CanFlipDirection = false;

    public FrogController.CustomParams Params;

    //Attacks
    public Attack FallAttack;

    public FaceDirection FaceDirection;

    private RigidbodyMover mRigidbodyMover;

    private Transform mEnemyT;
    private Vector3 mOffset;
    private Vector3 mLastPosition;
    private Vector3 mInitPosition;
    private Vector2 mJumpForce;
    private Vector3 mJumpDisplacement;
    private Vector2 mCurrentVelocity = new Vector2(0, 0);
    private float mSecondJumpProgress;

    private bool mJumping = false;
    private bool mJumpedTwice = false;

    private float mMaxH = 0;
    private float mCurrentH = 0;
    private float mJumpMaxHeight = 0;

    private float mFallAnimLength;

    /// <summary>
    /// Fraction of the peak height from CalculateHeight that has been reached so far, using the
    /// height gathered by UpdateOffset.
    /// </summary>
    private float NormalizedHeight
    {
        get { return mCurrentH / mJumpMaxHeight; }
    }

    public bool IsFalling
    {
        get
        {
            // A vertical velocity between -0.01 and 0 is not treated as falling.
            return RigidBody.velocity.y < sFallingThreshold;
        }
    }

    public bool IsGrounded
    {
        get { return !mJumping; }
    }

    public float HorizontalDisplacement
    {
        get
        {
            return Mathf.Abs(mJumpDisplacement.x);
        }
    }

    public float TimeBetweenJumps
    {
        get { return Params.TimeBetweenJumps; }
    }

    /// <summary>
    /// Set when a contact normal points down, such as a ceiling hit. The next Jump clears it.
    /// </summary>
    public bool JumpInterrupted { get; private set; }

    #region BaseMethods
    protected override void Awake()
    {
        base.Awake();
        mRigidbodyMover = RigidBody.GetComponentWithAssert<RigidbodyMover>();
        mFallAnimLength = Animator.GetClipLength(sFallAnimClipName);

        if(JumpDistance.x != 0)
        {
            Animator.SetLayerWeight(sAnimatorLayerLean, 1);
        }
        else
        {
            Animator.SetLayerWeight(sAnimatorLayerLean, 0);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // If the component is enabled during a pause, the jump state is kept as it was and is not
        // rebuilt.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // The x component is the raw horizontal distance. The y component is a launch speed.
        mJumpForce = CalculateForceFromDistance(JumpDistance);
        mSecondJumpProgress = 1;

        mOffset = Vector3.zero;
        mEnemyT = EnemyMain.transform;
        mLastPosition = mEnemyT.position;

        mJumping = false;
        mJumpedTwice = false;
        FallAttack.StopAttack();

        RigidBody.velocity = Vector3.zero;
        RigidBody.angularVelocity = Vector3.zero;

        CalculateHeight();

        // Makes the sign of the horizontal force match the configured direction. For example,
        // JumpDistance.x = 3 with Direction Left gives mJumpForce.x = -3. Any other direction
        // leaves the sign unchanged.
        if ((Params.Direction == Level2DDirection.Left && mJumpForce.x > 0) ||
            (Params.Direction == Level2DDirection.Right && mJumpForce.x < 0))
        {
            mJumpForce.x *= -1;
        }
        
        FaceDirection.Direction = Params.Direction;
        FaceDirection.SnapToDirection(Params.Direction);
    }

    private void CalculateHeight()
    {
        // Peak height is v² / (2g). With gravity -9.81 and a launch speed of 9.81, the peak is
        // 96.24 / 19.62 ≈ 4.905.
        mJumpMaxHeight = mJumpForce.y * mJumpForce.y / -(2 * Physics.gravity.y);
    }

    private Vector2 CalculateForceFromDistance(Vector2 distance)
    {
        Vector2 jumpForce = Vector2.zero;
        jumpForce.x = distance.x;
        // Inverts the peak-height formula to get the launch speed that reaches distance.y. For
        // distance.y = 2 and gravity 9.81 this is sqrt(39.24) ≈ 6.26. The x component is passed
        // through unchanged.
        jumpForce.y = Mathf.Sqrt(2 * Mathf.Abs(Physics.gravity.y) * distance.y);

        return jumpForce;
    }

    #endregion BaseMethods

    #region Anim Functions

    /// <summary>
    /// Starts a jump by zeroing the height counters and storing the start position, which Land
    /// later uses to measure the jump's displacement.
    /// </summary>
    public void JumpIntro()
    {
        if(IsDead)
        {
            return;
        }

        Animator.SetTrigger(sJumpHash);

        mCurrentH = 0;
        mMaxH = 0;

        mInitPosition = transform.position;
        mLastPosition = transform.position;
        mJumpDisplacement = Vector3.zero;
        RigidBody.velocity = Vector3.zero;
    }

    public void Jump()
    {
        mJumping = true;
        mJumpedTwice = false;

        // From here on, FixedUpdate pushes this velocity each physics step until Land clears
        // mJumping.
        mCurrentVelocity = mJumpForce;
        JumpInterrupted = false;
    }

    public void SecondJump()
    {
        mJumpedTwice = true;
        mSecondJumpProgress = 0;
        // The curve's value at 0 is added at once. FixedUpdate adds later samples as the progress
        // advances.
        mCurrentVelocity.y += SecondJumpCurve.Evaluate(0);
    }

    public void Fall()
    {
        // Plays the fall clip over the same time as the physical drop from the current height. A
        // 0.5 s clip with a 0.25 s drop gives a multiplier of 2.
        Animator.SetFloat(sFallMultiplierHash, mFallAnimLength / GetFallDuration());
        Animator.SetTrigger(sFallHash);
        FallAttack.StartAttack();
    }

    public void UpdateJumpAnim()
    {
        UpdateOffset();
    }

    #endregion

    private void FixedUpdate()
    {
        if(!mJumping || IsDead)
        {
            return;
        }

        if(mJumpedTwice)
        {
            // Progress grows by frame time, so the curve is sampled over about one second. Each
            // sample is added to the vertical velocity rather than replacing it. After that, the
            // velocity is zeroed and the mover gets no more push.
            if(mSecondJumpProgress < 1)
            {
                mSecondJumpProgress += Time.deltaTime;
                mCurrentVelocity.y += SecondJumpCurve.Evaluate(mSecondJumpProgress);
            }
            else
            {
                mCurrentVelocity = Vector2.zero;
            }
        }
        else if(!mJumpedTwice)
        {
            // The second jump starts on the first step the body moves downward, and only when the
            // curve has keys.
            if(mRigidbodyMover.Rigidbody.velocity.y < 0 && HasSecondJump())
            {
                SecondJump();
            }
        }

        if (mCurrentVelocity.IsNotZero())
        {
            mRigidbodyMover.AddToVelocity(mCurrentVelocity);
        }
    }

    public bool HasSecondJump()
    {
        return SecondJumpCurve.length > 0;
    }

    void Update()
    {
        // Turns off facing once on death so the body stops turning.
        if(IsDead && FaceDirection.enabled)
        {
            FaceDirection.enabled = false;
        }
    }

    #region Jump Offset

    public void UpdateOffset()
    {
        // The change since the last sample is added to mCurrentH, which is the net height above
        // the jump start. mCurrentH drops again on the way down, while mMaxH keeps the peak.
        mOffset = mEnemyT.position - mLastPosition;
        mLastPosition = mEnemyT.position;

        mCurrentH += mOffset.y;

        if (mCurrentH > mMaxH)
        {
            mMaxH = mCurrentH;
        }
    }

    #endregion

    private void Land()
    {
        Animator.SetTrigger(sLandHash);

        mJumping = false;
        mJumpedTwice = false;
        mCurrentH = 0;
        mOffset = Vector3.zero;
        RigidBody.velocity = Vector3.zero;
        // Net travel of the finished jump. HorizontalDisplacement reports its absolute x.
        mJumpDisplacement = transform.position - mInitPosition;
        mCurrentVelocity = Vector2.zero;
        // A progress of 1 means no second jump is running.
        mSecondJumpProgress = 1;
        FallAttack.StopAttack();
    }

    private void OnCollisionEnter(Collision collision)
    {
        if(IsDead)
        {
            return;
        }

        // Only the first contact point is examined.
        float dot = Vector3.Dot(collision.contacts[0].normal, Vector3.up);

        if(dot > sFloorDotThreshold)
        {
            if (mJumping)
            {
                Land();
            }
        }
        else if(dot < -sFloorDotThreshold)
        {
            JumpInterrupted = true;
        }
        else if (CanFlipDirection && Vector3.Dot(collision.contacts[0].normal, mCurrentVelocity) < 0)
        {
            FlipHorizontalJump();
        }
    }

    private float GetFallDuration()
    {
        float gravity = -Physics.gravity.y;
        // Time to fall from rest through mCurrentH is sqrt(2gh) / g. With mCurrentH 4.905 and g
        // 9.81 this gives 9.81 / 9.81 = 1 s.
        return Mathf.Sqrt(2 * gravity * mCurrentH) / gravity;
    }

    public void FlipHorizontalJump()
    {
        // Flips both the current velocity and the stored force, so later jumps keep the new
        // heading and the facing follows it.
        mCurrentVelocity.x *= -1;
        mJumpForce.x *= -1;

        Level2DDirection jumpDir = (mJumpForce.x < 0 ? 
                                        Level2DDirection.Left : 
                                        Level2DDirection.Right);
        FaceDirection.RotateToDirection(jumpDir);
    }

    public System.Type GetCustomizableParametersType()
    {
        return typeof(FrogParameters);
    }
}
