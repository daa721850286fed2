/*
 * Drives an animated hanging rope through an Animator and answers geometry queries about its joint
 * chain. Start collects every transform under RopeTopParent, sorts them top to bottom, and sizes
 * both the skinned mesh bounds and the SwingingRopeCollider box from those joints, widened to
 * cover the swing. DoReset runs on enable unless the game is paused and picks waiting-for-grab or
 * swinging mode. Update then sends swing speed, scale and a blended rigidity value to the Animator
 * each frame. Climbing code uses FindClosestJoint, CalculateLengthAlongRope and
 * CalculatePositionOnRope; the last two also record the rope length that SetRigidity divides by,
 * so SetRigidity uses whichever total was stored most recently.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(OnDisableNotifier))]
public class SwingingRope : MonoBehaviour, IResettable
{
    public DevBool IsEnableDisableLoggingEnabled;
    public DevBool IsDrawingRopeJointsEnabled;
    public DevBool IsDebugLoggingBoundsResizingEnabled;

    [Header("--- Settings for this specific rope instance")]

    [Tooltip("The rope will not start until it is grabbed (other parameters except DelayBeforeStartingSwing still apply")]
    public bool IsWaitingForGrab = false;

    [Tooltip("The extent of the swing, zero is vertical")]
    [Range(0f, 1f)]
    public float RopeSwingScale = 1f;

    [Tooltip("The swing speed can be -ve to swing the other way!")]
    public float RopeSwingSpeed = 1f;

    [Tooltip("The very initial position within the swinging animation (0 to 1) - this allows (say) the rope to appear vertical (= 0.5f) and then it could be set to be activated when grabbed")]
    [Range(0f, 1f)]
    public float RopeSwingStartPoint = 1f;

    [Tooltip("Alter the length of the rope, in the range -1 to 1 (-1 = short, 1 = long)")]
    [Range(-1f, 1f)]
    public float RopeLengthModifier;

    [Tooltip("How far from the top of the rope we can climb up to.")]
    public float RopeTopLimit = 1.8f;

    [Header("--- Settings for this type of rope")]

    [Tooltip("This is set by hand in Inspector to the top rope transform")]
    public Transform RopeTopParent;

    [Header("Bounds Settings")]
    [Tooltip("The X bounds is set depending on the Y bounds, because we need to account for the swing animation.")]
    public float BoundsXSizeIsRescaledYSize = 0.9f;

    [Tooltip("We extend the theoretically tightest bounds slightly to account for a fast moving player.")]
    public Vector3 BoundsSizeBuffer = new Vector3(2f, 3f, 0f);
    
    public Vector3 TriggerBoundsSizeTolerance = new Vector3(0f, 1f, 0f);

    [Tooltip("This value is set for each different rope type/animation, it tweaks the point at where the rope stops/starts to twist when it animates")]
    public float RopeRigidityOffset;

    // since we have two different animations (one per Mode), we only want one of them running at any time
    enum Modes
    {
        None,
        WaitingForGrab,
        Swinging
    }

    // private
    private Modes mMode;

    /// <summary>
    /// Joint transforms sorted highest first by RefreshJoints, including RopeTopParent itself and
    /// inactive children.
    /// </summary>
    private List<Transform> mJointList;
    /// <summary>
    /// Per-segment length cache filled by CalculateLengthAlongRope; it has one more slot than there
    /// are segments.
    /// </summary>
    private float[] mJointSegmentsLengths;
    private Animator mAnimator;
    private bool mIsRopeLengthValid;
    private float mRopeLength;

    /// <summary>
    /// Shimmer blend slot last sent to the Animator; Awake reads its starting value back from the
    /// Animator.
    /// </summary>
    private int currentShimmerBlendIndex;

    // public
    public OnDisableNotifier OnDisableNotifier { get; private set; }
    
    /// <summary>
    /// Eases a rigidity value toward a target at a constant rate, so a full change from 0 to 1
    /// takes exactly the chosen blend duration.
    /// </summary>
    [System.Serializable]
    public class Rigidity
    {
        public DevBool IsBlendingLoggingEnabled;

        public enum BlendSpeeds
        {
            Slow,
            Fast
        }

        [Tooltip("This is the duration in seconds")]
        const float SlowBlendDuration = 3f;
        const float FastBlendDuration = 0.01f;

        float mCurrent;
        float mTarget;
        float mTowardsDuration;

        /// <summary>
        /// Only the target and the speed change here; the value itself moves in Update.
        /// </summary>
        public void Set(float targetRigidity, bool isFastBlending)
        {
            mTarget = targetRigidity;
            mTowardsDuration = isFastBlending ? FastBlendDuration : SlowBlendDuration;
        }

        public float Update()
        {
            float dt = Time.deltaTime;

            if (IsBlendingLoggingEnabled && mCurrent != mTarget)
            {
            }

            // The step is dt/duration, which is a rate of 1/duration per second. Slow blending
            // covers 0 to 1 in 3 s, about 0.0056 per frame at 60 fps. Fast blending takes 0.01 s,
            // which is effectively a snap.
            mCurrent = Mathf.MoveTowards(mCurrent, mTarget, dt / mTowardsDuration);
            return mCurrent;
        }
    }

    public Rigidity mRigidity;

    public List<Transform> Joints => mJointList;

	/// <summary>
	/// Only a rope still waiting for a grab reacts, by starting its swing; in the other modes the
	/// call changes nothing.
	/// </summary>
	public void SetGrabbedStatus(bool isGrabbed)
    {
        if (mMode == Modes.WaitingForGrab)
        {
            SetMode(Modes.Swinging);
        }
    }

    /// <summary>
    /// Advances to the next shimmer blend slot, sends that slot's index and its position parameter,
    /// and only then fires the trigger, so the trigger sees the new values.
    /// </summary>
    public void PlayShimmerAnim(float ropeSegmentIndex)
    {
        SwingingRopeAnimationHash.IncrementShimmerBlendIndex(ref currentShimmerBlendIndex);
        mAnimator.SetInteger(SwingingRopeAnimationHash.AnimationParameterShimmerBlendCurrentIndex, currentShimmerBlendIndex);
        mAnimator.SetFloat(SwingingRopeAnimationHash.ShimmerPositionHashFromCurrentBlendIndex(currentShimmerBlendIndex), ropeSegmentIndex);
        mAnimator.SetTrigger(SwingingRopeAnimationHash.AnimationParameterShimmerTrigger);
    }

    public void PlayShimmerAnimFromNormalisedPosition(float normalisedRopePosition)
    {
        // N joints make N-1 segments indexed 0 to N-2, so 0 maps to the top segment and 1 to index
        // N-2. For example, 12 joints and 0.5 give index 5.
        float ropeSegmentIndex = normalisedRopePosition * (Joints.Count - 2);
        PlayShimmerAnim(ropeSegmentIndex);
    }

    /// <summary>
    /// Running best-match record. Reset sets a squared-distance threshold, and CompareSqr accepts
    /// only strictly smaller distances, so on a tie the earlier candidate is kept.
    /// </summary>
    [System.Serializable]
    public class FindClosestJointSearch
    {
        public const float ArbitrarilyLargeSqrDistance = 99999f;
        const int mInvalidJointIndex = -1;

        public Transform ClosestJointTransform;
        public Vector3 ClosestJointPosition;
        public int ClosestJointIndex;
        public float SqrDistanceToClosestJointPosition;

        public void Copy(FindClosestJointSearch copyFrom)
        {
            ClosestJointTransform = copyFrom.ClosestJointTransform;
            ClosestJointPosition = copyFrom.ClosestJointPosition;
            ClosestJointIndex = copyFrom.ClosestJointIndex;
            SqrDistanceToClosestJointPosition = copyFrom.SqrDistanceToClosestJointPosition;
        }

        /// <summary>
        /// closerThanThis is a squared distance. Candidates at or beyond it are never accepted,
        /// which leaves the search invalid.
        /// </summary>
        public void Reset(float closerThanThis = ArbitrarilyLargeSqrDistance)
        {
            ClosestJointIndex = mInvalidJointIndex;
            ClosestJointPosition = Vector3.zero;
            SqrDistanceToClosestJointPosition = closerThanThis;
        }

        public void CompareSqr(float squareDistance, Transform transformToCompare, Vector3 positionToCompare, int indexToCompare)
        {
            if (squareDistance < SqrDistanceToClosestJointPosition)
            {
                SqrDistanceToClosestJointPosition = squareDistance;
                ClosestJointTransform = transformToCompare;
                ClosestJointPosition = positionToCompare;
                ClosestJointIndex = indexToCompare;
            }
        }

        /// <summary>
        /// True only once CompareSqr has accepted a candidate since the last Reset.
        /// </summary>
        public bool IsValid()
        {
            return (ClosestJointIndex != mInvalidJointIndex);
        }
    }

    // just something to avoid 'overloading' the CalculateLengthAlongRope() method, alternatively could add an optional 'out' parameter...
    [System.Serializable]
    public class CalculateLengthAlongRopeResults
    {
        public bool IsValid;
        public float TotalLength;
        public ClosestData Closest;    // the player might (in theory) tug on two ropes at once, so I wanted a way of keeping those two lengths separate

        public struct ClosestData
        {
            public float Length;
            public int SegmentIndex;
            public Vector3 PositionOnSegment;
            public float DistanceSqr;
        }
    }

    // wrap all the results up in a class
    [System.Serializable]
    public class CalculatePositionOnRopeResults
    {
        public float TotalLength;
        public Vector3 PositionOnRope;
        public Quaternion Rotation;
    }

    /// <summary>
    /// While the game is paused, re-enabling the rope keeps the Animator where it is instead of
    /// restarting the swing.
    /// </summary>
    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            if (IsEnableDisableLoggingEnabled)
            {
            }
            return;
        }
        DoReset();
    }

    private void Awake()
    {
        mAnimator = this.GetComponentWithAssert<Animator>();
        OnDisableNotifier = this.GetComponentWithAssert<OnDisableNotifier>();
        // Seeds the shimmer slot from the Animator's current value so that later increments
        // continue from it.
        currentShimmerBlendIndex = mAnimator.GetInteger(SwingingRopeAnimationHash.AnimationParameterShimmerBlendCurrentIndex);
    }

	void Update ()
    {
        switch (mMode)
        {
            case Modes.WaitingForGrab:
                break;
            case Modes.Swinging:        // don't set the animation speed otherwise it overrides the normalized time start point
                mAnimator.SetFloat(SwingingRopeAnimationHash.AnimatorParameterSwingSpeed, RopeSwingSpeed);
                break;
            case Modes.None:            // do nothing
                break;
        }

        // Scale and rigidity are sent in every mode. The rigidity blend only advances inside this
        // call.
        mAnimator.SetFloat(SwingingRopeAnimationHash.AnimatorParameterSwingScale, RopeSwingScale);

        float rigidy = mRigidity.Update();
        mAnimator.SetFloat(SwingingRopeAnimationHash.AnimatorParameterSwingRigidity, rigidy);
    }

    void Start()
    {
        // Joints must be gathered first, because the bounds are built from them.
        RefreshJoints();
        ExpandBoundsFromJoints();
    }

    public void ExpandBoundsFromJoints()
    {
        var meshSync = GetComponentInChildren<SkinnedMeshRenderer>();
        if (meshSync != null)
        {
            var bounds = CalculateAmendedBounds(meshSync.transform);
            // Shifts the centre by the world-space offset between the mesh and RopeTopParent
            // positions.
            bounds.center += meshSync.transform.position - RopeTopParent.position;
            meshSync.localBounds = bounds;
        }

        // adjust the collider to match the animating rope
        var ropeCol = this.GetComponentInChildrenWithAssert<SwingingRopeCollider>(true);
        // The SwingingRopeCollider is found even on an inactive child, and its object must also
        // carry a BoxCollider.
        var boxCol = ropeCol.GetComponent<BoxCollider>();
        var bounds2 = CalculateAmendedBounds(boxCol.transform);
        boxCol.center = bounds2.center;
        // TriggerBoundsSizeTolerance grows only the trigger box, by default making it 1 unit
        // taller than the mesh bounds.
        boxCol.size = bounds2.size + TriggerBoundsSizeTolerance;

        if (IsDebugLoggingBoundsResizingEnabled)
        {
        }
    }

    Bounds CalculateAmendedBounds(Transform transform)
    {
        Bounds bounds = CalculateTightestBoundsFromJoints(transform);
        bounds = AmendSizeToAccountForAnimatingSwing(bounds);
        return bounds;
    }

    /// <summary>
    /// Starts at index 1, which leaves out the first (highest) transform of the sorted list. Only
    /// joints whose own active flag is set are counted.
    /// </summary>
    Bounds CalculateTightestBoundsFromJoints(Transform sourceTransform)
    {
        int jointCount = mJointList.Count;

        Transform joint;
        Bounds bounds = new Bounds();
        bool isFirstBoundsCalc = true; // bounds does not handle the 'first'/init case well, so handling manually

        for (var jointIndex = 1; jointIndex < jointCount; ++jointIndex)
        {
            joint = mJointList[jointIndex];

            if (joint.gameObject.activeSelf)
            {
                // A default Bounds sits at the origin, and Encapsulate would stretch it to include
                // that point, so the first joint seeds a 1-unit box around itself instead.
                if (isFirstBoundsCalc)
                {
                    bounds = new Bounds(sourceTransform.InverseTransformPoint(joint.position), Vector3.one);
                    isFirstBoundsCalc = false;
                }
                else
                {
                    Vector3 position = sourceTransform.InverseTransformPoint(joint.position);
                    bounds.Encapsulate(position);
                }
            }
        }

        // If no joint is active, the result is an empty box at the local origin.
        return bounds;
    }

    /// <summary>
    /// Width is rebuilt from height and the tight width is discarded. For example, a tight height
    /// of 10 with the default settings gives x = 2 + 10 × 0.9 = 11, y = 3 + 10 = 13 and z = 0 + the
    /// tight depth.
    /// </summary>
    Bounds AmendSizeToAccountForAnimatingSwing(Bounds bounds)
    {
        bounds.size = new Vector3(BoundsSizeBuffer.x + bounds.size.y * BoundsXSizeIsRescaledYSize,
                                    BoundsSizeBuffer.y + bounds.size.y,
                                    BoundsSizeBuffer.z + bounds.size.z);
        return bounds;
    }

    // this can be called a few timers during a frame, so we don't necessarily want the collider bounds to resize every single time
    public void RefreshJoints()
    {
        // returns ALL the children, root parent first - but not their own children
        mJointList = RopeTopParent.GetComponentsInChildren<Transform>(true).ToList();
        // The length array is sized from the unsorted list; sorting keeps the count, so the size
        // still matches.
        mJointSegmentsLengths = new float[mJointList.Count];

        // sorts them top to bottom
        mJointList.Sort(new TransformComparer((t1, t2) => t2.position.y.CompareTo(t1.position.y)));
    }

    // putting the animator into an active state guarantees the mode's animation state is booted up,
    // regardless of whether we have just set its variables via the playback frame numbers
    public void DoReset()
    {
        // An inactive rope keeps its mode; OnEnable calls this again once the rope becomes active,
        // unless the game is paused.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        mAnimator.SetFloat(SwingingRopeAnimationHash.AnimatorParameterRopeLength, RopeLengthModifier);
        mAnimator.SetBool(SwingingRopeAnimationHash.AnimatorParameterIsSwingingEnabled, false);

        mMode = Modes.None;

        if (IsWaitingForGrab)
        {
            SetMode(Modes.WaitingForGrab);
        }
        else
        {
            SetMode(Modes.Swinging);
        }
    }

    void StoreRopeLength(float length)
    {
        mIsRopeLengthValid = true;
        mRopeLength = length;
    }

    /// <summary>
    /// Returns the total from the most recent CalculateLengthAlongRope or CalculatePositionOnRope
    /// call, or zero before either has run.
    /// </summary>
    float GetRopeLength()
    {
        return mRopeLength;
    }

    /// <summary>
    /// Both playing modes jump the base-layer state to RopeSwingStartPoint as normalised time.
    /// Swing speed is sent only when swinging, matching Update.
    /// </summary>
    void SetMode(Modes newMode)
    {
        switch (newMode)
        {
            case Modes.WaitingForGrab:
                mAnimator.SetBool(SwingingRopeAnimationHash.AnimatorParameterIsSwingingEnabled, false);
                mAnimator.Play(SwingingRopeAnimationHash.AnimatorAnimationStateIdle, 0, RopeSwingStartPoint);
                break;
            case Modes.Swinging:
                mAnimator.SetBool(SwingingRopeAnimationHash.AnimatorParameterIsSwingingEnabled, true);
                mAnimator.SetFloat(SwingingRopeAnimationHash.AnimatorParameterSwingSpeed, RopeSwingSpeed);
                mAnimator.Play(SwingingRopeAnimationHash.AnimatorAnimationStateSwinging, 0, RopeSwingStartPoint);
                break;
            case Modes.None:
                break;
        }

        mMode = newMode;
    }

    public void SetRigidity(float distanceDownRope, bool isFastBlending)
    {
        // Gives the fraction of the rope below the offset point, clamped to 0–1. For example,
        // length 10, offset 1 and distance 6 give 0.5, and any distance under the offset gives 0.
        float scaleRigidityBySwingingLength = Mathf.Clamp((distanceDownRope - RopeRigidityOffset) / GetRopeLength(), 0f, 1f);
        mRigidity.Set(scaleRigidityBySwingingLength, isFastBlending);
    }

    /// <summary>
    /// Projects nearbyPosition onto each joint-to-joint line and keeps the nearest projection. It
    /// reports how far that point lies from the top joint along the rope, together with the full
    /// rope length.
    /// </summary>
    public void CalculateLengthAlongRope(Vector3 nearbyPosition, ref CalculateLengthAlongRopeResults results)
    {
        results.Closest.SegmentIndex = -1;
        // Only projections closer than 99999 squared units can win. If none do, or there are fewer
        // than two joints, IsValid is false and Closest.Length is left as it was.
        results.Closest.DistanceSqr = 99999f;
        results.Closest.PositionOnSegment = Vector3.zero;
        results.TotalLength = 0f;

        for (var i = 0; i < mJointList.Count - 1; ++i)
        {
            Vector3 jointPositionSegment1 = mJointList[i].position;
            Vector3 jointPositionSegment2 = mJointList[i + 1].position;
            Vector3 positionOnSegment = Intersection.ClosestPositionOnLine(jointPositionSegment1, jointPositionSegment2, nearbyPosition);
            // Lengths are cached here so the second loop can sum the segments above the closest
            // one without measuring them again.
            mJointSegmentsLengths[i] = Vector3.Distance(jointPositionSegment1, jointPositionSegment2);
            results.TotalLength += mJointSegmentsLengths[i];
            float distance = Vector3Extensions.SquareDistance(nearbyPosition, positionOnSegment);

            // The strict comparison means that on equal distances the higher segment is kept.
            if (distance < results.Closest.DistanceSqr)
            {
                results.Closest.SegmentIndex = i;
                results.Closest.DistanceSqr = distance;
                results.Closest.PositionOnSegment = positionOnSegment;
            }
        }

        results.IsValid = (results.Closest.SegmentIndex != -1);

        if (results.IsValid)
        {
            StoreRopeLength(results.TotalLength);

            results.Closest.Length = 0f;

            for (var i = 0; i < results.Closest.SegmentIndex; ++i)
            {
                results.Closest.Length += mJointSegmentsLengths[i];
            }

            // For example, segments of 1, 2 and 2 with the nearest point 0.5 past the start of the
            // third segment give 1 + 2 + 0.5 = 3.5.
            results.Closest.Length += Vector3.Distance(mJointList[results.Closest.SegmentIndex].position, results.Closest.PositionOnSegment);
        }
    }
    
    /// <summary>
    /// Works the reverse way to CalculateLengthAlongRope: it walks down from the top joint by
    /// ropeLengthFromTop and returns the point there, plus an orientation taken from the joint
    /// rotations.
    /// </summary>
    public void CalculatePositionOnRope(float ropeLengthFromTop, ref CalculatePositionOnRopeResults results)
    {
        results.TotalLength = 0f;

        for (var i = 0; i < mJointList.Count - 1; ++i)
        {
            Vector3 jointPositionSegment1 = mJointList[i].position;
            Vector3 jointPositionSegment2 = mJointList[i + 1].position;
            results.TotalLength += Vector3.Distance(jointPositionSegment1, jointPositionSegment2);
        }

        StoreRopeLength(results.TotalLength);
        // Clamping keeps the walk on the rope: negative input lands on the top joint and too-long
        // input lands at the end.
        float distance = Mathf.Clamp(ropeLengthFromTop, 0, results.TotalLength);

        for (var i = 0; i < mJointList.Count - 1; ++i)
        {
            Vector3 jointPositionSegment1 = mJointList[i].position;
            Vector3 jointPositionSegment2 = mJointList[i + 1].position;

            float segmentLength = Vector3.Distance(jointPositionSegment1, jointPositionSegment2);

            // For example, segments of 2 and 3 with distance 3.5 pass the first segment (leaving
            // 1.5) and stop on the second at lerp 0.5.
            if (distance > segmentLength)
            {
                distance -= segmentLength;
            }
            else
            {
                float lerpValue = distance / segmentLength;
                results.PositionOnRope = Vector3.Lerp(jointPositionSegment1, jointPositionSegment2, lerpValue);

                // On the top segment the top joint's rotation is used as is. Further down, the
                // previous and current joints' rotations are blended by the same fraction as the
                // position.
                if (i == 0)
                {
                    results.Rotation = mJointList[i].rotation;
                }
                else
                {
                    results.Rotation = Quaternion.Slerp(mJointList[i - 1].rotation, mJointList[i].rotation, lerpValue);
                }
                return;
            }
        }

        // Used when the walk ends without stopping on any segment.
        results.PositionOnRope = mJointList[mJointList.Count - 1].position;
        results.Rotation = mJointList[mJointList.Count - 2].rotation;
    }

    /// <summary>
    /// Unlike the bounds code, this includes index 0 and tests activeInHierarchy. closerThanThis
    /// lets a caller accept only a joint strictly closer than one already found on another rope.
    /// </summary>
    public bool FindClosestJoint(Vector3 searchPosition, ref FindClosestJointSearch search, float closerThanThis = FindClosestJointSearch.ArbitrarilyLargeSqrDistance)
    {
        search.Reset(closerThanThis);

        for (var jointIndex = 0; jointIndex < mJointList.Count; ++jointIndex)
        {
            Transform jointTransform = mJointList[jointIndex];
            bool jointTransformActive = jointTransform.gameObject.activeInHierarchy;

            if (jointTransformActive)
            {
                Vector3 jointPosition = jointTransform.position;
                float distanceToJointPosition = Vector3Extensions.SquareDistance(jointPosition, searchPosition);
                search.CompareSqr(distanceToJointPosition, jointTransform, jointPosition, jointIndex);
            }
        }

        return search.IsValid();
    }
}
