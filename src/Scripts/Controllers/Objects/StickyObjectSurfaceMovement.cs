/*
 * Turns the inherited ground-pound rebound into a depth-dependent value by scaling it with a curve
 * sampled at the player's normalized sticky depth.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class StickyObjectSurfaceMovementSettings : ObjectSurfaceMovementSettings
{
    [Header("Fraction of the GroundPoundReboundScalar applied depending on sticky thickness")]
    public AnimationCurve GroundpoundScalarOnThickness;

    public override float GetGroundpoundReboundScalar(PlayerLogic player)
    {
        float normDepth = player.MyStickyAreaTracker.GetNormalizedStickyDepth();
        float depthScalar = GroundpoundScalarOnThickness.Evaluate(normDepth);
        // Example: a base scalar of 2 and a curve value of 0.5 give 1.
        return GroundPoundReboundScalar * depthScalar;
    }
}
