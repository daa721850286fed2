/*
 * Defines a per-surface asset of movement tuning values read while moving on that surface. It
 * holds scalars for speed, jump, entry velocity, ground pound rebound, acceleration and
 * deceleration, plus slip slope thresholds. Three override arrays, keyed by PlayerLerpSet,
 * substitute move lerps, rotate lerps or slope acceleration curves. Each lookup is a linear scan
 * that returns the first match. Move and rotate lookups return null when nothing matches, while
 * the slope lookup falls back to the default curve.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "ObjectSurfaceMovementSettings", menuName = "ObjectSurfaces/MovementSettings")]
public class ObjectSurfaceMovementSettings : ScriptableObject
{
    [Serializable]
    public class MoveLerpOverride
    {
        public PlayerLerpSet LerpSet;
        public PlayerLerpSet.LerpTypes LerpType;
        public MoveLerp MoveLerp;
    }

    [Serializable]
    public class RotateLerpOverride
    {
        public PlayerLerpSet LerpSet;
        public RotateLerp RotateLerp;
    }

    [Serializable]
    public class SlopeAccelerationOverride
    {
        public PlayerLerpSet LerpSet;
        [Tooltip("Lookup for an additional acceleration applied for the surface based on the slope angle")]
        public AnimationCurve AccelerationForAngleCurve;
    }

    public float JumpDelay;
    public float RollMaxSpeedLerpSmoothness;
    public StatusEffectData OnJumpFromStatusEffect;
    public AnimationCurve AccelerationForSlopeAngleCurve;
    [Tooltip("Use to tell anims how the player deceleration should be handled")]
    public SurfaceType SurfaceType;

    [Header("Auto Slide")]
    public bool EnterAutoSlide;
    
    // Value between 0-1 that represents how much max speed is reduced when on this surface
    [Range(0f, 1f)]
    public float MoveSpeedScalar = 1f;
    // Value between 0-1 that represents how much max speed boost is reduced when on this surface
    [Range(0f, 1f)]
    public float MaxSpeedBoostScalar = 1f;
    // Value between 0-1 that represents how much jump height is reduced when on this surface
    [Range(0f, 1f)]
    public float JumpHeightScalar = 1f;
    // Value between 0-1 that represents how much velocity is retained when first entering these surfaces
    [Range(0f, 1f)]
    public float VelocityScalarOnEnter = 1f;
    // Value between 0-1 that represents how much "down" velocity gets preserved on ground pound rebound on this surface
    [Range(0f, 1f)]
    public float GroundPoundReboundScalar = 1f;
    
    [Header("Acceleration Modifiers")]
    [Tooltip("Increases or reduces acceleration on this surface")]
    public float AccelerationScalar = 1.0f;
    [Tooltip("Increases or reduces deceleration on this surface")]
    public float DecelerationScalar = 1.0f;

    /// <summary>
    /// These default to empty arrays, so lookups on a new asset find no override.
    /// </summary>
    public MoveLerpOverride[]         MoveLerpOverrides = new MoveLerpOverride[] {};
    public RotateLerpOverride[]       RotateLerpOverrides = new RotateLerpOverride[] {};
    public SlopeAccelerationOverride[] SlopeAccelerationOverrides = new SlopeAccelerationOverride[] {};
    
    [Header("Slip Slope")]
    [Tooltip("Can enter slip slope at any velocity when the ground is at this angle")]
    public float SlipSlopeAngleTolerance = 180f;
    [Tooltip("Can enter slip slope at this velocity on any ground angle")]
    public float SlipSlopeMinSpeedTolerance = 100f;
    [Tooltip("Force you into slip slope at >= this angle")]
    public float ForceSlipSlopeAtAngle = 180f;

    public MoveLerp GetMoveLerpOverride(PlayerLerpSet lerpSet, PlayerLerpSet.LerpTypes lerpType)
    {
        // If several entries match, the earliest wins and later ones are ignored. A null result
        // means no override exists for that pair.
        for (int i = 0; i < MoveLerpOverrides.Length; ++i)
        {
            MoveLerpOverride moveLerpOverride = MoveLerpOverrides[i];
            if (moveLerpOverride.LerpSet == lerpSet && moveLerpOverride.LerpType == lerpType)
                return moveLerpOverride.MoveLerp;
        }
        return null;
    }
    
    public RotateLerp GetRotateLerpOverride(PlayerLerpSet lerpSet)
    {
        // Matches on LerpSet alone; returns null when no entry matches.
        for (int i = 0; i < RotateLerpOverrides.Length; ++i)
        {
            RotateLerpOverride rotateLerpOverride = RotateLerpOverrides[i];
            if (rotateLerpOverride.LerpSet == lerpSet)
                return rotateLerpOverride.RotateLerp;
        }
        return null;
    }

    public AnimationCurve GetSlopeAccelerationCurve(PlayerLerpSet lerpSet)
    {
        for (int i = 0; i < SlopeAccelerationOverrides.Length; ++i)
        {
            SlopeAccelerationOverride slopeAccelerationOverride = SlopeAccelerationOverrides[i];
            if (slopeAccelerationOverride.LerpSet == lerpSet)
                return slopeAccelerationOverride.AccelerationForAngleCurve;
        }
        // Unlike the other lookups, this never returns null on a miss; it returns the surface's
        // default curve, which may itself be unassigned.
        return AccelerationForSlopeAngleCurve;
    }

    /// <summary>
    /// The player is ignored here; the method is virtual so a subclass can vary the scalar.
    /// </summary>
    public virtual float GetGroundpoundReboundScalar(PlayerLogic player)
    {
        return GroundPoundReboundScalar;
    }
}
