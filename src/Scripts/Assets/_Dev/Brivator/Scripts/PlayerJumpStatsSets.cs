/*
 * Holds the inspector-tuned jump settings: each named PlayerJumpStats entry describes one kind of
 * jump. PlayerJump uses L3DJump as its default, and PlayerJumpUtils turns an entry's two heights
 * into a launch speed and an upward boost. Copy overwrites one entry's seven fields with
 * another's. Blend writes a mix of two entries into a third.
 */
using UnityEngine;

[System.Serializable]
public class PlayerJumpStatsSets
{
	#region Definition

    
    /// <summary>
    /// This is a reference type, so assigning an entry shares that instance. Copy and Blend write
    /// into an existing instance instead of making a new one.
    /// </summary>
    [System.Serializable]
    public class PlayerJumpStats
    {
        /// <summary>Time in seconds to countdown from being grounded; if jump is pressed during this time, a jump will occur.
        /// This countdown starts from the last time grounded.</summary>
        [Header("Use heights to specify jumps")]
        public float InitDelay;

        [Header("Horizontal velocity boost")]
        [Tooltip("The initial velocity to apply at the start of the jump")]
        public float HorizontalBaseVelocity;
        /// <summary>
        /// PlayerJump enables horizontal boost at jump start only when this is non-zero. It then
        /// adds this times the frame delta to X velocity on each fixed step.
        /// </summary>
        public float HorizontalBoostAcceleration;
        /// <summary>
        /// This is a signed cap. Once X velocity has the same sign and reaches this magnitude, X
        /// velocity is set to this value and horizontal boost ends.
        /// </summary>
        public float HorizontalMaxBoostedVelocity;

        /// <summary>
        /// After scaling by the surface height scalar and clamping to at least 0.01, the launch
        /// speed is sqrt(2 * |gravity| * height). For example, with gravity 20 this default gives
        /// sqrt(82.88), about 9.10.
        /// </summary>
        [Tooltip("The fully non-boosted jump height (this will be consistent and should be exactly this height each time)")]
        public float HeightNoBoost = 2.072f;
        /// <summary>
        /// The upward boost is |gravity| minus |gravity| * HeightNoBoost / HeightWithBoost. With
        /// these defaults the ratio is about 0.50, so a gravity of 20 gets a boost of about 9.98.
        /// The net deceleration while boosted is therefore roughly half of gravity.
        /// </summary>
        [Tooltip("The fully boosted jump height (this will be consistent, but won't be exactly the height here, but will be close; however consistency is the more important factor)")]
        public float HeightWithBoost = 4.1364f;
        /// <summary>
        /// StartJump enters the boosted mode only when this is non-zero. While boosted, this
        /// countdown runs on each fixed step.
        /// </summary>
        [Tooltip("The boosted value is used for at least this duration; this allows the tap jump to give more consistent results. Note this means that when this value is non-zero, the 'HeightNoBoost' will never be achievable.")]
        public float WithBoostMinDuration = 0.16f;


        public void Copy(PlayerJumpStats other) {
            InitDelay = other.InitDelay;
            HeightNoBoost = other.HeightNoBoost;
            HeightWithBoost = other.HeightWithBoost;
            WithBoostMinDuration = other.WithBoostMinDuration;
            HorizontalBaseVelocity = other.HorizontalBaseVelocity;
            HorizontalBoostAcceleration = other.HorizontalBoostAcceleration;
            HorizontalMaxBoostedVelocity = other.HorizontalMaxBoostedVelocity;
        }


    }   
    #endregion
    #region Data

    [Header("--- BOUNCE - 2D ---")]
    [Tooltip("The default player jump velocity; the boost is applied if the jump button is held. So quickly tapping the button = no boost")]
    public PlayerJumpStats L2DJump;
    [Tooltip("When jumping (but not boosting) from being underwater")]
    public PlayerJumpStats L2DJumpFromUnderwater;
    [Tooltip("When boosting (but not jumping) from being underwater")]
    public PlayerJumpStats L2DBoostFromUnderwater;
    [Tooltip("When jumping from a static swinging rope, to be blended with L2DJump based on stick y input")]
    public PlayerJumpStats L2DJumpFromSwingingRopeStatic;
    [Tooltip("When jumping from a non static swinging rope, to be blended with L2DJump based on stick y input")]
    public PlayerJumpStats L2DJumpFromSwingingRopeNonStatic;
    [Tooltip("When jumping from a netting, to be blended with L2DJump based on stick y input")]
    public PlayerJumpStats L2DJumpFromNetting;
    [Tooltip("When jumping from wall stuck, to be blended with L2DJump based on stick y input")]
    public PlayerJumpStats L2DJumpFromWallStuck;

    [Header("    Bounce off")]
    public PlayerJumpBounceOffStats L2DDefaultBounceOff;


    [Space(10)]
    [Header("--- BOUNCE - 3D ---")]
    public PlayerJumpStats L3DJump;
    [Tooltip("When jumping from underwater")]
    public PlayerJumpStats L3DJumpFromUnderwater;

    [Header("    Bounce off")]
    public PlayerJumpBounceOffStats L3DDefaultBounceOff;


    [Space(20)]
    [Header("--- LEGACY --- (will be removed in time)")]
    [SerializeField]
    public PlayerJumpStats doubleJump;
    [SerializeField]
    public PlayerJumpStats crouchJump;
    [SerializeField]
    public PlayerJumpStats wheelRollJump;
    [SerializeField]
    public PlayerJumpStats flapFloat;
    [SerializeField]
    public PlayerJumpStats flapFloatSecondPress;

    [Header("Water surface")]
    [SerializeField]
    public PlayerJumpStats swimSurfaceJump;

    [Header("Underwater Buddy Bubble")]
    [SerializeField]
    public PlayerJumpStats fartBubbleJump;
    [SerializeField]
    public PlayerJumpStats fartBubbleDoubleJump;
    [SerializeField]
    public PlayerJumpStats fartBubbleCrouchJump;
    [SerializeField]
    public PlayerJumpStats fartBubbleFlapFloat;
    [SerializeField]
    public PlayerJumpStats fartBubbleFlapFloatSecondPress;
    

   

    [Header("Transformations")]
    [SerializeField]
    public PlayerJumpStats XFBushJump;
    #endregion
    #region Helpers


    /// <summary>
    /// Given any two sets, blend one to the other based on the blend amount.
    /// </summary>
    public static void Blend(PlayerJumpStats InputSetA, PlayerJumpStats InputSetB, PlayerJumpStats OutputSet, float blend)
    {
        // Every line reads only the field it writes, so OutputSet may be the same object as either
        // input.
        OutputSet.InitDelay = MoveMath.MapClamped(blend, 0, 1, InputSetA.InitDelay, InputSetB.InitDelay);

        OutputSet.HeightNoBoost = MoveMath.MapClamped(blend, 0, 1, InputSetA.HeightNoBoost, InputSetB.HeightNoBoost);
        OutputSet.HeightWithBoost = MoveMath.MapClamped(blend, 0, 1, InputSetA.HeightWithBoost, InputSetB.HeightWithBoost);

        OutputSet.HorizontalBaseVelocity = MoveMath.MapClamped(blend, 0, 1, InputSetA.HorizontalBaseVelocity, InputSetB.HorizontalBaseVelocity);
        OutputSet.HorizontalBoostAcceleration = MoveMath.MapClamped(blend, 0, 1, InputSetA.HorizontalBoostAcceleration, InputSetB.HorizontalBoostAcceleration);
        OutputSet.HorizontalMaxBoostedVelocity = MoveMath.MapClamped(blend, 0, 1, InputSetA.HorizontalMaxBoostedVelocity, InputSetB.HorizontalMaxBoostedVelocity);

        OutputSet.WithBoostMinDuration = MoveMath.MapClamped(blend, 0, 1, InputSetA.WithBoostMinDuration, InputSetB.WithBoostMinDuration);
    }
    #endregion
}
