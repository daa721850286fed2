/*
 * Shared zipwire logic that the 2D zipwire grind, hang and knockback states call into. Zipwire
 * events from the player's dispatcher record which zipwire was touched and switch the state
 * machine. StateEnterCheck and StateExitCheck act only when the player crosses into or out of the
 * zipwire flag group, so the speed and lerp sets stay pushed while the player moves between
 * zipwire states. The class also remembers the zipwire last jumped from, so it can pick a gentler
 * lerp set on rejoining that wire. MyStart must run before any event arrives and before OnDestroy,
 * because both use mPlayerLogic.
 */
using System;
using DG.Tweening;
using UnityEngine;

[Serializable]
public class PlayerState2DZipwireCommon
{
    public float MoveToZipwireSpeed = 10f;
    public float KnockbackDistance = 5f;
    public float KnockbackSpeed = 10f;
    public ETweens KnockbackEaseType = ETweens.Linear;
    public SpeedSet SpeedSet;
    public PlayerLerpSet LerpSet;
    public PlayerLerpSet FirstContactLerpSet;

    /// <summary>
    /// Set from the last EnterZipwireEvent only when a zipwire state group is entered, and cleared
    /// on leaving it, so most helpers below expect it to be non-null.
    /// </summary>
    public Zipwire TouchingZipwire { get; private set; }

    private PlayerLogic mPlayerLogic;
    /// <summary>
    /// Latest zipwire reported by the enter and exit events; it is copied into TouchingZipwire only
    /// on entering the state group.
    /// </summary>
    private Zipwire mStateParamsTouchingZipwire;
    /// <summary>
    /// Zipwire the player jumped off; cleared on landing unless the player is still standing on
    /// that same wire.
    /// </summary>
    private Zipwire mJumpedFromZipwire;
    /// <summary>
    /// Kept so StateExitCheck pops the same lerp set instance that StateEnterCheck pushed.
    /// </summary>
    private PlayerLerpSet mCurrentLerpSet;

    public void MyStart(PlayerLogic playerLogic)
    {
        mPlayerLogic = playerLogic;

        mPlayerLogic.MyObjectEventDispatcher.Subscribe<EnterZipwireEvent>(OnEnterZipwireEvent);
        mPlayerLogic.MyObjectEventDispatcher.Subscribe<ExitZipwireEvent>(OnExitZipwireEvent);
        mPlayerLogic.MyObjectEventDispatcher.Subscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
    }
	

    public void OnDestroy()
    {
        mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<EnterZipwireEvent>(OnEnterZipwireEvent);
        mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<ExitZipwireEvent>(OnExitZipwireEvent);
        mPlayerLogic.MyObjectEventDispatcher.Unsubscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
    }

    public void StateEnterCheck(CharState sourceCharState, CharState enteringCharState)
    {
        var source = (PlayerState) sourceCharState;
        var entering = (PlayerState)enteringCharState;

        // Skipped when coming from another zipwire state, so switching between grind, hang and
        // knockback does not push the speed and lerp sets a second time.
        if (source == null || !source.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DZipwire))
        {
            TouchingZipwire = mStateParamsTouchingZipwire;

            mPlayerLogic.MyPlayerTongue.InterruptTongue();

            entering.motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);

            entering.motion.MotionY.SetMode(PlayerMotionY.Modes.NoGravity);
            entering.speedSets.Push(SpeedSet);

            // Rejoining the wire just jumped from uses LerpSet, and touching any other wire uses
            // FirstContactLerpSet.
            mCurrentLerpSet = mJumpedFromZipwire == TouchingZipwire ? LerpSet : FirstContactLerpSet;

            entering.lerpSets.Push(mCurrentLerpSet);

            entering.rotate.SetMode(PlayerRotate.Modes.Mode2DPlayWithoutSettingTargetYaw);
            entering.rotate.SetTargetYawFromDirection2D(TouchingZipwire.GetLocalDirectionScalar());
            // Pitch follows the wire's z rotation, with its sign flipped by the direction scalar
            // so the model tilts along the travel direction.
            entering.rotate.SetModelRootTargetPitchDeg(-TouchingZipwire.transform.eulerAngles.z * TouchingZipwire.GetLocalDirectionScalar());

            AudioEngine.PostEvent(AK.EVENTS.PLAY_PLYR_ZIPLINE, mPlayerLogic.gameObject);
        }
    }

	public void StateUpdate(CharState currentState)
	{
        //Check if player has reached end of zipwire
        Vector3 playerPos = mPlayerLogic.transform.position;

        float distSqr = 0f;
        //based on direction, calc if player has reached end-of-zipwire
        switch (TouchingZipwire.Direction)
        {
            case Zipwire.DirectionType.Forward:
                distSqr = playerPos.SquareDistance(TouchingZipwire.StartObject.transform.position);
                break;
            case Zipwire.DirectionType.Backward:
                distSqr = playerPos.SquareDistance(TouchingZipwire.EndObject.transform.position);
                break;
            default:
                break;
        }
        //if reached end of zipwire, transition to fall state
        float zipLength = TouchingZipwire.ZipwireLength * TouchingZipwire.ZipwireLength;

        // Squared distances avoid a square root; for example, with a length of 10 the limit is
        // 100, and a player 11 units from the start object (121) falls. An unmatched direction
        // leaves distSqr at 0 and never triggers the fall.
        if (distSqr > zipLength)
        {
            mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State2DFall);
        }

        // Common common this category of state is executed just once
        PlayerState playerState = currentState as PlayerState;
        playerState.statesCommon.CommonCarry.StateUpdate(playerState, CarryBehaviourFlag.CanThrow | CarryBehaviourFlag.CanDrop);
        playerState.statesCommon.CommonLayleeThrow.StateUpdate(playerState);
    }

	public void StateExitCheck(CharState destinationCharState, CharState exitingCharState)
    {
        var destination = (PlayerState)destinationCharState;
        var exiting = (PlayerState) exitingCharState;

        // Mirrors the enter check, so teardown runs only when leaving the zipwire group, or when
        // the destination is null.
        if (destinationCharState == null || !destination.StateFlags.IsMaskFlagAllSet(StateFlagMask.Flags.Is2DZipwire))
        {
            TouchingZipwire = null;

            exiting.rotate.ResetModelRootCurrentAndTargetPitch();
            exiting.rotate.SetMode(PlayerRotate.Modes.Mode2DDefault);
            exiting.lerpSets.Pop(mCurrentLerpSet);
            exiting.speedSets.Pop(SpeedSet);

            exiting.motion.MotionY.SetMode(PlayerMotionY.Modes.WithGravity);
            exiting.motion.SetMotionMode(PlayerMotion.MotionModes.ModeDefault);

            AudioEngine.PostEvent(AK.EVENTS.STOP_PLYR_ZIPLINE, mPlayerLogic.gameObject);
        }
    }

    public bool CanEnterState()
    {
        if (mPlayerLogic.MyHealth.IsDead())
        {
            return false;
        }

        return true;
    }

    public bool IsInZipwireState()
    {
        PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetState();
		
        return playerState.IsMaskFlagAnySet(StateFlagMask.Flags.Is2DZipwire);
    }

    public PlayerState GetKnockbackState()
    {
        // Returns null whenever the current state is not a zipwire grind or hang state.
        var playerState = mPlayerLogic.StateLogic.GetState() as PlayerState2DZipwireMotionState;
        if (playerState == null)
        {
            return null;
        }

        return playerState.GetKnockbackState();
    }

    public Vector3 GetClosestPositionOnZipwire(Vector3 position)
    {
        var start = TouchingZipwire.StartObject.transform.position;
        var end = TouchingZipwire.EndObject.transform.position;
        // Projects onto the line through the wire's start and end objects; callers use it to keep
        // the player on the wire.
        return Intersection.ClosestPositionOnLine(start, end, position);
    }

    public Vector3 GetInputDirectionVector()
    {
        // For example, a direction scalar of -1 gives Vector3.left as the idle input direction.
        return Vector3.right * TouchingZipwire.GetLocalDirectionScalar();
    }

    public void DoReset()
    {
        mStateParamsTouchingZipwire = null;
        TouchingZipwire = null;
    }

    public void OnJumpedFromZipwire()
    {
        mJumpedFromZipwire = TouchingZipwire;
    }

    private void OnEnterZipwireEvent(EnterZipwireEvent eventParams)
    {
        // Stored even when the player is dead, so a later enter check still has the wire.
        mStateParamsTouchingZipwire = eventParams.Zipwire;

        if (CanEnterState())
        {
            mPlayerLogic.StateLogic.SetState(mPlayerLogic.States.State2DZipwireGrind);
        }
    }

    private void OnExitZipwireEvent(ExitZipwireEvent eventParams)
    {
        // Clearing this before the state change means no later enter check picks up the old wire.
        mStateParamsTouchingZipwire = null;

        if (IsInZipwireState())
        {
            PlayerState playerState = (PlayerState)mPlayerLogic.StateLogic.GetState();
        
            mPlayerLogic.StateLogic.SetState(playerState.GetPlayerState2DFallIdleOrMotion());
        }
    }

    private void OnEnterGroundedEvent(EnterGroundedEvent eventParams)
    {
        // Uses Unity's object truth test, so a destroyed zipwire also counts as none.
        if (mJumpedFromZipwire)
        {
            // The memory is kept only while the ground trigger is the same game object as the
            // jumped-from wire.
            if (!mPlayerLogic.Ground.ObjectSurfaceTrigger || mPlayerLogic.Ground.ObjectSurfaceTrigger.gameObject != mJumpedFromZipwire.gameObject)
            {
                mJumpedFromZipwire = null;
            }
        }
    }
}
