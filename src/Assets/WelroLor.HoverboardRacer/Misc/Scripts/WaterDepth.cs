/*
 * Classifies how deep an object sits below a water surface into ordered zones, using five depth
 * thresholds that are serialized fields. GetDepthZone maps a depth to a zone, and
 * GetDepthZoneDeltaY then measures how far past that zone's threshold the depth lies. Callers
 * compare zones by their integer values, so the enum order from shallow to deep matters.
 */
using UnityEngine;

[System.Serializable]
public class WaterDepth
{
    /// <summary>
    /// Values ascend from shallow to deep. WaterStateMonitor compares zones as integers, so
    /// reordering or renumbering them changes every depth comparison. Null, at 0, counts as
    /// shallower than every zone.
    /// </summary>
    public enum DepthZone : int 
    {
        Null = 0,
        AboveAwater = 1,
        Puddle = 2,
        Wading = 3,
        Paddling = 4,
        HalfSubmerged = 5,
        SwimUnder = 6,
    }

    /// <summary>
    /// Thresholds are in world units below the surface. GetDepthZone tests them deepest first, so
    /// they must stay in ascending order.
    /// </summary>
    public float DepthUntilAtPuddle = 0.1f;
    public float DepthUntilAtWading = 0.4f;
    public float DepthUntilAtPaddling = 0.95f;
    public float DepthUntilAtHalfSubmerged = 1.1f;
    public float DepthUntilAtSwimUnder = 1.75f;


    /// <summary>
    /// The tests use strict greater-than, so a depth exactly on a threshold falls into the
    /// shallower zone: 0.4 gives Puddle, not Wading, and 1.5 gives HalfSubmerged. Zero or negative
    /// depth gives AboveAwater.
    /// </summary>
    public DepthZone GetDepthZone(float depthUnderwaterY)
    {
        if (depthUnderwaterY > DepthUntilAtSwimUnder)
        {
            return DepthZone.SwimUnder;
        }
        if (depthUnderwaterY > DepthUntilAtHalfSubmerged)
        {
            return DepthZone.HalfSubmerged;
        }
        if (depthUnderwaterY > DepthUntilAtPaddling)
        {
            return DepthZone.Paddling;
        }
        if (depthUnderwaterY > DepthUntilAtWading)
        {
            return DepthZone.Wading;
        }
        if (depthUnderwaterY > DepthUntilAtPuddle)
        {
            return DepthZone.Puddle;
        }
        return DepthZone.AboveAwater;
    }

    /// <summary>
    /// Example: depth 1.5 in HalfSubmerged returns 1.5 - 1.1 = 0.4. AboveAwater and Null return the
    /// raw depth, and the final 0 is reached only for a value outside the enum.
    /// </summary>
    public float GetDepthZoneDeltaY(float depthUnderwater, DepthZone depthZone)
    {
        switch (depthZone)
        {
            case DepthZone.SwimUnder:
                return depthUnderwater - DepthUntilAtSwimUnder;
            case DepthZone.HalfSubmerged:
                return depthUnderwater - DepthUntilAtHalfSubmerged;
            case DepthZone.Paddling:
                return depthUnderwater - DepthUntilAtPaddling;
            case DepthZone.Wading:
                return depthUnderwater - DepthUntilAtWading;
            case DepthZone.Puddle:
                return depthUnderwater - DepthUntilAtPuddle;
            case DepthZone.AboveAwater:
                return depthUnderwater;
            case DepthZone.Null:
                return depthUnderwater;
        }
        return 0;
    }


    private void draw(Vector3 position, float deltaY, float radius, Color colour)
    {
        Vector3 pX = position + (new Vector3(0, deltaY, 0));
    }

    public void DevDrawDepths(Vector3 objectPosition, float depthUnderwaterY)
    {
        draw(objectPosition, DepthUntilAtPuddle, 0.13f, Color.blue);
        draw(objectPosition, DepthUntilAtWading, 0.16f, Color.blue);
        draw(objectPosition, DepthUntilAtPaddling, 0.19f, Color.cyan);
        draw(objectPosition, DepthUntilAtSwimUnder, 0.22f, Color.blue);

        Vector3 ptPaddling = objectPosition + new Vector3(0, DepthUntilAtPaddling, 0);
        Vector3 ptPlayer = objectPosition + new Vector3(0, depthUnderwaterY, 0);
        Color col = (ptPlayer - ptPaddling).y >= 0 ? Color.green : Color.red;
    }
}
