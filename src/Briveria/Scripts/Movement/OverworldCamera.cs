/*
 * Follows Target from a fixed Offset and EulerRotation, then shifts the camera so the ground area
 * it views stays inside the active boundary trigger. Each CameraLateUpdate runs
 * UpdatePositionAndRotation: UpdateBoundaries copies the top trigger's limits, a candidate
 * position is derived from the target, UpdateCoveredAreaAtPosition projects the four screen
 * corners onto the player's horizontal plane, and GetBoundariesOffset pushes or locks that area.
 * Triggers form a stack where the last one added wins. LookAt retargets, optionally tweening the
 * look point, and a player teleport empties the stack and snaps. While any transition disabler is
 * registered, boundary changes snap instead of easing.
 */
using System;
using System.Collections.Generic;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

public class OverworldCamera : GameCamera
{
    public Transform Target;
    public Vector3 Offset = new Vector3(20.0f, -7.5f, 20.0f);
    public Vector3 EulerRotation = new Vector3(30.0f, 45.0f, 0.0f);
    public float InterpolationStrength = 1.0f;

    public bool UseTopBoundary;
    public float TopBoundary;
    public bool UseBottomBoundary;
    public float BottomBoundary;
    public bool UseLeftBoundary;
    public float LeftBoundary;
    public bool UseRightBoundary;
    public float RightBoundary;

    private Vector3[] mScreenArea = new Vector3[4];
    private Vector3[] mCoveredArea = new Vector3[4];

    private PlayerLogic mPlayer;

    private Vector3 mCameraPositionCandidate;
    private Vector3 mBoundariesOffset;

    /// <summary>
    /// Top of the trigger stack; null when the stack is empty or a LookAt asked to ignore
    /// boundaries.
    /// </summary>
    private OverworldCameraTriggerBoundaries CurrentBoundaries
    {
        get
        {
            return mTriggerList.Count == 0 || mIgnoreBoundaries ? null : mTriggerList[mTriggerList.Count - 1];
        }
    }

    private bool UsesAnyBoundary { get { return (UseTopBoundary || UseBottomBoundary || UseLeftBoundary || UseRightBoundary); } }


    //Boundaries
    private List<OverworldCameraTriggerBoundaries> mTriggerList = new List<OverworldCameraTriggerBoundaries>();


    //Look at transitions 
    private TweenFloat mTargetPositionTween = new TweenFloat();
    /// <summary>
    /// The tween's CurrentValue is the Lerp factor from mTweenInitPosition to Target in
    /// GetCurrentTargetTweenPosition.
    /// </summary>
    private bool IsTweeningToPosition { get { return mTargetPositionTween != null && mTargetPositionTween.IsTweening(); } }
    /// <summary>
    /// Point the camera was looking at when a tweened LookAt began, taken from
    /// CurrentPositionAsTarget.
    /// </summary>
    private Vector3 mTweenInitPosition;
    private bool mIgnoreBoundaries;

    //Transitions disablers
    private List<UnityEngine.Object> mTransitionDisablers = new List<UnityEngine.Object>(3);

    // Events
    private EventDispatcher<PlayerTeleportedEvent>.EventCallback mOnPlayerTeleported;

    /// <summary>
    /// Duplicates are kept and Remove drops one entry, so each DisableTransitions needs a matching
    /// EnableTransitions with the same context.
    /// </summary>
    public bool TransitionsDisabled { get { return mTransitionDisablers.Count > 0; } }

    public void DisableTransitions(UnityEngine.Object context)
    {
        mTransitionDisablers.Add(context);
    }

    public void EnableTransitions(UnityEngine.Object context)
    {
        mTransitionDisablers.Remove(context);
    }

    public override void Awake()
    {
        base.Awake();
        // Cached so Subscribe and Unsubscribe receive the same delegate instance.
        mOnPlayerTeleported = new EventDispatcher<PlayerTeleportedEvent>.EventCallback(OnPlayerTeleported);
    }

    public override void ActivateCamera()
    {
        // Read before base.ActivateCamera so the teleport subscription is added only when the
        // camera goes from inactive to active.
        bool wasCameraAlreadyActive = IsCameraActive;
        base.ActivateCamera();

        if (mPlayer == null)
        {
            mPlayer = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0);
        }

        // The default trigger is seeded only into an empty stack.
        if (mTriggerList.Count == 0 && OverworldCameraTriggerBoundaries.Default)
        {
            mTriggerList.Add(OverworldCameraTriggerBoundaries.Default);
        }

        mIgnoreBoundaries = false;

        // Activation snaps without interpolation.
        UpdatePositionAndRotation(false);

        if (!wasCameraAlreadyActive)
        {
            EventDispatcher<PlayerTeleportedEvent>.Subscribe(mOnPlayerTeleported);
        }
    }

    public override void DeactiveCamera()
    {
        base.DeactiveCamera();

        EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(mOnPlayerTeleported);
    }

    public override void CameraLateUpdate()
    {
        if (Target)
        {
            UpdatePositionAndRotation(true);
        }
    }

    private void OnPlayerTeleported(PlayerTeleportedEvent e)
    {
        // Drops every trigger, including any default, so boundaries stay off until new triggers
        // are added or the camera is reactivated with an empty stack.
        mTriggerList.Clear();
        UpdatePositionAndRotation(false);
    }

    private void UpdateCoveredAreaAtPosition(Vector3 atCameraPos)
    {
        // Uses the camera's current orientation, not EulerRotation, to place a screen-sized
        // rectangle 10 units ahead of atCameraPos.
        UnityEngine.Camera camera = CameraManager.Instance.Camera;
        Vector2 areaSize = Utils.GetScreenSizeInWorldCoords(camera, 10.0f);
        Vector3 areaCenter = atCameraPos + (camera.transform.forward * 10.0f);
        Vector3 upVector = (camera.transform.up * areaSize.y * 0.5f);
        Vector3 rightVector = (camera.transform.right * areaSize.x * 0.5f);
        // Corners in order: bottom-left, bottom-right, top-right, top-left.
        mScreenArea[0] = areaCenter - upVector - rightVector;
        mScreenArea[1] = areaCenter - upVector + rightVector;
        mScreenArea[2] = areaCenter + upVector + rightVector;
        mScreenArea[3] = areaCenter + upVector - rightVector;

        //Note that this is an approximation, we're not taking into account the actual position of the character, 
        //only use how the camera is located in relation to the plane where the player is.
        Vector3 playerPos = IsTweeningToPosition ? GetCurrentTargetTweenPosition() : Target.position;

        if (CurrentBoundaries && CurrentBoundaries.LockY)
        {
            playerPos.y = CurrentBoundaries.transform.position.y;
        }

        for (int i = 0; i < 4; i++)
        {
            // Each ray from the camera through a corner is extended to the player's height, giving
            // the ground footprint of the view.
            mCoveredArea[i] = GetIntersectionWithPlayerPlane(playerPos, atCameraPos, Vector3.Normalize(mScreenArea[i] - atCameraPos));
        }
    }

    private Vector3 GetIntersectionWithPlayerPlane(Vector3 playerPos, Vector3 camPos, Vector3 dir)
    {
        Vector3 vectorToCam = playerPos - camPos;
        // Solves for camPos + dir * t at playerPos's height, t = (player.y - cam.y) / dir.y:
        // camera at y 7.5, player at 0 and dir.y -0.5 give t 15. A dir.y of zero divides by zero.
        float scalar = Vector3.Dot(vectorToCam, Vector3.up) / Vector3.Dot(dir, Vector3.up);
        return camPos + (dir * scalar);
    }

    private void UpdatePositionAndRotation(bool interpolate)
    {
        if (!Target)
        {
            // Falls back to the player fetched in ActivateCamera.
            Target = mPlayer.transform;
        }

        // Boundaries are refreshed first so the offsets computed below use the current trigger.
        UpdateBoundaries();

        if (IsTweeningToPosition)
        {
            TweenToTarget();
        }
        else
        {
            MoveWithTarget(interpolate);
        }

        // Rotation is reset to EulerRotation on every update.
        CameraRotation = Quaternion.Euler(EulerRotation);
    }

    private void TweenToTarget()
    {
        // Advances the tween; while it runs the boundary offset is applied in full, with no
        // smoothing.
        mTargetPositionTween.TweenValue();
        mCameraPositionCandidate = GetCameraPositionFromTarget(GetCurrentTargetTweenPosition());
        UpdateCoveredAreaAtPosition(mCameraPositionCandidate);
        mBoundariesOffset = GetBoundariesOffset();
        CameraPosition = mCameraPositionCandidate + mBoundariesOffset;
    }

    private void MoveWithTarget(bool interpolate)
    {
        if (CurrentBoundaries && !CurrentBoundaries.Interpolates)
        {
            // A trigger can force snapping.
            interpolate = false;
        }

        if (CurrentBoundaries && CurrentBoundaries.AllLocked)
        {
            // All-locked triggers anchor the camera to the trigger's position instead of the
            // target.
            mCameraPositionCandidate = GetCameraPositionFromTarget(CurrentBoundaries.transform.position);
        }
        else
        {
            mCameraPositionCandidate = GetCameraPositionFromTarget(Target.position);
        }

        UpdateCoveredAreaAtPosition(mCameraPositionCandidate);
        mBoundariesOffset = GetBoundariesOffset();

        if (!interpolate)
        {
            CameraPosition = mCameraPositionCandidate + mBoundariesOffset;
        }
        else
        {
            // Lerp factor is InterpolationStrength * deltaTime, clamped to 1 by Lerp: strength 1
            // at 60 frames per second closes about 1.7% of the gap per frame. The boundary push is
            // scaled by GetBoundarySmoothness.
            CameraPosition = Vector3.Lerp(CameraPosition, mCameraPositionCandidate + (mBoundariesOffset * GetBoundarySmoothness()), InterpolationStrength * Time.deltaTime);
        }
    }

    private float GetBoundarySmoothness()
    {
        if (!CurrentBoundaries || CurrentBoundaries.BoundariesSmoothness <= 0.0f)
        {
            return 1.0f;
        }

        // Scales the push by its size relative to BoundariesSmoothness: smoothness 4 with offsets
        // x 1 and z 3 gives max(0.25, 0.75) = 0.75; offsets of 4 or more give 1.
        float xSmoothness = Mathf.Clamp01(Mathf.Abs(mBoundariesOffset.x) / CurrentBoundaries.BoundariesSmoothness);
        float zSmoothness = Mathf.Clamp01(Mathf.Abs(mBoundariesOffset.z) / CurrentBoundaries.BoundariesSmoothness);

        return Mathf.Max(xSmoothness, zSmoothness);
    }

    private Vector3 GetCameraPositionFromTarget(Vector3 targetPosition)
    {
        if (CurrentBoundaries && CurrentBoundaries.LockY)
        {
            Vector3 cameraBoundariesPosition = CurrentBoundaries.transform.position;
            targetPosition.y = cameraBoundariesPosition.y;
        }

        Vector3 cameraPosition = Offset;
        // The yaw splits Offset between x and z: with the defaults (20, -7.5, 20) at 45 degrees,
        // sin and cos are about 0.707, so the camera sits at the target plus (-14.1, 7.5, -14.1).
        cameraPosition.x *= Mathf.Sin(Mathf.Deg2Rad * EulerRotation.y);
        cameraPosition.z *= Mathf.Cos(Mathf.Deg2Rad * EulerRotation.y);
        return targetPosition - cameraPosition;
    }

    public Vector3 CurrentPositionAsTarget()
    {
        Vector3 backPosition = Offset;
        backPosition.x *= Mathf.Sin(Mathf.Deg2Rad * EulerRotation.y);
        backPosition.z *= Mathf.Cos(Mathf.Deg2Rad * EulerRotation.y);
        // Inverse of GetCameraPositionFromTarget, without its LockY adjustment.
        return CameraPosition + backPosition;
    }

    private Vector3 GetBoundariesOffset()
    {
        if (!CurrentBoundaries)
        {
            return Vector3.zero;
        }

        Vector3 boundariesOffset = new Vector3();
        if (UsesAnyBoundary)
        {
            // Edge pushing is skipped only when both X and Z are locked.
            if (!CurrentBoundaries.LockX || !CurrentBoundaries.LockZ)
            {
                boundariesOffset = GetOffsetToBoundaryEdges();
            }
        }

        if (CurrentBoundaries.LockX || CurrentBoundaries.LockZ)
        {
            // On each locked axis the centring value replaces the edge push.
            LockCoveredAreaToBoundaries(ref boundariesOffset);
        }

        // The trigger's own Offset is always added last.
        boundariesOffset += CurrentBoundaries.Offset;
        return new Vector3(boundariesOffset.x, boundariesOffset.y, boundariesOffset.z);
    }

    private void LockCoveredAreaToBoundaries(ref Vector3 offset)
    {
        Vector3 cameraBoundariesPosition = CurrentBoundaries.transform.position;
        // The centre is the mean of the four projected corners.
        Vector3 coveredAreaCenter = Vector3Extensions.Average(mCoveredArea);

        if (CurrentBoundaries.LockX)
        {
            offset.x = cameraBoundariesPosition.x - coveredAreaCenter.x;
        }

        if (CurrentBoundaries.LockZ)
        {
            offset.z = cameraBoundariesPosition.z - coveredAreaCenter.z;
        }
    }

    private Vector3 GetOffsetToBoundaryEdges()
    {
        float leftOffset = 0.0f;
        float rightOffset = 0.0f;
        float topOffset = 0.0f;
        float bottomOffset = 0.0f;

        for (int i = 0; i < 4; ++i)
        {
            if (UseLeftBoundary)
            {
                // Left and bottom keep the largest overshoot as a positive push; right and top
                // keep theirs as a negative push.
                float leftDiff = mCoveredArea[i].x - LeftBoundary;
                if (leftDiff < 0.0f && leftDiff < -leftOffset)
                {
                    leftOffset = -leftDiff;
                }
            }

            if (UseRightBoundary)
            {
                float rightDiff = mCoveredArea[i].x - RightBoundary;
                if (rightDiff > 0.0f && rightDiff > -rightOffset)
                {
                    rightOffset = -rightDiff;
                }
            }

            if (UseBottomBoundary)
            {
                float bottomDiff = mCoveredArea[i].z - BottomBoundary;
                if (bottomDiff < 0.0f && bottomDiff < -bottomOffset)
                {
                    bottomOffset = -bottomDiff;
                }
            }

            if (UseTopBoundary)
            {
                float topDiff = mCoveredArea[i].z - TopBoundary;
                if (topDiff > 0.0f && topDiff > -topOffset)
                {
                    topOffset = -topDiff;
                }
            }
        }

        // Opposite sides add up, so a view wider than its bounds is pushed by the difference: a
        // left overshoot of 2 and a right overshoot of 3 give x -1.
        return new Vector3(leftOffset + rightOffset, 0.0f, bottomOffset + topOffset);
    }

    private void UpdateBoundaries()
    {
        if (CurrentBoundaries)
        {
            OverworldCameraTriggerBoundaries trigger = CurrentBoundaries;
            UseTopBoundary = trigger.UseTopBoundary;
            UseBottomBoundary = trigger.UseBottomBoundary;
            UseLeftBoundary = trigger.UseLeftBoundary;
            UseRightBoundary = trigger.UseRightBoundary;

            // Trigger limits are relative to its position: top and bottom on z, left and right on
            // x.
            TopBoundary = trigger.transform.position.z + trigger.TopBoundary;
            BottomBoundary = trigger.transform.position.z + trigger.BottomBoundary;
            LeftBoundary = trigger.transform.position.x + trigger.LeftBoundary;
            RightBoundary = trigger.transform.position.x + trigger.RightBoundary;
        }
        else
        {
            // Only the flags are cleared; the limit values from the last trigger remain.
            UseTopBoundary = false;
            UseBottomBoundary = false;
            UseLeftBoundary = false;
            UseRightBoundary = false;
        }
    }

    public void LookAt(Transform target, bool immediate, bool ignoreBoundaries)
    {
        mTargetPositionTween.Stop();
        StartLookAtTransition(target, immediate, ignoreBoundaries);
    }

    public void LookAt(Transform newTarget, TweenParams tweenParams, bool ignoreBoundaries)
    {
        mTargetPositionTween.ChangeTweenParameters(tweenParams);
        // The tween starts from the current look point, so it eases from where the camera looks
        // now toward the new target.
        mTweenInitPosition = CurrentPositionAsTarget();
        StartLookAtTransition(newTarget, false, ignoreBoundaries);
    }

    public void AddBoundaries(OverworldCameraTriggerBoundaries trigger)
    {
        // A trigger already on the stack is neither added again nor moved to the top.
        if (!mTriggerList.Contains(trigger))
        {
            mTriggerList.Add(trigger);
            // While transitions are disabled the camera snaps to the new boundaries at once;
            // otherwise the next late update handles the change.
            if (TransitionsDisabled)
            {
                UpdatePositionAndRotation(false);
            }
        }
    }

    public void RemoveBoundaries(OverworldCameraTriggerBoundaries trigger)
    {
        // Remove returns false for a trigger not on the stack, so nothing is snapped.
        if (mTriggerList.Remove(trigger) && TransitionsDisabled)
        {
            UpdatePositionAndRotation(false);
        }
    }

    private void StartLookAtTransition(Transform target, bool immediate, bool ignoreBoundaries)
    {
        Target = target;
        mIgnoreBoundaries = ignoreBoundaries;
        mCameraPositionCandidate = GetCameraPositionFromTarget(GetCurrentTargetTweenPosition());
        UpdateCoveredAreaAtPosition(mCameraPositionCandidate);
        // A non-immediate call only starts the move; CameraLateUpdate carries it on in later
        // frames.
        UpdatePositionAndRotation(!immediate);
    }

    public void ReturnToPlayer(bool immediate)
    {
        // Goes back to the player with boundaries respected again.
        this.LookAt(mPlayer.transform, immediate, false);
    }

    private Vector3 GetCurrentTargetTweenPosition()
    {
        // Vector3.Lerp clamps the tween value to the range 0 to 1.
        return Vector3.Lerp(mTweenInitPosition, Target.position, mTargetPositionTween.CurrentValue);
    }
}
