/*
 * Drives a detached Laylee that flies away from the player for a timed spell and can be caught
 * while flying. OnEnter moves her to the player's joint and picks the clearest of seven escape
 * directions using sphere casts. It then freezes time and starts InitialPause, during which
 * OnUpdate slides her to the chosen point. When the pause timer ends, time resumes and
 * StartMovement switches to Flying. In Flying, OnFixedUpdate steers a wandering heading inside a
 * target box while keeping her away from the player. When the fly timer runs out she enters
 * FlyingOff, is pushed along -z for two seconds and reports OnFlownOff; touching the enabled
 * pickup trigger reports OnCollected instead.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "ComponentSettings/LayleeFlyBehaviour/LayleeFlyFromDetach", fileName = "LayleeFlyFromDetach")]
public class LayleeFlyFromDetach : LayleeFlyBehaviour
{
    public enum TargetTypeEnum
    {
        HitPosition,
        Player
    }

    /// <summary>
    /// Holds one settings asset per use. GetMovementSettings picks an entry by how many times
    /// fly-from has been used, and keeps reusing the last entry once uses exceed the array length.
    /// </summary>
    public LayleeMovementSettings[] MovementSettings = null;

    public Vector3 CustomFaceDirection = Vector3.back;

    public bool CollideWithWalls = false;
    /// <summary>
    /// Caps how far the initial slide can go in any direction, and is also the length of each
    /// sphere cast.
    /// </summary>
    public float MaxInitialDistance = 3.0f;

    /// <summary>
    /// When the fly timer has this many seconds or fewer left, OnUpdate sets the almost-gone audio
    /// switch once.
    /// </summary>
    public float AlmostGoneSecondsRemaining = 1.0f;
    /// <summary>
    /// Chooses, per axis, whether the target box follows the player's live position or
    /// mHitPosition. For example, X = Player with Y = HitPosition keeps the box under the player
    /// horizontally, at the height taken when flight began (refreshed whenever the player is
    /// grounded).
    /// </summary>
    public TargetTypeEnum TargetTypeX = TargetTypeEnum.HitPosition;
    public TargetTypeEnum TargetTypeY = TargetTypeEnum.HitPosition;

    public bool UseCustomFaceDirection = false;

    public bool CameraFollowLaylee = false;

    /// <summary>
    /// Result of one sphere cast: an index into sInitialDirections and the free distance along that
    /// direction.
    /// </summary>
    private struct InitialDirectionInfo
    {
        public int mDirectionIndex;
        public float mDistance;
    }

    private RigidbodyMover mRigidbodyMover = null;
    private Vector3 mMoveDirection = Vector3.zero;
    private Vector3 mHeading = Vector3.zero;
    /// <summary>
    /// Player position at the moment Flying starts. Its y is refreshed whenever the player is
    /// grounded, and it anchors the target box on any axis set to HitPosition.
    /// </summary>
    private Vector3 mHitPosition = Vector3.zero;
    private State mState = State.None;
    private Timer mFlyTimer = new Timer();
    private Timer mTimer = new Timer();
    private Timer mOffsetDirectionTimer = new Timer();
    /// <summary>
    /// Always -1 or 1, giving the side the heading turns toward. It flips on each offset-timer
    /// expiry and is reset by the separation, area and wall checks to turn toward open space.
    /// </summary>
    private float mOffsetDirection = 0.0f;
    private LayleeMovementSettings mMovementSettings = null;
    private Bounds mTargetAreaBounds = new Bounds();
    private bool mCameraTargetAdded = false;
    /// <summary>
    /// Rate at which the heading turns per second. It also divides the flying speed, so faster
    /// turning means slower travel.
    /// </summary>
    private float mOffsetSpeed = 0.0f;
    /// <summary>
    /// Gap Laylee keeps from the player; it narrows toward the minimum setting as the player moves
    /// faster.
    /// </summary>
    private float mPlayerSeparationDistance = 0.0f;
    private Vector3 mInitialMoveTo = Vector3.zero;
    private float mInitialMoveSpeed = 0.0f;
    private TimeMachineStateID mTimeMachineStateID;
    private int mCollisionLayerMask = 0;
    private bool mAlmostGoneAudioSwitchSet = false;
    private LayleeStartedFlyFromEvent mLayleeStartedFlyFromEvent = new LayleeStartedFlyFromEvent();

    private const float sCameraTransitionDuration = 1.0f;
    /// <summary>
    /// The camera box is added only while the player is within this distance of the target box.
    /// </summary>
    private const float sDistanceForCameraTarget = 10.0f;
    /// <summary>
    /// Length of the ray cast ahead along the heading, so Laylee reflects off walls before touching
    /// them.
    /// </summary>
    private const float sLookaheadDistance = 1.5f;

    /// <summary>
    /// Seven escape directions covering upward and sideways; none points straight down. The
    /// diagonals are roughly unit length.
    /// </summary>
    private static readonly Vector3[] sInitialDirections = new Vector3[]
    {
        new Vector3(0.0f, 1.0f, 0.0f),
        new Vector3(-0.7f, 0.7f, 0.0f),
        new Vector3(0.7f, 0.7f, 0.0f),
        new Vector3(-1.0f, 0.0f, 0.0f),
        new Vector3(1.0f, 0.0f, 0.0f),
        new Vector3(-0.7f, -0.7f, 0.0f),
        new Vector3(0.7f, -0.7f, 0.0f),
    };

    /// <summary>
    /// Sorts ascending by free distance, so the clearest direction ends up last.
    /// </summary>
    private static System.Comparison<InitialDirectionInfo> InitialDirectionInfoDistanceCompare = (lhs, rhs) =>
    {
        return lhs.mDistance.CompareTo(rhs.mDistance);
    };

    /// <summary>
    /// Reused on every OnEnter; its capacity matches the direction count.
    /// </summary>
    private List<InitialDirectionInfo> mInitialDirectionInfos = new List<InitialDirectionInfo>(sInitialDirections.Length);

    public override void Initialise(DetachedLaylee detachedLaylee)
    {
        base.Initialise(detachedLaylee);
        mRigidbodyMover = Laylee.GetComponentWithAssert<RigidbodyMover>();
        // The sphere casts in GetInitialHeadingDirection test only the layers Laylee's collider
        // collides with.
        mCollisionLayerMask = PhysicsUtils.GetMaskForEverythingLayerCollidesWith(Laylee.Collider.gameObject.layer);
    }

    public override void OnEnter()
    {
        base.OnEnter();
        // Incremented before GetMovementSettings, so the first use reads index 0.
        ++Laylee.NumberOfTimesUsedFlyFrom;

        // Must be set first, because GetTargetAreaBounds, RestartOffsetTimer and the speeds below
        // all read these settings.
        mMovementSettings = GetMovementSettings();
        mTargetAreaBounds = GetTargetAreaBounds();
        // Both stay off during the initial pause; StartMovement turns the pickup trigger back on.
        Laylee.PickupTrigger.enabled = false;
        Laylee.Collider.enabled = false;

        // Set before the heading search because the sphere casts start from Laylee's transform. z
        // is zeroed to keep her on the 2D plane.
        Vector3 pos = Laylee.PlayerBatBaseJointChild.parent.position;
        pos.z = 0.0f;
        Laylee.transform.position = pos;

        Laylee.SnapToState(PlayerAnimationHash.AnimatorState2DLayleeDetachedFly.Hash, PlayerAnimationHash.AnimatorState2DLayleeDetachedFly.LayerID);

        InitialDirectionInfo initialHeading = GetInitialHeadingDirection();
        mMoveDirection = sInitialDirections[initialHeading.mDirectionIndex];
        mInitialMoveTo = Laylee.transform.position + (mMoveDirection * initialHeading.mDistance);
        // The slide runs at twice the flying speed, and the timer below equals the travel time.
        // For example, a gap of 3 at MovementSpeed 10 gives 3 / 20 = 0.15 s.
        mInitialMoveSpeed = mMovementSettings.MovementSpeed * 2.0f;

        // Time stays frozen for the slide. The ID is released when the pause ends and again in
        // OnExit.
        mTimeMachineStateID = TimeMachine.instance.FreezeTime(TimeStateFlag.None);

        Vector3 faceDir = UseCustomFaceDirection ? CustomFaceDirection : FlattenDirectionToXAxis();
        Laylee.transform.rotation = Quaternion.LookRotation(faceDir);

        mTimer.TimeLimit = initialHeading.mDistance / mInitialMoveSpeed;
        mTimer.ResetAndStartTimer();

        mState = State.InitialPause;
        // Random starting side for turning; the offset timer decides when it first flips.
        mOffsetDirection = RandomUtils.Select(-1.0f, 1.0f);
        RestartOffsetTimer();
        // Starts at the widest gap; UpdatePlayerSeparationDistance narrows it as the player speeds
        // up.
        mPlayerSeparationDistance = mMovementSettings.MaxSeparateFromPlayerDistance;

        AddCameraTarget();
        SetAlmostGoneAudioSwitch(false);
        mLayleeStartedFlyFromEvent.FlyTimeSeconds = mMovementSettings.FlyTimeSeconds;
        EventDispatcher<LayleeStartedFlyFromEvent>.Dispatch(mLayleeStartedFlyFromEvent);
    }

    private InitialDirectionInfo GetInitialHeadingDirection()
    {
        mInitialDirectionInfos.Clear();

        // Raycast in all directions to see which is the furtherest from an obstacle
        for(int i = 0; i < sInitialDirections.Length; ++i)
        {
            // A clear direction scores MaxInitialDistance. A blocked one scores the hit distance
            // minus the sphere radius, where the radius is Laylee's largest collider extent.
            float furtherestDist = MaxInitialDistance;

            Ray ray = new Ray(Laylee.transform.position, sInitialDirections[i]);
            RaycastHit hitInfo;
            const bool includeTriggers = false;
            float sphereRaycastRadius = Laylee.Collider.bounds.extents.MaxElement();

            if(Physics.SphereCast(ray, sphereRaycastRadius, out hitInfo, MaxInitialDistance, mCollisionLayerMask,
                includeTriggers ? QueryTriggerInteraction.Collide : QueryTriggerInteraction.Ignore))
            {
                furtherestDist = hitInfo.distance - sphereRaycastRadius;
            }

            mInitialDirectionInfos.Add(new InitialDirectionInfo { mDirectionIndex = i, mDistance = furtherestDist });
        }

        // Shuffling before the sort makes the winner random when several directions tie, for
        // example all seven scoring MaxInitialDistance in open space.
        mInitialDirectionInfos.Shuffle();
        mInitialDirectionInfos.Sort(InitialDirectionInfoDistanceCompare);
        return mInitialDirectionInfos[mInitialDirectionInfos.Count - 1];
    }

    public override void OnExit()
    {
        base.OnExit();
        Laylee.PickupTrigger.enabled = false;
        Laylee.Collider.enabled = false;

        if (mCameraTargetAdded)
        {
            RemoveCameraTarget();
        }

        // Restores the z freeze that FlyingOff clears.
        mRigidbodyMover.Rigidbody.constraints |= RigidbodyConstraints.FreezePositionZ;

        // Releases the freeze if the behaviour exits during InitialPause, before the pause timer
        // has done so.
        TimeMachine.instance.ResetTime(mTimeMachineStateID);

        SetAlmostGoneAudioSwitch(false);
    }

    public override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);

        bool shouldAddCameraTarget = false;
        Vector3 playerPos = GetPlayerPosition();
        // Compares the squared distance to the nearest point of the target box, which is 0 inside
        // it. With a limit of 10, a player 8 away (64 <= 100) keeps the camera box, while 11 away
        // (121) drops it.
        shouldAddCameraTarget = (playerPos.SquareDistance(mTargetAreaBounds.ClosestPoint(playerPos))) <= Mathf.Pow(sDistanceForCameraTarget, 2.0f);

        // Acts only on a change. AddCameraTarget does nothing when CameraFollowLaylee is off, so
        // mCameraTargetAdded then stays false.
        if (shouldAddCameraTarget != mCameraTargetAdded)
        {
            if (shouldAddCameraTarget)
            {
                AddCameraTarget();
            }
            else
            {
                RemoveCameraTarget();
            }
        }

        if(Laylee.PlayerLogic.Ground.IsGrounded)
        {
            // Tracking the grounded player's height lets a HitPosition box rise and fall with the
            // ground.
            mHitPosition.y = GetPlayerPosition().y;
        }
        
        // Recomputed every frame because the target may follow the player, then the camera corner
        // markers are moved to match.
        mTargetAreaBounds = GetTargetAreaBounds();
        UpdateCameraAreaTransforms();

        switch (mState)
        {
            case State.InitialPause:
                {
                    // MoveTowards stops exactly at the point, so arrival and the end of the timer
                    // coincide.
                    Laylee.transform.position = Vector3.MoveTowards(Laylee.transform.position, mInitialMoveTo, mInitialMoveSpeed * deltaTime);

                    if(mTimer.Update(deltaTime))
                    {
                        TimeMachine.instance.ResetTime(mTimeMachineStateID);
                        StartMovement(mMoveDirection);
                    }
                    break;
                }

            case State.Flying:
                {
                    // The flag stops the switch from being set again on every later frame.
                    if (!mAlmostGoneAudioSwitchSet && mFlyTimer.GetTimeRemaining() <= AlmostGoneSecondsRemaining)
                    {
                        SetAlmostGoneAudioSwitch(true);
                    }

                    break;
                }
            default:
                break;
        }
    }

    public override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

        switch (mState)
        {
            case State.Flying:
                {
                    // When the fly timer expires, FlyingOff starts with a fixed 2 second timer.
                    // Collision and pickup are turned off, and z is unlocked so the backward push
                    // can move her.
                    if (mFlyTimer.Update())
                    {
                        mState = State.FlyingOff;

                        mFlyTimer.TimeLimit = 2.0f;
                        mFlyTimer.ResetAndStartTimer();

                        Laylee.Collider.enabled = false;
                        Laylee.PickupTrigger.enabled = false;
                        mRigidbodyMover.Rigidbody.constraints &= ~RigidbodyConstraints.FreezePositionZ;

                        Laylee.PlayOnFlownOffAudio();
                        // Returning here skips the facing update for this step.
                        return;
                    }
                    else
                    {
                        UpdateHeading();

                        // The move direction lags behind the heading, turning at most
                        // AlignmentSpeed degrees per second. In FixedUpdate, Time.deltaTime is the
                        // fixed step.
                        mMoveDirection = Vector3.RotateTowards(mMoveDirection, mHeading, Mathf.Deg2Rad * mMovementSettings.AlignmentSpeed * Time.deltaTime, 0.0f);
                        // Speed is inversely tied to the turn rate. MovementSpeed 10 with an
                        // offset speed of 10 gives 10 / (10 / 360) = 360, and doubling the turn
                        // rate halves it.
                        float moveSpeed = mMovementSettings.MovementSpeed / (mOffsetSpeed / 360.0f);
                        mRigidbodyMover.AddToVelocity(mMoveDirection * moveSpeed);
                        // Adds a random vertical kick between JitterSpeedMin and JitterSpeedMax,
                        // either up or down.
                        mRigidbodyMover.AddToVelocity(new Vector3(0.0f, Random.Range(mMovementSettings.JitterSpeedMin, mMovementSettings.JitterSpeedMax) * RandomUtils.Select(-1.0f, 1.0f)));
                    }
                    break;
                }

            case State.FlyingOff:
                {
                    if (mFlyTimer.Update())
                    {
                        Laylee.OnFlownOff();
                        return;
                    }
                    else
                    {
                        // Pushes along -z on every fixed step until the 2 second timer ends.
                        mRigidbodyMover.AddToVelocity(Vector3.back * 40.0f);
                    }

                    break;
                }
        }

        // Turns the rigidbody toward the facing at up to 1080 degrees per second, passing the
        // delta from the current rotation to AddToRotation.
        Vector3 faceDir = UseCustomFaceDirection ? CustomFaceDirection : FlattenDirectionToXAxis();
        float faceSpeed = 1080.0f;
        Quaternion targetRotation = Quaternion.RotateTowards(mRigidbodyMover.Rigidbody.rotation, Quaternion.LookRotation(faceDir), faceSpeed * Time.deltaTime);
        mRigidbodyMover.AddToRotation(Quaternion.Inverse(mRigidbodyMover.Rigidbody.rotation) * targetRotation);
    }

    private void UpdateHeading()
    {
        // Each expiry picks a new random turn rate, flips the turning side and restarts the timer
        // with a fresh random interval.
        if(mOffsetDirectionTimer.Update())
        {
            mOffsetSpeed = Random.Range(mMovementSettings.MinOffsetSpeed, mMovementSettings.MaxOffsetSpeed);
            mOffsetDirection *= -1.0f;
            RestartOffsetTimer();
        }

        // Drifts the turn rate, then clamps it to the Min/Max offset range, so it is never below
        // MinOffsetSpeed when it divides the flying speed.
        mOffsetSpeed += mMovementSettings.OffsetSpeedChangePerSecond * Time.deltaTime;
        mOffsetSpeed = Mathf.Clamp(mOffsetSpeed, mMovementSettings.MinOffsetSpeed, mMovementSettings.MaxOffsetSpeed);

        UpdatePlayerSeparationDistance();

        // When she is too close to the player, the heading points straight away from the player.
        // The turning side comes from the angle between the old heading and the new one.
        if (Laylee.transform.position.SquareDistance(GetPlayerPosition()) < Mathf.Pow(mPlayerSeparationDistance, 2.0f))
        {
            Vector3 dirFromPlayer = Laylee.transform.position - GetPlayerPosition();
            Vector3 headingToSpameOffsetCross = dirFromPlayer.normalized;
            mOffsetDirection = Mathf.Sign(Vector3.SignedAngle(mHeading, headingToSpameOffsetCross, Vector3.forward));
            mHeading = headingToSpameOffsetCross;
        }

        Vector3 targetPos = GetTargetPosition();
        Bounds targetAreaBounds = mMovementSettings.TargetAreaBounds;
        targetAreaBounds.center += targetPos;

        // Outside the box, each overshooting axis gives an inward normal, and the turning side is
        // set to rotate toward it; later axes override earlier ones. For example, being above max
        // y gives the normal (0, -1, 0).
        if(!targetAreaBounds.Contains(Laylee.transform.position))
        {
            for (int i = 0; i < 3; ++i)
            {
                Vector3? normal = null;

                if (Laylee.transform.position[i] > targetAreaBounds.max[i])
                {
                    normal = Vector3Utils.AxisValueVector((Vector3Utils.AxisEnum)i, -1.0f);
                }

                if (Laylee.transform.position[i] < targetAreaBounds.min[i])
                {
                    normal = Vector3Utils.AxisValueVector((Vector3Utils.AxisEnum)i, 1.0f);
                }

                if (normal != null)
                {
                    mOffsetDirection = Mathf.Sign(Vector3.SignedAngle(mHeading, normal.Value, Vector3.forward));

                    // With AreaConstrainInXAxis set, an x overshoot also mirrors the heading's x
                    // so it points back inside at once. Mathf.Sign treats zero as positive.
                    if (mMovementSettings.AreaConstrainInXAxis && i == 0)
                    {
                        float headingSign = Mathf.Sign(mHeading.x);
                        float normalSign = Mathf.Sign(normal.Value.x);
                        if(headingSign != normalSign)
                        {
                            mHeading.x *= -1;
                        }
                    }
                }
            }
        }

        // Applies this step's turn. A short ray cast ahead on the Default layer then reflects the
        // heading before she reaches a wall.
        mHeading = mHeading.Rotate(Vector3.forward, mOffsetSpeed * mOffsetDirection * Time.deltaTime);
        Ray ray = new Ray(Laylee.transform.position, mHeading);
        const bool includeTriggers = false;

        RaycastHit reflectHitInfo;
        if (Physics.Raycast(ray, out reflectHitInfo, sLookaheadDistance, Layers.LayerDefault.Mask,
            includeTriggers ? QueryTriggerInteraction.Collide : QueryTriggerInteraction.Ignore))
        {
            mHeading = GetReflectedDirection(mHeading, reflectHitInfo.normal);
            mOffsetDirection = Mathf.Sign(Vector3.SignedAngle(mHeading, reflectHitInfo.normal, Vector3.forward));
        }
    }

    public override void OnCollisionEnter(Collision collision)
    {
        // Uses the first contact. Both heading and move direction take the reflection, so she
        // leaves the wall immediately.
        mHeading = GetReflectedDirection(mHeading, collision.contacts[0].normal);
        mMoveDirection = mHeading;
        mOffsetDirection = Mathf.Sign(Vector3.SignedAngle(mHeading, collision.contacts[0].normal, Vector3.forward));
    }

    

    private void UpdatePlayerSeparationDistance()
    {
        float playerSpeed = Laylee.PlayerLogic.Motion.GetCurrentMaxSpeedIncorporatingAnyBoost();

        // A zero max speed resets the gap to maximum and avoids dividing by zero below.
        if(playerSpeed == 0.0f)
        {
            mPlayerSeparationDistance = mMovementSettings.MaxSeparateFromPlayerDistance;
            return;
        }

        // t is the player's speed as a fraction of max speed, and Lerp clamps it to 0..1. A still
        // player widens the gap by SeparationSizeChangeSpeed per second, full speed narrows it by
        // the same amount, and t = 0.5 leaves it unchanged.
        float t = Laylee.PlayerLogic.VelocityCache.GetVelocity().magnitude / playerSpeed;

        {
            float separationAmount = mMovementSettings.SeparationSizeChangeSpeed * Time.deltaTime;
            mPlayerSeparationDistance += Mathf.Lerp(separationAmount, -separationAmount, t);
            mPlayerSeparationDistance = Mathf.Clamp(mPlayerSeparationDistance, mMovementSettings.MinSeparateFromPlayerDistance, mMovementSettings.MaxSeparateFromPlayerDistance);
        }
    }

    private void RestartOffsetTimer()
    {
        mOffsetDirectionTimer.TimeLimit = Random.Range(mMovementSettings.MinDirectionChangeSeconds, mMovementSettings.MaxDirectionChangeSeconds);
        mOffsetDirectionTimer.ResetAndStartTimer();
    }

    public override void OnTriggerEnterEvent(Collider collider, LayleePickupTrigger sender)
    {
        // The pickup trigger is enabled only from StartMovement until FlyingOff, so only a touch
        // during flight reports collection.
        Laylee.OnCollected(true);
    }

    private void StartMovement(Vector3 direction)
    {
        mHeading = direction;
        mMoveDirection = direction;
        mFlyTimer.TimeLimit = mMovementSettings.FlyTimeSeconds;
        mFlyTimer.ResetAndStartTimer();
        // Wall collision follows CollideWithWalls, and the pickup trigger becomes active.
        Laylee.Collider.enabled = CollideWithWalls;
        Laylee.PickupTrigger.enabled = true;
        // Uses the player's transform position, not the collider centre that GetPlayerPosition
        // returns.
        mHitPosition = Laylee.PlayerLogic.transform.position;
        mState = State.Flying;
    }

    private Vector3 GetTargetPosition()
    {
        // z stays 0. Each of the other axes comes from the player or mHitPosition, according to
        // TargetTypeX and TargetTypeY.
        Vector3 targetPos = Vector3.zero;

        targetPos.x = TargetTypeX == TargetTypeEnum.Player ? GetPlayerPosition().x : mHitPosition.x;
        targetPos.y = TargetTypeY == TargetTypeEnum.Player ? GetPlayerPosition().y : mHitPosition.y;

        return targetPos;
    }

    private Bounds GetTargetAreaBounds()
    {
        // The settings bounds are relative, so their centre is offset by the target position. For
        // example, a centre of (0, 2, 0) with target (5, 0, 0) becomes (5, 2, 0).
        Bounds bounds = mMovementSettings.TargetAreaBounds;
        bounds.center += GetTargetPosition();

        return bounds;
    }

    private Vector3 GetPlayerPosition()
    {
        return Laylee.PlayerLogic.MyCapsuleCollider.bounds.center;
    }

    private void UpdateCameraAreaTransforms()
    {
        // The camera follows these two marker transforms at the box corners, so it frames the
        // whole box.
        Laylee.CameraAreaMin.position = mTargetAreaBounds.min;
        Laylee.CameraAreaMax.position = mTargetAreaBounds.max;
    }

    private void AddCameraTarget()
    {
        if (!CameraFollowLaylee)
        {
            return;
        }

        UpdateCameraAreaTransforms();

        ProCamera2D.Instance.AddCameraTarget(Laylee.CameraAreaMin, sCameraTransitionDuration, 1.0f, 1.0f);
        ProCamera2D.Instance.AddCameraTarget(Laylee.CameraAreaMax, sCameraTransitionDuration, 1.0f, 1.0f);
        mCameraTargetAdded = true;
    }

    private void RemoveCameraTarget()
    {
        ProCamera2D.Instance.RemoveCameraTarget(Laylee.CameraAreaMin, sCameraTransitionDuration);
        ProCamera2D.Instance.RemoveCameraTarget(Laylee.CameraAreaMax, sCameraTransitionDuration);
        mCameraTargetAdded = false;
    }

    private Vector3 GetReflectedDirection(Vector3 direction, Vector3 contactNormal)
    {
        // c1 and c2 are the two surface tangents in the XY plane, and candidate is the one further
        // from the reflection. If the signed angle from the reflection to candidate is above
        // MaxReflectionDegrees, the result becomes candidate turned that far toward the
        // reflection. If it is below MinReflectionDegrees, the result becomes candidate turned
        // that far toward the normal.
        Vector3 reflectedDir = Vector3.Reflect(direction, contactNormal);

        Vector3 c1 = Vector3.Cross(contactNormal, Vector3.forward);
        Vector3 c2 = Vector3.Cross(contactNormal, Vector3.back);
        Vector3 candidate = Vector3.Angle(reflectedDir, c1) < Vector3.Angle(reflectedDir, c2) ? c2 : c1;

        float angle = Vector3.SignedAngle(reflectedDir, candidate, Vector3.forward);
        if(angle > mMovementSettings.MaxReflectionDegrees)
        {
            reflectedDir = Vector3.RotateTowards(candidate, reflectedDir, Mathf.Deg2Rad * mMovementSettings.MaxReflectionDegrees, 0.0f);
        }
        else
        {
            if(angle < mMovementSettings.MinReflectionDegrees)
            {
                reflectedDir = Vector3.RotateTowards(candidate, contactNormal, Mathf.Deg2Rad * mMovementSettings.MinReflectionDegrees, 0.0f);
            }
        }

        return reflectedDir;
    }

    private Vector3 FlattenDirectionToXAxis()
    {
        // Keeps only the x sign of the move direction: (-0.7, 0.7, 0) gives (-1, 0, 0), and
        // straight up gives zero, which falls back to +x.
        Vector3 flatDir = mMoveDirection;
        flatDir.z = 0.0f;
        flatDir.y = 0.0f;

        if(flatDir.IsZero())
        {
            flatDir.x = 1.0f;
        }

        flatDir.Normalize();
        return flatDir;
    }

    private LayleeMovementSettings GetMovementSettings()
    {
        const int playerNumberOfTimesUsedOffset = 1;
        // Uses are counted from 1, so use n reads index n - 1, capped at the last entry. With 3
        // settings, the fifth use reads min(4, 2) = 2.
        int index = Mathf.Min(Laylee.NumberOfTimesUsedFlyFrom - playerNumberOfTimesUsedOffset, MovementSettings.Length - 1);
        return MovementSettings[index];
    }

    private void SetAlmostGoneAudioSwitch(bool value)
    {
        // Records the switch state so that OnUpdate sets it only once per flight.
        if(value)
        {
            AudioEngine.SetSwitch(AK.SWITCHES.PLYR_LAYLEE_ALMOSTGONE.GROUP, AK.SWITCHES.PLYR_LAYLEE_ALMOSTGONE.SWITCH.TRUE, Laylee.SoundEffects.PlayOn);
            mAlmostGoneAudioSwitchSet = true;
        }
        else
        {
            AudioEngine.SetSwitch(AK.SWITCHES.PLYR_LAYLEE_ALMOSTGONE.GROUP, AK.SWITCHES.PLYR_LAYLEE_ALMOSTGONE.SWITCH.FALSE, Laylee.SoundEffects.PlayOn);
            mAlmostGoneAudioSwitchSet = false;
        }
    }

    private enum State
    {
        /// <summary>
        /// Before the first OnEnter; the update methods run no state logic for it.
        /// </summary>
        None,
        InitialPause,
        Flying,
        FlyingOff
    }
}
