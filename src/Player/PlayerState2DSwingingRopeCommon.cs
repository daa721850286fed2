/*
 * Tracks the player's velocity while on a 2D swinging rope and turns it into jump momentum when
 * the player leaves. StateEnterCheck and StateExitCheck only act when the other state lacks the
 * Is2DSwingingRopeState flag, so moving between rope states keeps the stored velocities. MyStart
 * must run before any other method, because each one uses the stored PlayerLogic.
 * State2DJumpEnterFromSwingingRopeState stores a scaled exit velocity, and
 * GetState2DJumpEnterJumpStats later reads that stored value to raise the horizontal boost cap.
 */
using UnityEngine;

[System.Serializable]
public class PlayerState2DSwingingRopeCommon
{
    /// <summary>
    /// Velocity of the player while swinging on the rope.
    /// </summary>
    public UnityEngine.Vector3 SwingingVelocity { get; private set; }

    /// <summary>
    /// The velocity the player was at while jumping off the rope.
    /// </summary>
    public UnityEngine.Vector3 SwingingExitVelocity { get; private set; }

    [Header("Jump from Swinging Rope")]

    public float JumpFromRopeHorizontalBoostDeadzone;

    /// <summary>
    /// Picked by whether the current rope reports itself static; only the multiplier differs
    /// between the two.
    /// </summary>
    public JumpFromRopeSettings JumpFromStaticRopeSettings;
    public JumpFromRopeSettings JumpFromNonStaticRopeSettings;

    private PlayerLogic mPlayerLogic;
    /// <summary>
    /// Scaled exit velocity from the last rope jump. It is zeroed on entering a rope from a
    /// non-rope state.
    /// </summary>
    private UnityEngine.Vector3 mRetainedSwingingVelocity;

    [System.Serializable]
    public class JumpFromRopeSettings
    {
        public float RetainVelocityMultiplier;
    }

    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState)
    {
        var sourcePlayerState = sourceCharState as PlayerState;

        // A null or non-player source also counts as coming from outside the rope states.
        if (sourcePlayerState == null || !sourcePlayerState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DSwingingRopeState))
        {
            // Clearing all three values stops a velocity from an earlier rope from feeding a later
            // jump.
            mRetainedSwingingVelocity = SwingingExitVelocity = SwingingVelocity = UnityEngine.Vector3.zero;
            mPlayerLogic.MyPlayerTongue.InterruptTongue();
            mPlayerLogic.MyObjectEventDispatcher.Dispatch<EnterSwingingRopeEvent>();
        }
    }

    public void StateExitCheck(CharState destinationCharState, CharState exitingCharState)
    {
        var destPlayerState = destinationCharState as PlayerState;

        // A null destination skips the exit handling, so the velocities are left as they were.
        if (destinationCharState != null && (destPlayerState == null || !destPlayerState.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DSwingingRopeState)))
        {
            // The last swing velocity is kept for the jump state, and the live value is cleared.
            SwingingExitVelocity = SwingingVelocity;
            SwingingVelocity = UnityEngine.Vector3.zero;
            mPlayerLogic.MyObjectEventDispatcher.Dispatch<ExitSwingingRopeEvent>();
        }
    }

    public void UpdateSwingingVelocity(UnityEngine.Vector3 velocity)
    {
        SwingingVelocity = velocity;
    }

    public void MyStart(PlayerLogic playerLogic)
    {
        mPlayerLogic = playerLogic;
    }

    public void State2DJumpEnterFromSwingingRopeState()
    {
        var jumpSets = !mPlayerLogic.SwingingRope.IsRopeStatic() ? JumpFromNonStaticRopeSettings : JumpFromStaticRopeSettings;

        // Example: an exit velocity of (10, 4, 0) with a multiplier of 0.5 stores (5, 2, 0) and
        // adds it to the cached velocity.
        mRetainedSwingingVelocity = SwingingExitVelocity * jumpSets.RetainVelocityMultiplier;
        mPlayerLogic.VelocityCache.AddToVelocity(mRetainedSwingingVelocity);
    }

    public void GetState2DJumpEnterJumpStats(ref PlayerJumpStatsSets.PlayerJumpStats outJumpStats)
    {
        var sets = !mPlayerLogic.SwingingRope.IsRopeStatic() ? mPlayerLogic.JumpStatSets.L2DJumpFromSwingingRopeNonStatic : mPlayerLogic.JumpStatSets.L2DJumpFromSwingingRopeStatic;

        mPlayerLogic.States.State2DJump.CalculateDynamicJumpStats(sets, ref outJumpStats, JumpFromRopeHorizontalBoostDeadzone);
        // Example: a retained x of 5 raises HorizontalMaxBoostedVelocity by 5. A leftward swing
        // with a negative x lowers the cap instead.
        outJumpStats.HorizontalMaxBoostedVelocity += mRetainedSwingingVelocity.x;
    }
}
