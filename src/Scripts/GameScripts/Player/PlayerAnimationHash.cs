/*
 * Holds the player's animator state and parameter identifiers as static PlayerAnimationHashItem
 * fields that the whole program reads, each built from a name string and, for most states, a layer
 * from AnimatorLayers. The fields are filled at two different times. Those with inline
 * initializers near the end are created by C# static initialization the first time the type is
 * touched. The larger group declared at the top stays null until a caller creates an instance and
 * runs MyStart. MyStart writes only static fields and raises isInitialised last, so later calls
 * return at once and all instances share one set of items.
 */
using UnityEngine;

/// <summary>
/// This class does not derive from MonoBehaviour, so Unity never calls MyStart on its own; code
/// elsewhere must construct an instance and call it explicitly. The instance holds no fields of its
/// own and exists only as the way to reach MyStart.
/// </summary>
public class PlayerAnimationHash
{
    /// <summary>
    /// Shared guard for MyStart; it starts false as the static default and MyStart sets it only
    /// after every assignment has run. It is public, so setting it back to false lets the next
    /// MyStart replace each item it builds with a new object, while references already copied
    /// elsewhere keep pointing at the old ones.
    /// </summary>
    public static bool isInitialised;

    /// <summary>
    /// Lower and upper bounds, 0.01 and 10.0, with Low kept below Top. As const values they are
    /// copied into each caller when that caller is compiled, so a change reaches callers only once
    /// they are rebuilt.
    /// </summary>
    public const float BlendTreeSpeedScaleThresholdLow = 0.01f;
    public const float BlendTreeSpeedScaleThresholdTop = 10.0f;

    /// <summary>
    /// Every member has an explicit value and the sequence has gaps: 2 and 8 are absent. A new
    /// member written without a value would take the previous value plus one, so a member added
    /// after YLThrowNetting would become 11, and one added after YLEat would collide with
    /// YLEatJawOverride at 6.
    /// </summary>
    public enum AnimatorLayers
    {
        /// <summary>
        /// Index 0 is the layer used for nearly all 2D and 3D states below, including the later
        /// Laylee states built by field initializers.
        /// </summary>
        Base_Layer = 0,
        /// <summary>
        /// Its value 1 equals the bare literal passed when LayerYLSquash is built in MyStart, so
        /// changing this value would not move that item with it.
        /// </summary>
        YLSquash = 1,
        /// <summary>
        /// Shared by both the 2D and 3D ThrowOverrideNone states, which tell the two items apart
        /// only by name.
        /// </summary>
        YLThrow = 3,
        YLOverride = 4,
        YLEat = 5,
        YLEatJawOverride = 6,
        YLLook = 7,
        /// <summary>
        /// The rope and netting layers each carry their own "2DThrowOverrideNone" item. The same
        /// name built with a different layer gives a separate object per layer.
        /// </summary>
        YLThrowRope = 9,
        YLThrowNetting = 10,
    }

    /// <summary>
    /// These state fields are declared without initializers, so they hold null until something
    /// assigns them.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorStateBasicAttack;
    public static PlayerAnimationHashItem AnimatorStateReversedBasicAttack;
    public static PlayerAnimationHashItem AnimatorStateComboAttack;
    public static PlayerAnimationHashItem AnimatorStateSwimUpToSurface;

    // 2D STATES
    public static PlayerAnimationHashItem AnimatorState2DIdleDefault;
    /// <summary>
    /// Each 2D state field below is assigned in MyStart with a Base_Layer item. The string it is
    /// built from does not always match the field name, so search by the string when tracing a
    /// state into the animator.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DMotionDefaultBT;
    public static PlayerAnimationHashItem AnimatorState2DMotionIntoFromIdle;
    public static PlayerAnimationHashItem AnimatorState2DMotionIntoRunFastFromIdle;
    public static PlayerAnimationHashItem AnimatorState2DMotionTurnWalk;
    public static PlayerAnimationHashItem AnimatorState2DMotionTurnRun;
    public static PlayerAnimationHashItem AnimatorState2DMotionCarry;
    public static PlayerAnimationHashItem AnimatorState2DMotionSkidLoop;
    public static PlayerAnimationHashItem AnimatorState2DIdleCarry;
    /// <summary>
    /// MyStart binds this field to "2DJumpStart", not to a name containing "JumpDefault".
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DJumpDefault;
    public static PlayerAnimationHashItem AnimatorState2DJumpFromRoll;
    public static PlayerAnimationHashItem AnimatorState2DJumpBounceOffUnboosted;
    public static PlayerAnimationHashItem AnimatorState2DJumpCarry;
    public static PlayerAnimationHashItem AnimatorState2DJumpLand;
    public static PlayerAnimationHashItem AnimatorState2DKnockback;
    public static PlayerAnimationHashItem AnimatorState2DFall;
    public static PlayerAnimationHashItem AnimatorState2DFallCarry;
    public static PlayerAnimationHashItem AnimatorState2DGroundPoundInto;
    public static PlayerAnimationHashItem AnimatorState2DGroundPoundRebound;
    public static PlayerAnimationHashItem AnimatorState2DGroundPoundReboundCharged;
    public static PlayerAnimationHashItem AnimatorState2DSwimUnderwaterIdle;
    public static PlayerAnimationHashItem AnimatorState2DSwimUnderwaterMotion;
    public static PlayerAnimationHashItem AnimatorState2DSwimUnderwaterInto;
    public static PlayerAnimationHashItem AnimatorState2DSwimUnderwaterIntoFromGP;
    public static PlayerAnimationHashItem AnimatorState2DSwimUnderwaterTurn180;
    public static PlayerAnimationHashItem AnimatorState2DSwimUnderwaterGoUpright;
    public static PlayerAnimationHashItem AnimatorState2DSwimUnderwaterBoost;
    public static PlayerAnimationHashItem AnimatorState2DDiveIntoWater;
    public static PlayerAnimationHashItem AnimatorState2DBasicAttack;
    public static PlayerAnimationHashItem AnimatorState2DPickup;
    public static PlayerAnimationHashItem AnimatorState2DThrow;
    public static PlayerAnimationHashItem AnimatorState2DThrowUp;
    public static PlayerAnimationHashItem AnimatorState2DJumpBounceOff;
    public static PlayerAnimationHashItem AnimatorState2DCrouch;
    public static PlayerAnimationHashItem AnimatorState2DCrouchCarry;
    public static PlayerAnimationHashItem AnimatorState2DCrouchIdle;
    /// <summary>
    /// Built from "2DNettingIntro" in MyStart, so the name contains no "Motion".
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DNettingMotion;
    public static PlayerAnimationHashItem AnimatorState2DStickyWall;
    public static PlayerAnimationHashItem AnimatorState2DSwingingRopeInto;
    public static PlayerAnimationHashItem AnimatorState2DSwingingRopeIdle;
    public static PlayerAnimationHashItem AnimatorState2DSwingingRopeClimbUp;
    public static PlayerAnimationHashItem AnimatorState2DSwingingRopeSlideDown;
    public static PlayerAnimationHashItem AnimatorState2DZipwireJumpToGrindAbove;
    public static PlayerAnimationHashItem AnimatorState2DZipwireJumpToGrindBelow;
    public static PlayerAnimationHashItem AnimatorState2DRollAttack;
    public static PlayerAnimationHashItem AnimatorState2DRollRebound;
    public static PlayerAnimationHashItem AnimatorState2DDead;
    public static PlayerAnimationHashItem AnimatorState2DSwimUnderwaterDie;
    public static PlayerAnimationHashItem AnimatorState2DGrappleCannonStationary;
    public static PlayerAnimationHashItem AnimatorState2DGrappleCannonFire;
    public static PlayerAnimationHashItem AnimatorState2DGrappleCannonSpin;
    public static PlayerAnimationHashItem AnimatorState2DSlideToStop;
    public static PlayerAnimationHashItem AnimatorState2DFreefall;
    public static PlayerAnimationHashItem AnimatorState2DWallLean;
    public static PlayerAnimationHashItem AnimatorState2DTwirlJump;
    public static PlayerAnimationHashItem AnimatorState2DMegaTwirlJumpInto;
    public static PlayerAnimationHashItem AnimatorState2DMegaTwirlJumpAttacking;
    public static PlayerAnimationHashItem AnimatorState2DSwimShallowWater;
    public static PlayerAnimationHashItem AnimatorState2DJumpSticky;
    public static PlayerAnimationHashItem AnimatorState2DSuperSonar;
    public static PlayerAnimationHashItem AnimatorState2DJumpStuck;
    public static PlayerAnimationHashItem AnimatorState2DStickyWallJump;
    public static PlayerAnimationHashItem AnimatorState2DMotionSticky;
    /// <summary>
    /// Assigned on the YLThrow layer in MyStart, not on Base_Layer like the fields around it.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DThrowOverrideNone;
    public static PlayerAnimationHashItem AnimatorState2DMotionSkidTurn;

    // 3D ANIM
    public static PlayerAnimationHashItem AnimatorState3DIdleDefault;
    public static PlayerAnimationHashItem AnimatorState3DPickup;
    public static PlayerAnimationHashItem AnimatorState3DMotionCarry;
    public static PlayerAnimationHashItem AnimatorState3DIdleCarry;
    public static PlayerAnimationHashItem AnimatorState3DMotionDefaultBT;
    public static PlayerAnimationHashItem AnimatorState3DMotionSkidLoop;
    public static PlayerAnimationHashItem AnimatorState3DJump;
    public static PlayerAnimationHashItem AnimatorState3DJumpBounceOff;
    public static PlayerAnimationHashItem AnimatorState3DFall;
    public static PlayerAnimationHashItem AnimatorState3DGroundPoundInto;
    public static PlayerAnimationHashItem AnimatorState3DFallStun;
    public static PlayerAnimationHashItem AnimatorState3DSwimSurfaceIdle;
    public static PlayerAnimationHashItem AnimatorState3DSwimSurfaceMotion;
    public static PlayerAnimationHashItem AnimatorState3DSwimSurfaceBoost;
    public static PlayerAnimationHashItem AnimatorState3DPushPullBT;
    public static PlayerAnimationHashItem AnimatorState3DRollAttack;
    public static PlayerAnimationHashItem AnimatorState3DRollRebound;
    public static PlayerAnimationHashItem AnimatorState3DBasicAttack;
    public static PlayerAnimationHashItem AnimatorState3DIceIdleFirstTimeOnIce;
    public static PlayerAnimationHashItem AnimatorState3DIceIdleFromIceJump;
    public static PlayerAnimationHashItem AnimatorState3DInWindTunnel;
    public static PlayerAnimationHashItem AnimatorState3DKnockback;
    public static PlayerAnimationHashItem AnimatorState3DJumpIntoInk;
    /// <summary>
    /// Shares the YLThrow layer with AnimatorState2DThrowOverrideNone and differs from it only by
    /// the "3D" prefix in its name.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState3DThrowOverrideNone;


    /// <summary>
    /// MyStart places this item on YLEat and the jaw item on YLEatJawOverride, which are separate
    /// layer indices, 5 and 6.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorStateEatDefault;
    public static PlayerAnimationHashItem AnimatorStateEatJawDefault;

    // YL SQUASH
    public static PlayerAnimationHashItem AnimatorStateYLSquashOverlay;
    /// <summary>
    /// The field names here are used exactly as spelled. This item sits on YLEat and the next on
    /// YLEatJawOverride, matching the two default eat states above.
    /// </summary>
    public static PlayerAnimationHashItem AmimatorStateEatOverlayEndPose;
    public static PlayerAnimationHashItem AmimatorStateEatJawOverrideEndPose;




    // Parameters  

    public static PlayerAnimationHashItem ParameterWalkBlend;
    public static PlayerAnimationHashItem ParameterRunBlend;
    public static PlayerAnimationHashItem ParameterWalkToRunBlend;
    public static PlayerAnimationHashItem ParameterJumpBlend;
    public static PlayerAnimationHashItem ParameterLandToBasicTBlend;
    public static PlayerAnimationHashItem ParameterLandRunBlend;
    public static PlayerAnimationHashItem ParameterIsConversing;

    // 2DSTATES
    public static PlayerAnimationHashItem Parameter2DInStateIdle;
    public static PlayerAnimationHashItem Parameter2DMotionDefaultBTBlend;
    public static PlayerAnimationHashItem Parameter2DMotionSprintBTBlend;
    public static PlayerAnimationHashItem Parameter2DMotionBTBlend;
    public static PlayerAnimationHashItem Parameter2DSwingingRopeClimbDirection;
    public static PlayerAnimationHashItem Parameter2DSwimUnderwaterBTSpeed;
    public static PlayerAnimationHashItem Parameter2DSwimUnderwaterBTVerticalDirection;
    public static PlayerAnimationHashItem ParameterIsEarlyExit;
    public static PlayerAnimationHashItem Parameter2DSwingingRopeIsIntoEnded;
    public static PlayerAnimationHashItem Parameter2DNettingMotionX;
    public static PlayerAnimationHashItem Parameter2DNettingMotionY;
    public static PlayerAnimationHashItem Parameter2DNettingIdle;
    public static PlayerAnimationHashItem ParameterZipwireTransitionTrigger;
    public static PlayerAnimationHashItem Parameter2DMirrorDirectionBTBlend;
    public static PlayerAnimationHashItem Parameter2DMirrorDirectionTurnBTBlend;
    public static PlayerAnimationHashItem Parameter2DTurnSpeedMultiplier;
    public static PlayerAnimationHashItem Parameter2DJumpFromRollGraceCountdown;
    public static PlayerAnimationHashItem Parameter2DOnStickyWall;

    // 3D STATES
    public static PlayerAnimationHashItem Parameter3DInStateIdle;
    public static PlayerAnimationHashItem Parameter3DMotionDefaultBTBlend;
    public static PlayerAnimationHashItem Parameter3DMotionSprintBTBlend;
    public static PlayerAnimationHashItem Parameter3DPushPullMotionX;
    public static PlayerAnimationHashItem Parameter3DPushPullMotionY;
    public static PlayerAnimationHashItem Parameter3DIceLayleePullMotionTrigger;
    public static PlayerAnimationHashItem Parameter3DIceLayleePullJumpTrigger;
    public static PlayerAnimationHashItem Parameter3DIceLayleePullIntoIsActiveAnimatorFlag;
    public static PlayerAnimationHashItem Parameter3DIceIdleIsActiveAnimatorFlag;
    public static PlayerAnimationHashItem Parameter3DIceLayleePullJumpIsActiveAnimatorFlag;
    public static PlayerAnimationHashItem Parameter3DIceLayleePullRecoverIsActiveGameFlag;
    public static PlayerAnimationHashItem Parameter3DIceYLIsMovingShortDistanceGameFlag;
    public static PlayerAnimationHashItem Parameter3DIceFirstTimeOnIceTrigger;
    /// <summary>
    /// Assigned in MyStart with the other 3D parameters, although its string names a 2D fall
    /// trigger.
    /// </summary>
    public static PlayerAnimationHashItem ParameterState2DFallTrigger;



    /// <summary>
    /// Six separate parameters, bound in MyStart to "SpeedMultiplier" and then "SpeedMultiplier2"
    /// through "SpeedMultiplier6", so each can be set on its own.
    /// </summary>
    public static PlayerAnimationHashItem ParameterSpeedMultiplier;
    public static PlayerAnimationHashItem ParameterSpeedMultiplier2;
    public static PlayerAnimationHashItem ParameterSpeedMultiplier3;
    public static PlayerAnimationHashItem ParameterSpeedMultiplier4;
    public static PlayerAnimationHashItem ParameterSpeedMultiplier5;
    public static PlayerAnimationHashItem ParameterSpeedMultiplier6;

    public static PlayerAnimationHashItem ParameterBounceOffChainCount;

    public static PlayerAnimationHashItem ParameterGroundPoundChargedIsEnabled;

    /// <summary>
    /// These fields are bound to strings that begin with "SubState". The "ParameterAnimation" part
    /// of the field name is not in the animator name.
    /// </summary>
    public static PlayerAnimationHashItem ParameterAnimationSubStateGroundPound;
    public static PlayerAnimationHashItem ParameterAnimationSubStateCrouch;
    public static PlayerAnimationHashItem ParameterAnimationSubStateRollAttack;
    public static PlayerAnimationHashItem ParameterAnimationSubStateSwimUnderwater;
    public static PlayerAnimationHashItem ParameterAnimationSubStateMotion;
    public static PlayerAnimationHashItem ParameterAnimationSubStateFreefall;
    public static PlayerAnimationHashItem ParameterAnimationSubStateJumpBounceOff;
    public static PlayerAnimationHashItem ParameterAnimationSubStateIdle;
    public static PlayerAnimationHashItem ParameterAnimationSubStateSwingingRope;
    public static PlayerAnimationHashItem ParameterAnimationSubStateOverride;

    /// <summary>
    /// Three ground pound flags built from name only, alongside
    /// ParameterGroundPoundChargedIsEnabled.
    /// </summary>
    public static PlayerAnimationHashItem ParameterGroundPoundYLDropCommonIsActiveAnimatorFlag;
    public static PlayerAnimationHashItem ParameterGroundPoundChoseStandardGPAnimatorFlag;
    public static PlayerAnimationHashItem ParameterGroundPoundChoseChargedGPAnimatorFlag;


    /// Animation Layers

    public static PlayerAnimationHashItem LayerYLSquash;


    /// Event Hooks (deprecated)

    public static PlayerAnimationHashItem EventEnd_deprecated;
    public static PlayerAnimationHashItem Event1PermaFlag_deprecated;
    public static PlayerAnimationHashItem Event1Flag_deprecated;


    /// <summary>
    /// Builds every top-group item in one pass: first the layer item, then the Base_Layer states,
    /// then the overlay states on the squash, throw and eat layers, then all parameters and event
    /// hooks. Only the first call while isInitialised is false does any work. The fields with
    /// inline initializers are never touched here, since type initialization has already created
    /// them before this method can run.
    /// </summary>
    public void MyStart()
    {
        // Early exit keeps items created by an earlier call in place, so references the rest of
        // the game already copied stay valid.
        if (isInitialised)
        {
            return;
        }

        // LAYERS
        LayerYLSquash = new PlayerAnimationHashItem(1, "YLSquash");


        // 2D STATES
        AnimatorState2DIdleDefault = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DIdleDefault");
        AnimatorState2DIdleCarry = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DIdleCarry");
        AnimatorState2DMotionDefaultBT = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionDefaultBT");
        AnimatorState2DMotionIntoFromIdle = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionIntoFromIdle");
        AnimatorState2DMotionIntoRunFastFromIdle = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionIntoRunFastFromIdle");
        AnimatorState2DMotionTurnWalk = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionTurnWalk");
        AnimatorState2DMotionTurnRun = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionTurnRun");
        AnimatorState2DMotionCarry = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionCarry");
        AnimatorState2DMotionSkidLoop = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionSkidLoop");
        // Field and string differ here: JumpDefault maps to "2DJumpStart" and JumpCarry maps to
        // "2DJumpStartCarry".
        AnimatorState2DJumpDefault = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DJumpStart");
        AnimatorState2DJumpFromRoll = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DJumpFromRoll");
        AnimatorState2DJumpBounceOffUnboosted = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DJumpBounceOffUnboosted");
        AnimatorState2DJumpCarry = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DJumpStartCarry");
        AnimatorState2DJumpLand = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DJumpLand");
        AnimatorState2DFall = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DFall");
        AnimatorState2DFallCarry = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DFallCarry");
        AnimatorState2DGroundPoundInto = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DGroundPoundInto");
        AnimatorState2DGroundPoundRebound = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DGroundPoundRebound");
        AnimatorState2DGroundPoundReboundCharged = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DGroundPoundReboundCharged");
        AnimatorState2DSwimUnderwaterIdle = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwimUnderwaterIdle");
        AnimatorState2DSwimUnderwaterMotion = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwimUnderwaterMotion");
        AnimatorState2DSwimUnderwaterInto = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwimUnderwaterInto");
        AnimatorState2DSwimUnderwaterIntoFromGP = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwimUnderwaterIntoFromGP");
        AnimatorState2DSwimUnderwaterTurn180 = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwimUnderwaterTurn180");
        AnimatorState2DSwimUnderwaterGoUpright = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwimUnderwaterGoUpright");
        AnimatorState2DSwimUnderwaterBoost = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwimUnderwaterBoost");
        AnimatorState2DDiveIntoWater = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DDiveIntoWater");
        AnimatorState2DBasicAttack = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DBasicAttack");
        AnimatorState2DPickup = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DPickup");
        AnimatorState2DThrow = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DThrow");
        AnimatorState2DThrowUp = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DThrowUp");
        AnimatorState2DJumpBounceOff = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DJumpBounceOff");
        // Crouch maps to "2DCrouchInto" and CrouchCarry to "2DCrouchIntoCarry", while CrouchIdle
        // keeps its own name.
        AnimatorState2DCrouch = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DCrouchInto");
        AnimatorState2DCrouchCarry = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DCrouchIntoCarry");
        AnimatorState2DCrouchIdle = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DCrouchIdle");
        AnimatorState2DNettingMotion = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DNettingIntro");
        AnimatorState2DStickyWall = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DStickyWall");
        AnimatorState2DSwingingRopeInto = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwingingRopeInto");
        AnimatorState2DSwingingRopeIdle = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwingingRopeIdle");
        AnimatorState2DSwingingRopeClimbUp = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwingingRopeClimbUp");
        AnimatorState2DSwingingRopeSlideDown = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwingingRopeSlideDown");
        AnimatorState2DZipwireJumpToGrindAbove = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DZipwireJumpToGrindAbove");
        AnimatorState2DZipwireJumpToGrindBelow = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DZipwireJumpToGrindBelow");
        AnimatorState2DRollAttack = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DRollAttack");
        AnimatorState2DRollRebound = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DRollRebound");
        // Dead and SwimUnderwaterDie map to names ending in "Start": "2DDeadStart" and
        // "2DSwimUnderwaterDieStart".
        AnimatorState2DDead = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DDeadStart");
        AnimatorState2DSwimUnderwaterDie = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSwimUnderwaterDieStart");
        AnimatorState2DGrappleCannonStationary = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DGrappleCannonStationary");
        AnimatorState2DGrappleCannonFire = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DGrappleCannonFire");
        AnimatorState2DGrappleCannonSpin = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DGrappleCannonSpin");
        AnimatorState2DSlideToStop = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSlideToStop");
        AnimatorState2DFreefall = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DFreefall");
        AnimatorState2DWallLean = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DWallLean");
        AnimatorState2DTwirlJump = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DTwirlJump");
        AnimatorState2DMegaTwirlJumpInto = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMegaTwirlJumpInto");
        AnimatorState2DMegaTwirlJumpAttacking = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMegaTwirlJumpAttacking");
        AnimatorState2DKnockback = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSlideToStop");
        AnimatorState2DSwimShallowWater = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DSwimSurfaceMotion");
        AnimatorState2DJumpSticky = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DJumpSticky");
        AnimatorState2DSuperSonar = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DSuperSonar");
        AnimatorState2DJumpStuck = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DJumpStuck");
        AnimatorState2DStickyWallJump = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DStickyWallJump");
        AnimatorState2DMotionSticky = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionSticky");
        AnimatorState2DMotionSkidTurn = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DMotionSkidTurn");

        // 3D STATES
        AnimatorState3DIdleDefault = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DIdleDefault");
        AnimatorState3DMotionDefaultBT = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DMotionDefaultBT");
        // The SkidLoop field is built from "3DMotionSkidInto", and InWindTunnel below is built
        // from "3DInWindTunnelMotion".
        AnimatorState3DMotionSkidLoop = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DMotionSkidInto");
        AnimatorState3DJump = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DJumpStart");
        AnimatorState3DJumpBounceOff = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DJumpBounceOff");
        AnimatorState3DFall = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DFall");
        AnimatorState3DGroundPoundInto = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DGroundPoundInto");
        AnimatorState3DFallStun = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DFallStun");
        AnimatorState3DSwimSurfaceIdle = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DSwimSurfaceIdle");
        AnimatorState3DSwimSurfaceMotion = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DSwimSurfaceMotion");
        AnimatorState3DSwimSurfaceBoost = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DSwimSurfaceBoost");
        AnimatorState3DPushPullBT = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DPushPullBT");
        AnimatorState3DRollAttack = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DRollAttack");
        AnimatorState3DRollRebound = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DRollRebound");
        AnimatorState3DBasicAttack = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DBasicAttack");
        AnimatorState3DPickup = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DPickup");
        AnimatorState3DMotionCarry = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DMotionCarry");
        AnimatorState3DIdleCarry = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DIdleCarry");
        AnimatorState3DIceIdleFirstTimeOnIce = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DIceIdleFirstTimeOnIce");
        AnimatorState3DIceIdleFromIceJump = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DIceIdleFromIceJump");
        AnimatorState3DInWindTunnel = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DInWindTunnelMotion");
        AnimatorState3DKnockback = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DKnockback");
        AnimatorState3DJumpIntoInk = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "3DJumpInkInto");
        // The first item here not on Base_Layer; from this point the states use the overlay layers
        // squash, throw and eat.
        AnimatorStateYLSquashOverlay = new PlayerAnimationHashItem(AnimatorLayers.YLSquash, "YLSquashOverlay");

        // The 2D and 3D items share the YLThrow layer and differ only in name.
        AnimatorState2DThrowOverrideNone = new PlayerAnimationHashItem(AnimatorLayers.YLThrow, "2DThrowOverrideNone");
        AnimatorState3DThrowOverrideNone = new PlayerAnimationHashItem(AnimatorLayers.YLThrow, "3DThrowOverrideNone");


        // Each eat layer gets a default state and an end pose state, two on YLEat and two on
        // YLEatJawOverride.
        AnimatorStateEatDefault = new PlayerAnimationHashItem(AnimatorLayers.YLEat, "EatDefault");
        AmimatorStateEatOverlayEndPose = new PlayerAnimationHashItem(AnimatorLayers.YLEat, "EatOverlayEndPose");
        AnimatorStateEatJawDefault = new PlayerAnimationHashItem(AnimatorLayers.YLEatJawOverride, "EatJawDefault");
        AmimatorStateEatJawOverrideEndPose = new PlayerAnimationHashItem(AnimatorLayers.YLEatJawOverride, "EatJawOverrideEndPose");



        // Parameters 
        ParameterWalkBlend = new PlayerAnimationHashItem("WalkBlend");
        ParameterRunBlend = new PlayerAnimationHashItem("RunBlend");
        ParameterWalkToRunBlend = new PlayerAnimationHashItem("WalkToRunBlend");
        ParameterJumpBlend = new PlayerAnimationHashItem("JumpBlend");
        ParameterLandToBasicTBlend = new PlayerAnimationHashItem("LandToBasicTBlend");
        ParameterLandRunBlend = new PlayerAnimationHashItem("LandRunBlend");
        ParameterIsConversing = new PlayerAnimationHashItem("IsConversing");

        // 2DSTATES
        Parameter2DInStateIdle = new PlayerAnimationHashItem("2DInStateIdle");
        Parameter2DMotionDefaultBTBlend = new PlayerAnimationHashItem("2DMotionDefaultBTBlend");
        Parameter2DMotionSprintBTBlend = new PlayerAnimationHashItem("2DMotionSprintBTBlend");
        Parameter2DMotionBTBlend = new PlayerAnimationHashItem("2DMotionBTBlend");
        Parameter2DSwingingRopeClimbDirection = new PlayerAnimationHashItem("2DSwingingRopeClimbDirection");
        Parameter2DSwingingRopeIsIntoEnded = new PlayerAnimationHashItem("2DSwingingRopeIsIntoEnded");
        // The strings carry "Speed-" and "Direction-" prefixes that the field names lack, so a
        // search for the field name will not find the string.
        Parameter2DSwimUnderwaterBTSpeed = new PlayerAnimationHashItem("Speed-2DSwimUnderwaterBTSpeed");
        Parameter2DSwimUnderwaterBTVerticalDirection = new PlayerAnimationHashItem("Direction-2DSwimUnderwaterBTVerticalDirection");
        ParameterIsEarlyExit = new PlayerAnimationHashItem("IsEarlyExit");
        Parameter2DNettingMotionX = new PlayerAnimationHashItem("2DNettingMotionX");
        Parameter2DNettingMotionY = new PlayerAnimationHashItem("2DNettingMotionY");
        Parameter2DNettingIdle = new PlayerAnimationHashItem("2DNettingIdle");
        ParameterZipwireTransitionTrigger = new PlayerAnimationHashItem("ZipwireTransitionTrigger");
        Parameter2DMirrorDirectionBTBlend = new PlayerAnimationHashItem("2DMirrorDirectionBTBlend");
        Parameter2DMirrorDirectionTurnBTBlend = new PlayerAnimationHashItem("2DMirrorDirectionTurnBTBlend");
        Parameter2DTurnSpeedMultiplier = new PlayerAnimationHashItem("2DTurnSpeedMultiplier");
        Parameter2DOnStickyWall = new PlayerAnimationHashItem("2DOnStickyWall");

        // 3D STATES
        Parameter3DInStateIdle = new PlayerAnimationHashItem("3DInStateIdle");
        Parameter3DMotionDefaultBTBlend = new PlayerAnimationHashItem("3DMotionDefaultBTBlend");
        Parameter3DMotionSprintBTBlend = new PlayerAnimationHashItem("3DMotionSprintBTBlend");
        Parameter3DPushPullMotionX = new PlayerAnimationHashItem("3DPushPullMotionX");
        Parameter3DPushPullMotionY = new PlayerAnimationHashItem("3DPushPullMotionY");
        // The string has no "Motion" even though the field name does.
        Parameter3DIceLayleePullMotionTrigger = new PlayerAnimationHashItem("3DIceLayleePullTrigger");
        Parameter3DIceLayleePullJumpTrigger = new PlayerAnimationHashItem("3DIceLayleePullJumpTrigger");
        Parameter3DIceLayleePullIntoIsActiveAnimatorFlag = new PlayerAnimationHashItem("3DIceLayleePullIntoIsActiveAnimatorFlag");
        Parameter3DIceLayleePullJumpIsActiveAnimatorFlag = new PlayerAnimationHashItem("3DIceLayleePullJumpIsActiveAnimatorFlag");
        Parameter3DIceLayleePullRecoverIsActiveGameFlag = new PlayerAnimationHashItem("3DIceLayleePullRecoverIsActiveGameFlag");
        Parameter3DIceIdleIsActiveAnimatorFlag = new PlayerAnimationHashItem("3DIceIdleIsActiveAnimatorFlag");
        Parameter3DIceYLIsMovingShortDistanceGameFlag = new PlayerAnimationHashItem("3DIceYLIsMovingShortDistanceGameFlag");
        Parameter3DIceFirstTimeOnIceTrigger = new PlayerAnimationHashItem("3DIceFirstTimeOnIceTrigger");
        ParameterState2DFallTrigger = new PlayerAnimationHashItem("State2DFallTrigger");

        // Six distinct names give six independent parameters rather than one shared value.
        ParameterSpeedMultiplier = new PlayerAnimationHashItem("SpeedMultiplier");
        ParameterSpeedMultiplier2 = new PlayerAnimationHashItem("SpeedMultiplier2");
        ParameterSpeedMultiplier3 = new PlayerAnimationHashItem("SpeedMultiplier3");
        ParameterSpeedMultiplier4 = new PlayerAnimationHashItem("SpeedMultiplier4");
        ParameterSpeedMultiplier5 = new PlayerAnimationHashItem("SpeedMultiplier5");
        ParameterSpeedMultiplier6 = new PlayerAnimationHashItem("SpeedMultiplier6");

        ParameterBounceOffChainCount = new PlayerAnimationHashItem("BounceOffChainCount");

        ParameterGroundPoundChargedIsEnabled = new PlayerAnimationHashItem("GroundPoundChargedIsEnabled");

        ParameterGroundPoundYLDropCommonIsActiveAnimatorFlag = new PlayerAnimationHashItem("GroundPoundYLDropCommonIsActiveAnimatorFlag");
        ParameterGroundPoundChoseStandardGPAnimatorFlag = new PlayerAnimationHashItem("GroundPoundChoseStandardGPAnimatorFlag");
        ParameterGroundPoundChoseChargedGPAnimatorFlag = new PlayerAnimationHashItem("GroundPoundChoseChargedGPAnimatorFlag");

        // Each string keeps only the "SubState" part of the field name.
        ParameterAnimationSubStateGroundPound = new PlayerAnimationHashItem("SubStateGroundPound");
        ParameterAnimationSubStateCrouch = new PlayerAnimationHashItem("SubStateCrouch");
        ParameterAnimationSubStateRollAttack = new PlayerAnimationHashItem("SubStateRollAttack");
        ParameterAnimationSubStateSwimUnderwater = new PlayerAnimationHashItem("SubStateSwimUnderwater");
        ParameterAnimationSubStateMotion = new PlayerAnimationHashItem("SubStateMotion");
        ParameterAnimationSubStateFreefall = new PlayerAnimationHashItem("SubStateFreefall");
        ParameterAnimationSubStateJumpBounceOff = new PlayerAnimationHashItem("SubStateJumpBounceOff");
        ParameterAnimationSubStateIdle = new PlayerAnimationHashItem("SubStateIdle");
        ParameterAnimationSubStateSwingingRope = new PlayerAnimationHashItem("SubStateSwingingRope");
        ParameterAnimationSubStateOverride = new PlayerAnimationHashItem("SubStateOverride");


        // Event Hooks (deprecated)
        EventEnd_deprecated = new PlayerAnimationHashItem("End");
        Event1PermaFlag_deprecated = new PlayerAnimationHashItem("1PermaFlag");
        Event1Flag_deprecated = new PlayerAnimationHashItem("1Flag");





        // Set only after all assignments. If any constructor above throws, the flag stays false
        // and the next call starts over from the first assignment.
        isInitialised = true;
    }

    /// <summary>
    /// Unlike the fields above, this and the following items are created by static field
    /// initializers when the type is first used, so they exist whether or not MyStart ever runs.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DHitLayleeLeave = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DHitLayleeLeave");

    public static PlayerAnimationHashItem AnimatorState2DLayleeDetachedFly = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DLayleeDetachedFly");
    /// <summary>
    /// The LayleeThrow field is bound to "2DLayleeDetachedFly01", a different name from the
    /// DetachedFly item above it.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DLayleeThrow = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DLayleeDetachedFly01");

    public static PlayerAnimationHashItem AnimatorState2DLayleeReturn = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DLayleeReturn");
    public static PlayerAnimationHashItem AnimatorState2DLayleeReturnHighFive = new PlayerAnimationHashItem(AnimatorLayers.Base_Layer, "2DLayleeReturnHighFive");
    /// <summary>
    /// Static initializers run in text order, so this array captures the item built just above.
    /// Moving the array above that declaration would make it capture null. It currently holds one
    /// item; HighFive is not in it.
    /// </summary>
    public static PlayerAnimationHashItem[] AnimatorState2DLayleeReturnList = new PlayerAnimationHashItem[]{
        AnimatorState2DLayleeReturn
    };

    /// <summary>
    /// Built with the name-only form used by parameters, so it carries no layer even though it is a
    /// state.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DScrewThisInteraction = new PlayerAnimationHashItem("2DScrewThisInteraction");

    /// <summary>
    /// The rope layer gets its own forward, back and none states. The none item reuses the
    /// "2DThrowOverrideNone" name also used on YLThrow.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DThrowOverrideRope = new PlayerAnimationHashItem(AnimatorLayers.YLThrowRope, "2DThrowOverrideRope");
    public static PlayerAnimationHashItem AnimatorState2DThrowOverrideRopeBack = new PlayerAnimationHashItem(AnimatorLayers.YLThrowRope, "2DThrowOverrideRopeBack");
    public static PlayerAnimationHashItem AnimatorState2DThrowRopeOverrideNone = new PlayerAnimationHashItem(AnimatorLayers.YLThrowRope, "2DThrowOverrideNone");

    /// <summary>
    /// Netting overrides come in left, right and up, plus a none state on YLThrowNetting that uses
    /// the same shared "2DThrowOverrideNone" name.
    /// </summary>
    public static PlayerAnimationHashItem AnimatorState2DThrowOverrideNettingLeft = new PlayerAnimationHashItem(AnimatorLayers.YLThrowNetting, "2DThrowOverrideNettingLeft");
    public static PlayerAnimationHashItem AnimatorState2DThrowOverrideNettingRight = new PlayerAnimationHashItem(AnimatorLayers.YLThrowNetting, "2DThrowOverrideNettingRight");
    public static PlayerAnimationHashItem AnimatorState2DThrowOverrideNettingUp = new PlayerAnimationHashItem(AnimatorLayers.YLThrowNetting, "2DThrowOverrideNettingUp");
    public static PlayerAnimationHashItem AnimatorState2DThrowNettingOverrideNone = new PlayerAnimationHashItem(AnimatorLayers.YLThrowNetting, "2DThrowOverrideNone");

    /// <summary>
    /// Inline-initialized parameters, created at type initialization like the states above and not
    /// rebuilt by MyStart.
    /// </summary>
    public static PlayerAnimationHashItem Parameter2DTurnNormalizedTime = new PlayerAnimationHashItem("2DTurnNormalizedTime");
    public static PlayerAnimationHashItem Parameter2DMotionSkidTurnIsActiveAnimatorFlag = new PlayerAnimationHashItem("2DMotionSkidTurnIsActiveAnimatorFlag");

    /// <summary>
    /// Built from name only, like every parameter in this group.
    /// </summary>
    public static PlayerAnimationHashItem Parameter2DTwirlJumpAttackActive = new PlayerAnimationHashItem("2DTwirlJumpAttackActive");

    /// <summary>
    /// Trigger parameters for the 2D slip slope and motion states. Their "State2D" prefix matches
    /// ParameterState2DFallTrigger, which MyStart builds instead.
    /// </summary>
    public static PlayerAnimationHashItem ParameterState2DSlipSlopeTrigger = new PlayerAnimationHashItem("State2DSlipSlopeTrigger");
    public static PlayerAnimationHashItem ParameterState2DMotionTrigger = new PlayerAnimationHashItem("State2DMotionTrigger");

    /// <summary>
    /// Idle and ScrewThis triggers, built the same way as the two above.
    /// </summary>
    public static PlayerAnimationHashItem ParameterState2DIdleTrigger = new PlayerAnimationHashItem("State2DIdleTrigger");
    public static PlayerAnimationHashItem ParameterState2DScrewThisTrigger = new PlayerAnimationHashItem("State2DScrewThisTrigger");

    /// <summary>
    /// Two separate surface parameters, one for slippery and one for sticky.
    /// </summary>
    public static PlayerAnimationHashItem ParameterSurfaceIsSlippery = new PlayerAnimationHashItem("SurfaceIsSlippery");
    public static PlayerAnimationHashItem ParameterSurfaceIsSticky = new PlayerAnimationHashItem("SurfaceIsSticky");

    /// <summary>
    /// Acceleration and deceleration are separate parameters rather than one signed value.
    /// </summary>
    public static PlayerAnimationHashItem ParameterIsAccelerating = new PlayerAnimationHashItem("IsAccelerating");
    public static PlayerAnimationHashItem ParameterIsDecelerating = new PlayerAnimationHashItem("IsDecelerating");
    /// <summary>
    /// Speed values split by axis: Y for vertical and XZ for horizontal, with target and difference
    /// parameters alongside the current XZ speed.
    /// </summary>
    public static PlayerAnimationHashItem ParameterCurrentYSpeed = new PlayerAnimationHashItem("CurrentYSpeed");
    public static PlayerAnimationHashItem ParameterCurrentXZSpeed = new PlayerAnimationHashItem("CurrentXZSpeed");
    public static PlayerAnimationHashItem ParameterTargetXZSpeed = new PlayerAnimationHashItem("TargetXZSpeed");
    public static PlayerAnimationHashItem ParameterTargetCurrentXZSpeedDifference = new PlayerAnimationHashItem("TargetCurrentXZSpeedDifference");
    /// <summary>
    /// Further surface and motion values; each is bound to a name that matches its field without
    /// the "Parameter" prefix.
    /// </summary>
    public static PlayerAnimationHashItem ParameterForceVolumeForceDirection = new PlayerAnimationHashItem("ForceVolumeForceDirection");
    public static PlayerAnimationHashItem ParameterSurfaceSlipperiness = new PlayerAnimationHashItem("SurfaceSlipperiness");
    public static PlayerAnimationHashItem ParameterSlopeAngleBlend = new PlayerAnimationHashItem("SlopeAngleBlend");
    public static PlayerAnimationHashItem ParameterIsGrounded = new PlayerAnimationHashItem("IsGrounded");
    public static PlayerAnimationHashItem ParameterStickyGooDepth = new PlayerAnimationHashItem("StickyGooDepth");
    public static PlayerAnimationHashItem ParameterFreefallYBoost = new PlayerAnimationHashItem("FreefallYBoost");


    /// <summary>
    /// Last inline item, created at type initialization with the rest of this group.
    /// </summary>
    public static PlayerAnimationHashItem ParameterIsSwimBoostAttackActive = new PlayerAnimationHashItem("IsSwimBoostAttackActive");

}
