/*
 * Static queries that states use to resolve facing, turn-around and collision reactions. They read
 * a PlayerState's cached input, rotation and velocity, or a hit object's tag. The direction
 * helpers fall back from stick input to velocity (in one variant) and then to the current facing,
 * and they return a sign of ±1. Flip180Check combines a stick-history test with the rotation mode;
 * when it fires, it rewrites yaw and clears XZ velocity.
 */
using UnityEngine;

/// <summary>
/// Helper functions for states who want to examine things about the Player 
/// into resolving for PlayerState stuff.
/// </summary>
public class PlayerStateHelper
{
    public enum PlayerRollReactionFromAttackedObject
    {
        /// <summary>
        /// No roll extend at all
        /// </summary>
        ExtendDisabled,

        /// <summary>
        /// Extend but no boost
        /// </summary>
        ExtendEnabledAndBoostDisabled,

        /// <summary>
        /// Always keep the roll going
        /// </summary>
        ExtendEnabledAndBoostEnabled,
    }
        
    public static float Calculate2DDirectionFromStickElseFromRotation(PlayerState state)
    {
        Vector3 stickInput = state.inputStore.MoveStick.InputVectorXZCameraAdjusted;
        // Only an exactly zero stick X falls back to facing; Mathf.Sign gives 1 for positive input
        // and -1 for negative input.
        if (stickInput.x == 0)
        {
            return state.rotate.GetSignOfFacedDirection2DInX();
        }
        else
        {
            return Mathf.Sign(stickInput.x);
        }
    }

    public static float Calculate2DDirectionFromStickElseFromVelocityElseFromRotation(PlayerState state)
    {
        Vector3 stickInput = state.inputStore.MoveStick.InputVectorXZCameraAdjusted;
        if (stickInput.x == 0)
        {
            float currentVelX = state.velocityCache.GetVelocityX();
            // Velocity below 0.01 in magnitude is treated as standing still. For example, stick X
            // 0 with velocity X -0.3 returns -1, while velocity X 0.005 falls back to facing.
            if (Mathf.Abs(currentVelX) < 0.01f)
            {
                return state.rotate.GetSignOfFacedDirection2DInX();
            }
            else
            {
                return Mathf.Sign(currentVelX);
            }
        }
        else
        {
            return Mathf.Sign(stickInput.x);
        }
    }

    private static bool Is180TurningWanted(PlayerState state)
    {
        float stickRadianSum;
        float directionChangeCount;
        // Sums stick history deltas over the last 0.05 seconds; the change count is not used here.
        state.inputStore.MoveStick.StickHistory.CalculateSumDeltas(0.05f, out stickRadianSum, out directionChangeCount);

        // Only the absolute sum matters, so turning in either direction can trigger it.
        bool rotAbsSumHighEnough = Mathf.Abs(stickRadianSum) > 100;

        return rotAbsSumHighEnough;
    }


    /// <summary>
    /// Return true when:
    /// Player wants to flip around and triggers a 180 flip
    /// </summary>
    public static bool Flip180Check(
        PlayerState state, 
        bool isFlippingCurrentYawAsWellAsTargetYaw)
    {
        // No flip happens while a tongue pickup is active.
        if (state.logic.MyPlayerTongue.IsTonguePickupActive())
        {
            return false;
        }

        // Requires both a strong stick swing and the yaw-toward-target rotation mode.
        if (Is180TurningWanted(state)
            && state.rotate.GetMode() == PlayerRotate.Modes.ModeYawRotateTowardsTarget)
        {
            // Flip 180 degrees.
            if (isFlippingCurrentYawAsWellAsTargetYaw)
            {
                // With the flag set, the value from GetTargetYawDeg is written to current yaw as
                // well as target yaw; otherwise only the target yaw is written.
                state.rotate.SetTargetAndCurrentYaw(state.rotate.GetTargetYawDeg());
            }
            else
            {
                state.rotate.SetTargetYaw(state.rotate.GetTargetYawDeg());
            }

            // XZ velocity is cleared so that no momentum carries through the flip.
            state.velocityCache.SetVelocityXZ(Vector3.zero);

            return true;
        }

        return false;
    }

    public static bool IsPlayerAllowedToInitiateRollWhenLeaningAgainstObject(
        GameObject gameObject)
    {
        // This and the pass-through check test the same tag.
        return gameObject.CompareTag(Tags.TagDontStopGroundPound);
    }

    public static bool IsPlayerAllowedToPassThroughObjectDuringAttack(
        GameObject gameObject)
    {
        return gameObject.CompareTag(Tags.TagDontStopGroundPound);
    }

    public static PlayerRollReactionFromAttackedObject GetPlayerRollReactionFromAttackedObject(
        GameObject gameObject)
    {
        // The don't-extend tag is tested first; an object with neither tag gets both extend and
        // boost.
        if(gameObject.CompareTag(Tags.TagPlayerOnCollisionDontExtendRoll))
        {
            return PlayerRollReactionFromAttackedObject.ExtendDisabled;
        }
        else if(gameObject.CompareTag(Tags.TagDontStopGroundPound))
        {
            return PlayerRollReactionFromAttackedObject.ExtendEnabledAndBoostDisabled;
        }
        return PlayerRollReactionFromAttackedObject.ExtendEnabledAndBoostEnabled;
    }

}
