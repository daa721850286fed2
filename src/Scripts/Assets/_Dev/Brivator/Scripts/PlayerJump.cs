using UnityEngine;

/// <summary>
/// Jump state for the player: starts jumps, adds the held-jump boost against gravity and the
/// horizontal boost in fixed steps, and tracks the input buffer and the post-fall grace window.
/// MyStart must run before any update.
/// </summary>
[System.Serializable]
public class PlayerJump
{
    #region Inspect exposed fields

    
    public PlayerJumpInspect Inspect;
    /// <summary>
    /// Can be used to disable updates between different bounce platforms; since the order of updates 
    /// between bounce platforms can be random, it can mean the 'off' statement needs to be applied in 
    /// the `FixedUpdate` method.
    /// <para>Note this only works with this class; e.g. the movement stuff in `PlatformerGameCamera` is not disabled.</para>
    /// </summary>
    [System.NonSerialized]
    public bool DisableUpdates = false;
    #endregion
    #region Inspect exposed fields (in inspector exposed and non exposed)

    
    /// <summary>
    /// The lee-way time before the player hits the jump button and actually reaches the ground to
    /// remember the jump input, so that a jump will happen once they're grounded.
    /// The commonly used term in other frameworks is 'input buffering'.
    /// </summary>
    public float InputPreJumpToleranceTime = 0.2f;
    #endregion
    #region Inspect not exposed fields

    
    /// <summary>
    /// None is only the state before MyStart, which moves to NotJumping. IsJumping treats None and
    /// NotJumping alike.
    /// </summary>
    private enum PhysicsJumpModes { None, NotJumping, JumpActiveBoosted, JumpActiveUnboosted }
    private PhysicsJumpModes mPhysicsJumpMode = PhysicsJumpModes.None;
    /// <summary>
    /// Refreshed each jump, when `StartJump` is called; used in the horizontal motion calculation.
    /// </summary>
    private Vector3 mJumpDirection = Vector3.up;
    private bool mIsPerformingHorizontalBoost = false;
    /// <summary>
    /// Local copy
    /// </summary>
    private PlayerJumpStatsSets mJumpStatsSets;
    /// <summary>
    /// Used in case a bounce needs to reset it's boosting between jumps
    /// </summary>
    private PlayerJumpStatsSets.PlayerJumpStats mPreviousJumpStats;
    /// <summary>
    /// Local copy
    /// </summary>
    private PlayerJumpStatsSets.PlayerJumpStats mCurrentJumpStats;
    
    private bool mInputIsJumpKeptPressed = false;
    /// <summary>
    /// Used for post fall grace.
    /// Initiated with a negative value, to indicate the 'off' status.
    /// </summary>
    private float mPostFallGraceTime = -1;
    private bool mIsWaterJumpEnabled = false;

    /// <summary>
    /// This is used during the physics boosted jump (control the boost velocity amount)
    /// </summary>
    private float mBoostAgainstGravityCurrent;
    
    
    private float mWithBoostMinCountdown;
    private float mHeightScalar = 1;

    /// <summary>Convenience</summary>
    private PlayerGround mGround;
    /// <summary>Convenience</summary>
    private ObjectSurfaceTracker mObjectSurfaceTracker;
    /// <summary>Convenience</summary>
    private PlayerInputStore mInputStore;
    /// <summary>Convenience</summary>
    private VelocityCache mVelocityCache;
    private PlayerMotion mMotion;
    /// <summary>Convenience</summary>
    private PlayerLogic mLogic;
    /// <summary>Convenience</summary>
    private Rigidbody mRigidbody;
    /// <summary>
    /// Holds the press ID that started the last input-driven jump. isJumpTriggered rejects that ID,
    /// so one press can start only one jump, however long it is held.
    /// </summary>
    private uint mLastSuccessfulJumpOriginPressedID = 0;


    #endregion
    #region Inspect exposed fields in non exposed structs

    
    public Transform JumpTrailOrigin;
    #endregion
    #region Inspect exposed fields (some with attributes in non exposed structs)

    
    /// <summary>
    /// This is to allow 'normal' falling to occur without activating the fall mechanics for part of
    /// the fall, for example if you're walking on a ramp which initiates a small fall (the normal 
    /// animation for falling should activate), this is where you would set it.
    /// <para>Note that this can be set dynamically by linking to things in the level; for example when
    /// bouncing from one side of a trampoline to the other, the fall animation will kick in if your
    /// landing perfectly on the other side, but it it won't if you jump at a slow enough pace onto the
    /// other side, or did a slight walk jump; thus the distance would be increased in that case to
    /// accommodate the reduced motion.</para>
    /// </summary>
    public float HeightAboveGroundBeforeFallConsidered = 0.5f;
    /// <summary>
    /// Time in seconds; if the player jumps in this time-frame after the ground is lost, a jump will 
    /// be performed. This allows leeway when walking off a platform or a slope during normal walking, 
    /// while allowing for ensuring the player got airborne for a small amount of time and fell before 
    /// allowing a jump to occur.
    /// </summary>
    public float PostFallGraceDuration = 0.05f;
    #endregion
    #region Public getters(ish) setters (or access methods)

    /// <summary>
    /// This is set for each separate jump, and is the velocity to start a jump. The length of the 
    /// vector represents the start force / velocity to add on.
    /// </summary>
    public float JumpSpeed { get; private set;}
    #endregion
    #region Post fall grace

    
    private void postFallGraceStart()
    {
        // A negative time keeps Time.time below it, so no grace jump is allowed until the player
        // has been grounded at least once.
        mPostFallGraceTime = -1;
    }
    private void postFallGraceUpdate()
    {
        // This is refreshed on every grounded frame, so the window ends PostFallGraceDuration
        // after the last grounded Update. For example, last grounded at 10.00 s with 0.05 allows a
        // grace jump until 10.05 s.
        if (mGround.IsGrounded)
            mPostFallGraceTime = Time.time + PostFallGraceDuration;
    }
    private bool postFallGraceIsJumpAllowable()
    {
        return Time.time < mPostFallGraceTime;
    }
    public bool DebugIsPostFallGraceJumpHappening()
    {
        // This is true only while airborne inside the grace window, which is when a jump relies on
        // the grace alone.
        return Inspect.isPostFallGraceLoggingEnabled && !mGround.IsGrounded && postFallGraceIsJumpAllowable();
    }
    #endregion
    #region Public interface (used only by bounce)

    
    
    public void SetStats(PlayerJumpStatsSets.PlayerJumpStats stats)
    {
        // The stats object is stored by reference, not copied. StopJump puts back the stats saved
        // at the start of the jump, so stats set during a jump last only that jump.
        mCurrentJumpStats = stats;
    }
    public void SetStatsDefault()
    {
        SetStats(mJumpStatsSets.L3DJump );
    }
    #endregion
    #region Setup


    /// <summary>
    /// Called from the player logic onAwake() method, where all the componenets are grabbed.
    /// </summary>
    public void MyStart(PlayerLogic logic)
    {
        mGround = logic.Ground;
        mObjectSurfaceTracker = logic.ObjectSurfaceTracker;
        mVelocityCache = logic.VelocityCache;
        mInputStore = logic.InputStore;
        mJumpStatsSets = logic.JumpStatSets;
        mRigidbody = logic.MyRigidbody;  
        mMotion = logic.Motion;   
        mLogic = logic;

        // 1. somewhat legacy... clean.
        mLastSuccessfulJumpOriginPressedID = 0;

        // 2. State init
        mPhysicsJumpMode = PhysicsJumpModes.None;
        // The previous mode is reset to None first, so the start state never depends on earlier
        // values.
        SetJumpMode(PhysicsJumpModes.NotJumping);
        SetStatsDefault();
        postFallGraceStart();
    }
    #endregion
    #region Update

    
    public void MyFixedUpdate()
    {
        if (DisableUpdates)
            return;

        // 1. If the jump is underway and boost still exists, then either:
        //      - update the velocity gain of 'hold' jump (boost) to the rigidbody
        //      - note the timer could be disabled to end boosting and start falling early
        switch (mPhysicsJumpMode)
        {
            case PhysicsJumpModes.NotJumping: break;
            case PhysicsJumpModes.JumpActiveBoosted:
            {
                // The countdown runs even when the held boost is disabled by the inspect flag, so
                // IsBoostingMinDurationActive still times out.
                MoveMath.CountdownToZero(ref mWithBoostMinCountdown);
                if (!Inspect.IsJumpHeldBoostDisabled)
                {
                    float boostAmount = mBoostAgainstGravityCurrent;
                    // The boost is an acceleration along the jump direction scaled by the frame
                    // time. mBoostAgainstGravityCurrent is set in CalculateJumpSpeed, so StartJump
                    // must run before any boosted fixed step uses it.
                    mVelocityCache.AddToVelocity(mJumpDirection * boostAmount * Time.deltaTime, "jumpBoost");
                }
                UpdateHorizontalVelocityBoost();
                break;
            }
            case PhysicsJumpModes.JumpActiveUnboosted:
            {
                UpdateHorizontalVelocityBoost();
                break;
            }
        }

        if (Inspect.isDrawingJumpPointTrailFixedUpdate)
            drawJumpTrailFixedUpdate();

        if (Inspect.IsLoggingMaxJumpHeight)
            heightCheckFixedUpdate();
    }
    public void MyUpdate()
    {
        if (DisableUpdates)
            return;

        postFallGraceUpdate();

        if (Inspect.isDrawingJumpPointTrailUpdate)
            drawJumpTrailUpdate();

        // A press-down sets the kept-pressed flag. It is cleared only on a frame where the button
        // is neither pressed down nor held, so a buffered press is dropped as soon as it is
        // released.
        if (mInputStore.Jump.isPressedDown)
        {
            if (Inspect.isDrawingJumpPointTrailPressedPoint)
                drawJumpPressedPoint();
            mInputIsJumpKeptPressed = true;
        }
        else if (!mInputStore.Jump.isHeld)
            mInputIsJumpKeptPressed = false;
    }
    /// <summary>
    /// If there's a horizontal velocity boost factor, add it in, and also clamp it to the min/max ranges.
    /// </summary>
    private void UpdateHorizontalVelocityBoost ()
    {
        if (!mIsPerformingHorizontalBoost)
            return;

        // The horizontal boost acts only on world X. The sign of HorizontalBoostAcceleration picks
        // the direction.
        mVelocityCache.AddToVelocity(new Vector3(mCurrentJumpStats.HorizontalBoostAcceleration * Time.deltaTime, 0, 0));

        // 1. Only clamp if already going faster than max in the boosted direction
        if (Mathf.Sign(mVelocityCache.GetVelocityX()) != Mathf.Sign(mCurrentJumpStats.HorizontalMaxBoostedVelocity))
            return;

        // This is reached only when the velocity has the same sign as the max. Mathf.Sign returns
        // 1 for zero, so zero velocity counts as positive. Once the max is reached, velocity is
        // pinned to it and the boost ends for this jump.
        if (Mathf.Abs(mVelocityCache.GetVelocityX()) >= Mathf.Abs(mCurrentJumpStats.HorizontalMaxBoostedVelocity))
        {
            mVelocityCache.SetVelocityX(mCurrentJumpStats.HorizontalMaxBoostedVelocity);
            StopHorizontalJumpBoost();
        }
    }

    /// <summary>
    /// Turn off horizontal boost, but leaves the horizontal velocity as it is.
    /// </summary>
    public void StopHorizontalJumpBoost()
    {
        mIsPerformingHorizontalBoost = false;
    }
    #endregion
    #region Water jump - bit hacky (depends on call chain), bit wrong in terms of precedence

    
    /// <summary>
    /// This should only be called on initializing swimming, and stopping swimming.
    /// </summary>
    public void SetWaterJumpAllowed(bool waterJumpStatus)
    {
        mIsWaterJumpEnabled = waterJumpStatus;
    } 
    public bool IsWaterJumpEnabled()
    {
        return mIsWaterJumpEnabled;
    }
    #endregion
    #region Is jump / fall trigger


    /// <summary>
    /// Checks member variables (from input) and the `mGround.IsGrounded` grounded status.
    /// </summary>
    /// <param name="isGroundedOverridden">Pass 'true' to bypass mGround check, purpose is for bounce 
    /// on trap##, which bounces when currently airborne, but squash is still in progress.</param>
    public bool isJumpTriggered(bool isGroundedOverridden = false)
    {
        // A jump needs three things: the button held since its press, the press not already used
        // by a jump, and the press made no more than InputPreJumpToleranceTime ago.
        bool isInputTime = mInputIsJumpKeptPressed && mLastSuccessfulJumpOriginPressedID != mLogic.InputStore.Jump.InputPressedID
            && InputPreJumpToleranceTime >= mLogic.InputStore.Jump.TimeSinceLastPressedDown;
        // Any one of these allows it: water jump, grounded, the caller's override, or the
        // post-fall grace window.
        bool retVal = isInputTime && (mIsWaterJumpEnabled || mGround.IsGrounded || isGroundedOverridden || postFallGraceIsJumpAllowable());
        if (Inspect.IsJumpTriggeredLoggingEnabled)
        {
        }
        return retVal;
    }
    /// <summary>
    /// When in the air, this will return true if ground distancd is further than a specified distance.
    /// </summary>
    public bool isFallTriggered()
    {
        // Both conditions are required, so a short drop under
        // HeightAboveGroundBeforeFallConsidered never counts as a fall.
        return (!mGround.IsGrounded && mGround.HeightAboveGround > HeightAboveGroundBeforeFallConsidered);
    }
    #endregion
    #region Multi-Jump - Start

    
    private float CalculateJumpSpeed ()
    {
        // The out parameter also refreshes mBoostAgainstGravityCurrent for this jump's boosted
        // fixed steps.
        float maxInitVelocity = PlayerJumpUtils.CalculateInitialVelocity(mCurrentJumpStats, mHeightScalar, mMotion.MotionY.GetGravity(), out mBoostAgainstGravityCurrent);   
        if (Inspect.IsLoggingJumpHeightCalculation)
        {
        }

        // 1. Alter the value based on the acceleration / deceleration amount for the first frame of the jump (mostly correct)
        // after tested on physics jump with boost
        float direct = maxInitVelocity - Time.fixedDeltaTime * mMotion.MotionY.GetGravity() * 0.5f; 

        // This takes off half a fixed step of gravity to allow for the first step. If GetGravity
        // is negative it raises the speed; for example, -20 with a 0.02 s step adds 0.2.
        return direct;
    }
    public void StartJump(Vector3 jumpDirection, bool isBasedOnPlayerInput = true)
    {
        // 0. Input
        if (isBasedOnPlayerInput)
            mLastSuccessfulJumpOriginPressedID = mLogic.InputStore.Jump.InputPressedID;

        // 1. Prepare
        mPreviousJumpStats = mCurrentJumpStats;
        // The scalar is reset on every jump so that a surface's scalar never carries over to a
        // jump from somewhere else.
        mHeightScalar = 1;
        if (mObjectSurfaceTracker.SurfaceMovementSettings != null)
        {
            ObjectSurfaceMovementSettings mSettings = mObjectSurfaceTracker.SurfaceMovementSettings;
            if (mSettings.OnJumpFromStatusEffect != null)
                mLogic.MyStatusEffects.ApplyStatusEffect(mSettings.OnJumpFromStatusEffect, true);
            mHeightScalar = mObjectSurfaceTracker.SurfaceMovementSettings.JumpHeightScalar;
        }

        // This runs before the jump velocity is applied, so the ground state already knows the
        // player has jumped.
        mGround.SetPlayerJumped();

        // 3. Start boosting recording (and decide on physics vs motion mode)
        mWithBoostMinCountdown = mCurrentJumpStats.WithBoostMinDuration;
        // Only a WithBoostMinDuration of exactly zero starts unboosted. Any other value, negative
        // included, starts boosted.
        bool isBoostableNow = mWithBoostMinCountdown != 0;
        SetJumpMode(isBoostableNow ?  PhysicsJumpModes.JumpActiveBoosted : PhysicsJumpModes.JumpActiveUnboosted);

        // 4. Calc the velocity - either use the dev setting, or the calculated amount
        JumpSpeed = CalculateJumpSpeed();

        // 6. Apply the jump behaviour
        mJumpDirection = jumpDirection;
        // Only the current Y velocity is cancelled, so jump height does not depend on earlier
        // vertical speed. X and Z velocity carry through, plus any horizontal part of
        // jumpDirection times JumpSpeed.
        Vector3 currVel = new Vector3(0, mVelocityCache.GetVelocityY(), 0); // nothing for y!
        Vector3 jumpVelocity = (jumpDirection) * JumpSpeed - currVel;
        // The base horizontal velocity is added along world X whatever jumpDirection is.
        jumpVelocity.x += mCurrentJumpStats.HorizontalBaseVelocity;

        if (Inspect.IsLoggingJumpVelocityOrigins)
        {
        }
        mVelocityCache.AddToVelocity(jumpVelocity, "jumpStart");

        // 7. Do velocity boost for the horizontal acceleration
        mIsPerformingHorizontalBoost = (mCurrentJumpStats.HorizontalBoostAcceleration != 0);
                
            
        if (Inspect.isJumpSimulationEnabled)
        {            
        }
        // The event is dispatched after the velocity is applied, so listeners see the jump already
        // under way.
        EventDispatcher<PlayerJumpEvent>.Dispatch();

        if (Inspect.isDrawingJumpPointTrailVelocityAddedPoint)
            drawJumpVelocityAddedPoint();

        if (Inspect.IsLoggingMaxJumpHeight)
            heightCheckStart();
    }
    public void StartJump(bool isBasedOnPlayerInput = true)
    {
        StartJump(Vector3.up, isBasedOnPlayerInput);        
    }
    #endregion
    #region Multi-Jump - during and end boosting state

    
    /// <summary>
    /// This can be used to kill jump boost before UP jump is canceled by key released (i.e. 'coyote' jump).
    /// The boost stops; it still jumps and falls, but as though the boost was never present.
    /// </summary>
    public void StopJumpBoost()
    {
        // This only steps down from boosted. Calling it while not jumping does nothing.
        if (mPhysicsJumpMode == PhysicsJumpModes.JumpActiveBoosted)
            SetJumpMode(PhysicsJumpModes.JumpActiveUnboosted);
    }
    public void ReenableBoost()
    {
        // This only steps back up from unboosted, so it can never start a jump from NotJumping.
        if (mPhysicsJumpMode == PhysicsJumpModes.JumpActiveUnboosted)
            SetJumpMode(PhysicsJumpModes.JumpActiveBoosted);

    }
    /// <summary>
    /// Should be used instead of check on the 'PhysicsJumpModes.JumpActiveBoosted' for a more
    /// general test (so can include potentially other modes).
    /// </summary>
    public bool IsBoosting()
    {
        return mPhysicsJumpMode == PhysicsJumpModes.JumpActiveBoosted;
    }
    public bool IsBoostingMinDurationActive()
    {
        return IsBoosting() && mWithBoostMinCountdown > 0;
    }
    #endregion
    #region Multi-Jump - Stop

    
    public bool IsJumping()
    {
        return !(mPhysicsJumpMode == PhysicsJumpModes.NotJumping || mPhysicsJumpMode == PhysicsJumpModes.None);
    }
    public void StopJump()
    {
        // Stats are restored only on the first stop. A repeated StopJump leaves stats set since
        // then untouched.
        if (mPhysicsJumpMode != PhysicsJumpModes.NotJumping)
        {
            SetJumpMode(PhysicsJumpModes.NotJumping);
            SetStats(mPreviousJumpStats);
        }
    }

    
    /// <summary>
    /// The switch has no effect; only the assignment below changes state.
    /// </summary>
    private void SetJumpMode(PhysicsJumpModes newJumpMode)
    {
        switch (newJumpMode)
        {
            case PhysicsJumpModes.None: break;
            case PhysicsJumpModes.NotJumping: break;
            case PhysicsJumpModes.JumpActiveBoosted: 
                break;
            case PhysicsJumpModes.JumpActiveUnboosted: 
                break;
        }
        mPhysicsJumpMode = newJumpMode;
    }
    #endregion


    #region Max height attained - debug

    
    private void heightCheckStart()
    {
        Inspect.maxY = Inspect.originalY = mRigidbody.position.y;
        // The small offset means the jump counts as rising only once it passes the start height,
        // so a jump that never rises keeps tracking.
        Inspect.maxY += 0.001f; // a little bit so it must reach a point

        Inspect.isTrackingJumpHeight = true;
        Inspect.isLimitExceededAtLeastOnce = false;
        Inspect.countLimitNotExceeded = 0;
    }
    private void heightCheckFixedUpdate()
    {
        if (!Inspect.isTrackingJumpHeight)
            return;

        Vector3 pos = mRigidbody.position;
        if (pos.y > Inspect.maxY)
        {
            Inspect.maxY = mRigidbody.position.y;
            Inspect.isLimitExceededAtLeastOnce = true;
            Inspect.countLimitNotExceeded = 0;
        }
        else if (Inspect.isLimitExceededAtLeastOnce)
        {
            Inspect.countLimitNotExceeded++;
            // Tracking stops after six fixed steps in a row without a new maximum, counted only
            // once the jump has risen.
            if (Inspect.countLimitNotExceeded > 5)
                Inspect.isTrackingJumpHeight = false;
        }            
    }
    #endregion
    #region Utility - movement


    private Color jumpTrailGetColor()
    {
        // Colour order: green when grounded, orange when only the grace window allows a jump, and
        // red otherwise.
        if (mGround.IsGrounded)
            return Color.green;
        else if (postFallGraceIsJumpAllowable())
            return DevColours.Orange;
        else
            return Color.red;
    }
    private Color colorFade(Color colour, float amount)
    {
        // An amount of 1 gives the full colour and 0 gives black. For example, 0.6 gives 60% of
        // the colour.
        return Color.Lerp(Color.black, colour, amount);
    }

    private Vector3 GetJumpTrailOrigin ()
    {
        // This falls back to the rigidbody transform when no trail origin is assigned.
        if (JumpTrailOrigin != null)
            return JumpTrailOrigin.position;
        else
            return mRigidbody.transform.position;
    }
    #endregion
    #region Utility - Debug via rendering
    
    private void drawJumpTrailFixedUpdate()
    {
        Vector3 mOrigin = GetJumpTrailOrigin();
        Color mJumpTrailColor = colorFade(jumpTrailGetColor(), 0.6f);

        if (Inspect.isDrawingJumpPointTrailCapsule)
        {
        }
        if (Inspect.isDrawingJumpPointTrailGroundLine)
        {
        }
        if (Inspect.isDrawingJumpPointTrailVelocity)
        {
            Vector3 velocity = mVelocityCache.GetVelocity() * Time.fixedDeltaTime;
        }
    }
    private void drawJumpTrailUpdate()
    {
        Color mJumpTrailColor = colorFade(jumpTrailGetColor(), 1f);

        if (Inspect.isDrawingJumpPointTrailCapsule)
        {
        }

        if (Inspect.isDrawingJumpPointTrailGroundLine)
        {
        }
    }
    private void drawJumpPressedPoint()
    {        
    }
    private void drawJumpVelocityAddedPoint()
    {                
    }
    #endregion
}
