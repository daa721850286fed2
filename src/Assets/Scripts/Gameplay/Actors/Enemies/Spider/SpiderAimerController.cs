/*
 * Drives a spider that turns toward the player and jumps to them within a configured area.
 * OnEnable builds a detection box around the spider's starting position before applying the
 * initial offset. LookAtTarget eases a target point toward the player each frame and adds to
 * JumpTime. IsValidTargetPosition checks range, obstacles and landing surface. GetLandingPosition
 * lands short of or past the target by SpiderRadius depending on which spot is valid, and
 * GoForPlayer faces the target, starts the walk effect and triggers the jump animation.
 */
using System;
using UnityEngine;

public class SpiderAimerController : SpiderController, ICustomizableComponent
{
    /// <summary>
    /// Depth along z of the detection box.
    /// </summary>
    private static readonly float BoundsDepth = 5f;
    private static readonly int sJumpHash = Animator.StringToHash("Jump");

    public CustomParams Params;
    public float RotationSmoothness;
    public float MaxJumpDistance;
    public float RotationAnimStrength = 2f;
    public float JumpSpeed;
    public float SpiderRadius = .75f;
    public ParticleSystem Leaves;
    public ParticleSystem Web;

    /// <summary>
    /// mRotationProgress is advanced by the base class RotateToTarget and reset to 0 by
    /// StartRotationTo and StopRotationAnim.
    /// </summary>
    public bool IsRotating { get { return mRotationProgress < 1f; } }
    /// <summary>
    /// Added to in LookAtTarget and reset by RestartTimer.
    /// </summary>
    public float JumpTime { get; private set; }
    public ParticleSystem WalkFX { get { return Params.Surface == SpiderSurface.Leaves ? Leaves : Web; } }

    private Vector3 mTargetPosition;
    private Bounds mDetectionBounds;
    /// <summary>
    /// Squared so IsCloseEnough can compare without a square root; MaxJumpDistance 4 gives 16.
    /// </summary>
    private float mSqrMaxJumpDistance;
    private PlayerAIFocusTargetTracker mPlayerTracker;
    /// <summary>
    /// Buffer for CheckNetting; hits beyond five are not seen.
    /// </summary>
    private RaycastHit[] mSurfaceRayHits = new RaycastHit[5];

    [Serializable]
    public struct CustomParams
    {
        public float JumpAreaW;
        public float JumpAreaH;
        public Vector2 InitialPositionOffset;
        public bool AllowJumpInDetectionArea;
        public SpiderSurface Surface;
    }

    public enum SpiderSurface
    {
        Leaves, Web
    }

    protected override void Awake()
    {
        base.Awake();
        mPlayerTracker = this.GetComponentWithAssert<PlayerAIFocusTargetTracker>();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // While paused, enabling keeps the current position and state, so the offset is not
        // applied twice.
        if (Singleton<PauseController>.instance.IsPaused) return;
        // Centered on the position before the offset, so InitialPositionOffset moves the spider
        // but not the area.
        mDetectionBounds = new Bounds(transform.position, new Vector3(Params.JumpAreaW, Params.JumpAreaH, BoundsDepth));
        transform.position = transform.position + new Vector3(Params.InitialPositionOffset.x, Params.InitialPositionOffset.y, 0f);
        mRotationProgress = 0f;
        // Default target one unit above the spider until a real target is taken.
        mTargetPosition = transform.position + Vector3.up;
        mSqrMaxJumpDistance = MaxJumpDistance * MaxJumpDistance;
        Leaves.Stop();
        Web.Stop();
    }

    public void Restart()
    {
        RestartTimer();
        mTargetPosition = transform.position + transform.forward;
        StopRotationAnim();
        SetWalkFXEnabled(false);
    }

    public void RestartTimer()
    {
        JumpTime = 0;
    }

    public void StartRotationToTarget()
    {
        mTargetPosition = mPlayerTracker.GetAsTransform().position;
        StartRotationTo(mTargetPosition);
        StartRotationAnim(RotationAnimStrength);
    }

    public void LookAtTarget(float rotationSpeed)
    {
        // Moves a fraction deltaTime * RotationSmoothness toward the player, for example 0.016 * 5
        // = 8% per frame, so the aim lags behind fast movement.
        mTargetPosition = Vector3.Lerp(mTargetPosition, mPlayerTracker.GetAsTransform().position, Time.deltaTime * RotationSmoothness);
        RotateToTarget(rotationSpeed, mTargetPosition);
        JumpTime += Time.deltaTime;
        // Scrubs the turn animation to the rotation progress instead of letting it play freely.
        Animator.Play(sTurnHash, sTurnLayer, mRotationProgress);
    }

    public void Jump()
    {
        StopRotationAnim();
        Animator.SetTrigger(sJumpHash);
    }

    public bool IsValidTargetPosition()
    {
        // Cheapest check first: the distance test, then three obstacle rays, then the surface
        // test.
        return IsCloseEnough(mTargetPosition) && !CheckObstacles() && CheckSurface(mTargetPosition);
    }

    public Vector3 GetLandingPosition()
    {
        var disp = mTargetPosition - transform.position;

        // Share of the jump equal to the spider's radius; for a 5-unit jump and radius 0.75 it is
        // 0.15. A zero-length jump gives infinity, which the next line catches.
        var defaultLandingPosFactor = SpiderRadius / disp.magnitude;

        if (defaultLandingPosFactor >= 1) return transform.position;

        // Near spot is 0.85 of the way for the example above, and far spot is 1.15 of the way.
        var positivePosValid = CheckSurface(transform.position + disp * (1f - defaultLandingPosFactor));
        var negativePosValid = CheckSurface(transform.position + disp * (1f + defaultLandingPosFactor));

        // Both valid lands exactly on the target; only the far one overshoots; otherwise,
        // including when neither is valid, the spider lands short.
        if (negativePosValid && positivePosValid) defaultLandingPosFactor = 0;
        else if (negativePosValid && !positivePosValid) defaultLandingPosFactor *= -1f;

        return transform.position + disp * (1f-defaultLandingPosFactor);
    }

    private bool IsCloseEnough(Vector3 pos)
    {
        // Strictly less, so a target exactly at MaxJumpDistance is out of range.
        return transform.position.SquareDistance(pos) < mSqrMaxJumpDistance;
    }

    private bool CheckSurface(Vector3 pos)
    {
        // With this flag, any point inside the detection box counts and netting is not checked.
        if (Params.AllowJumpInDetectionArea) return mDetectionBounds.Contains(pos);
        return CheckNetting(pos);
        
    }

    private bool CheckNetting(Vector3 pos)
    {
        // Starts 2 units toward -z and runs 4 units along +z, covering z from -2 to +2 around the
        // point.
        Ray ray = new Ray(pos - Vector3.forward * 2, Vector3.forward);
        var hitCount = Physics.RaycastNonAlloc(ray, mSurfaceRayHits, 4f, Layers.LayerDetectionTrigger.Mask);
        if (hitCount > 0)
        {
            for (var i = 0; i < hitCount; ++i)
            {
                if (mSurfaceRayHits[i].collider.GetComponent<Netting>()) return true;
            }
        }
        return false;
    }

    public float CalculateJumpDuration(Vector3 landingPos)
    {
        // Distance over speed, for example 6 / 12 = 0.5 s.
        return (landingPos - transform.position).magnitude/JumpSpeed;
    }

    private bool CheckObstacles()
    {
        // Center ray plus two rays offset sideways by SpiderRadius, so the spider's whole width
        // must be clear.
        return CheckObstacles(mTargetPosition - transform.position, Vector3.zero) ||
               CheckObstacles(mTargetPosition - transform.position, transform.right*SpiderRadius) ||
               CheckObstacles(mTargetPosition - transform.position, -transform.right*SpiderRadius);
    }

    private bool CheckObstacles(Vector3 dir, Vector3 offset)
    {
        Ray ray = new Ray(transform.position + offset, dir.normalized);
        // Only the Default layer is tested, triggers are ignored, and the ray stops at the target
        // distance.
        bool obstacleDetected = Physics.Raycast(ray, dir.magnitude, Layers.LayerDefault.Mask,
            QueryTriggerInteraction.Ignore);
        return obstacleDetected;
    }

    public Type GetCustomizableParametersType()
    {
        return typeof(SpiderAimerParameters);
    }

    public bool CheckPlayerDetected()
    {
        // The box was fixed at OnEnable, so it does not follow the spider.
        return mDetectionBounds.Contains(mPlayerTracker.GetAsTransform().position);
    }

    public void SetWalkFXEnabled(bool enabled)
    {
        if (enabled) WalkFX.Play();
        else WalkFX.Stop();
    }

    public void GoForPlayer()
    {
        // Snaps straight to the target without the smoothed rotation.
        LookAtPosition(mTargetPosition);
        SetWalkFXEnabled(true);
        Jump();
    }


}
