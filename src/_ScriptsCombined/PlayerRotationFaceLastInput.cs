/*
 * Turns the player to face the latest stick direction. Each MyUpdate reads the camera-adjusted XZ
 * stick and keeps it as a target direction. While the transform's flattened forward is not yet
 * aligned with that target, it puts PlayerRotate into yaw-toward-target mode with the target; once
 * aligned, the target is cleared. MyStart must run before SetMode or MyUpdate, because both use
 * the stored PlayerRotate and input store. The mode starts at ModeDisabled (zero), so nothing
 * happens until SetMode enables it.
 */
using UnityEngine;

/// <summary>
/// Based on player's movement input, 
/// set player's rotation target towards input.
/// </summary>
[System.Serializable]
public class PlayerRotationFaceLastInput
{
    private PlayerInputStore mInputStore;
    private PlayerRotate mPlayerRotate;
    private Transform mTransform;

    /// <summary>
    /// Dot-product limits on the angle between facing and target: 0.999998 allows roughly 0.1
    /// degrees before the target counts as reached, and 0.7 allows roughly 45 degrees for the near
    /// check.
    /// </summary>
    private const float mTargetDirectionReachedThreshold = 0.999998f;
    private const float mTargetDirectionNearThreshold = 0.7f;
    private const float mAnticipateTurnEndThreshold = 0.9f;
    private Vector3 mTargetDirection;
    private Vector3 mCurrentStickInput;

    public enum Modes
    {
        ModeDisabled = 0,
        ModeDefault
    }
    private Modes mMode;
    private PlayerRotate.Modes mDefaultRotationMode;

    /// <summary>
    /// How much to move thumbstick towards the NEW input direction before it is considered a NEW direction to face towards
    /// </summary>
    private float mNewDirectionDeadzone = Mathf.Pow(0.3f, 2f);

    public PlayerRotationFaceLastInput()
	{
	}

	public void MyStart(
        PlayerInputStore inputStore, 
        PlayerRotate playerRotate, 
        Transform playerTransform)
	{
        mInputStore = inputStore;
        mPlayerRotate = playerRotate;
        mTransform = playerTransform;
	}

	public void MyUpdate()
	{
        // Disabling clears the target so that re-enabling never resumes a stale turn; the rotation
        // mode is left as it was.
        if(mMode == Modes.ModeDisabled)
        {
            mTargetDirection = Vector3.zero;
            return;
        }

        mCurrentStickInput = mInputStore.MoveStick.InputVectorXZCameraAdjusted;

        CalculateTargetDirection();
	}

    public void SetMode(
        Modes newMode, 
        PlayerRotate.Modes defaultRotationMode)
    {
        mMode = newMode;

        mDefaultRotationMode = defaultRotationMode;
        mPlayerRotate.SetMode(mDefaultRotationMode);
    }

    private void CalculateTargetDirection()
    {
        // Reset to the default mode every frame; the yaw-toward-target mode set below only
        // overrides it while a turn is still pending.
        mPlayerRotate.SetMode(mDefaultRotationMode);

        // Only update if stick is pressed.
        if (mCurrentStickInput.IsNotZero())
        {
            if(mTargetDirection.IsNotZero())
            {
                // While a turn is in progress, only a firm push replaces the target. The deadzone
                // is 0.3 squared = 0.09, so stick (0.2, 0, 0.2) with 0.08 is ignored. When no
                // target exists, a press of any size sets one.
                if (mCurrentStickInput.sqrMagnitude > mNewDirectionDeadzone)
                {
                    mTargetDirection = mCurrentStickInput;
                }
            }
            else
            {
                // Set mTargetDirection for first time.
                mTargetDirection = mCurrentStickInput;
            }
        }

        // Check for interrupt conditions
        if (mTargetDirection.IsNotZero())
        {
            // Checked every frame even after the stick is released, so a turn started by a brief
            // flick still completes.
            if (IsFacingTargetDirection())
            {
                // No longer need reposition to face towards target.
                mTargetDirection = Vector3.zero;
            }
            else
            {            
                mPlayerRotate.SetMode(PlayerRotate.Modes.ModeYawRotateTowardsTarget);
                mPlayerRotate.SetTargetYawFromXZDirection(mTargetDirection);
            }

        }

    }

    public bool IsFacingTargetDirection()
    {
        return IsFacingDirection(mTargetDirection, mTargetDirectionReachedThreshold);
    }

    public bool IsFacingNearTargetDirection()
    {
        return IsFacingDirection(mTargetDirection, mTargetDirectionNearThreshold);
    }

    private bool IsFacingDirection(
        Vector3 direction, 
        float targetThreshold)
    {
        // A zero direction counts as facing, so IsFacingTargetDirection is true whenever there is
        // no target.
        if(direction.IsZero())
        {
            return true;
        }

        Vector3 targetFacingDir = mTransform.forward;
        // Flattened to the XZ plane so that pitch does not affect the yaw comparison. Both vectors
        // are normalized, so the dot product is the cosine of the angle between them.
        targetFacingDir.y = 0;

        // Dot threshold determines angle difference allowed
        return Vector3.Dot(targetFacingDir.normalized, direction.normalized) >= targetThreshold;
    }
}
