/*
 * Groups the inspector debug switches for jump logging, jump trail drawing and a jump simulation;
 * it holds no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerJumpInspect
{
    public DevBool IsLoggingJumpVelocityOrigins;

    public DevBool isDrawingJumpPointTrailFixedUpdate = false;
    public DevBool isDrawingJumpPointTrailUpdate = false;
    public DevBool isDrawingJumpPointTrailPressedPoint = false;
    public DevBool isDrawingJumpPointTrailVelocityAddedPoint = false;
    public DevBool isDrawingJumpPointTrailGroundLine = false;
    public DevBool isDrawingJumpPointTrailCapsule = false;
    public DevBool isDrawingJumpPointTrailVelocity = false;

    [Space(10)]
    public DevBool isPostFallGraceLoggingEnabled = false ;

    public DevFloat DrawJumpPointTrailDuration = 10f;

    public DevBool IsJumpTriggeredLoggingEnabled = false;
    
    public DevBool IsLoggingJumpHeightCalculation = false;
    public DevBool IsLoggingMaxJumpHeight = false;
   
    public DevBool IsJumpHeldBoostDisabled = false;

    /// <summary>
    /// As its header says, the simulation covers only non-boosted jumps.
    /// </summary>
    [Header("Jump Simulation (only for non-boosted jumps)")]
    public DevBool isJumpSimulationEnabled = false;

    /// <summary>
    /// These five hold runtime state only; they are neither saved nor shown in the inspector.
    /// </summary>
    [NonSerialized, HideInInspector]
    public DevBool isTrackingJumpHeight = false;

    [NonSerialized, HideInInspector]
    public DevBool isLimitExceededAtLeastOnce = false;

    [NonSerialized, HideInInspector]
    public DevInt countLimitNotExceeded = 0;

    [NonSerialized, HideInInspector]
    public DevFloat maxY = 0;

    [NonSerialized, HideInInspector]
    public DevFloat originalY = 0;
}
