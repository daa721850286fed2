/*
 * Finds the water surface near a point by casting a ray straight down against the water layer. The
 * size of the search window depends on a two-state mode. Out of water it searches from 12 units
 * above to 21 below by default. Once a hit lies above the centre it switches to in-water mode, and
 * it switches back when a hit lies below the centre. MyStart must run before MyFixedUpdate,
 * because it allocates the hit buffer and the ray.
 */
using UnityEngine;
using System;


[Serializable()]
public class WaterTracker
{
    public enum Modes : int
    {
        OutOfWaterMeansSmallLocalSearch = 0,
        InWaterTrackingSurface
    }
    public Modes mode;
    

    private LayerMask mWaterLayerMask;

    /// <summary>
    /// Only two hits are kept per cast; any further water hits along the ray are dropped.
    /// </summary>
    private const int mRaycastHitResultsCount = 2;
    private RaycastHit[] mRaycastHitResults;
    private RaycastHit mRaycastHitSingleResult;

    private Ray mSearchRay;

    private Vector3 mTrackingPosition;
    private bool mWaterSurfaceFound;
    private GameObject mDeciderObject;

    public DevBool DevIsDrawingEnabled = true;

    [Header("For mode: Out of water, small local search", order = 0), Space(-10.0f, order = 1), Header("Intentionally set to 12 for ground pound into deep water", order = 2)]
    public float SearchDistanceAboveModeOutOfWater = 12.0f;
    public float SearchDistanceBelowModeOutOfWater = 21.0f;

    public float SearchDistanceAboveModeInWater = 8.0f;
    public float SearchDistanceBelowModeInWater = 10.0f;

    public bool IsSurfaceOnlyWater()
    {
        return false;
    }

    public bool ShouldDisableUnderwaterCameraEffect()
    {
        return false;
    }

    public bool IsFluidQuicksand()
    {
        return false;
    }

    public void MyStart(GameObject deciderObject)
    {
        mWaterLayerMask = Layers.LayerWater.Mask;
        mRaycastHitResults = new RaycastHit[mRaycastHitResultsCount];

        mSearchRay = new Ray();
        mSearchRay.direction = Vector3.down;

        mDeciderObject = deciderObject;

        setMode(Modes.OutOfWaterMeansSmallLocalSearch);
    }

    bool myPhysicsRaycast(float castAroundPositionY, float rayLength)
    {
        // With two hits, the one whose height is closest to the decider object's height is chosen,
        // because RaycastNonAlloc does not return hits sorted by distance.
        int hitCount = Physics.RaycastNonAlloc(mSearchRay, mRaycastHitResults, rayLength, mWaterLayerMask);

        if (hitCount == 0)
        {
            return false;
        }
        else if (hitCount == 1)
        {
            mRaycastHitSingleResult = mRaycastHitResults[0];
        }
        else
        {
            float depth0 = mRaycastHitResults[0].point.y - mDeciderObject.transform.position.y;
            float depth1 = mRaycastHitResults[1].point.y - mDeciderObject.transform.position.y;

            if (Mathf.Abs(depth0) < Mathf.Abs(depth1))
            {
                mRaycastHitSingleResult = mRaycastHitResults[0];
            }
            else
            {
                mRaycastHitSingleResult = mRaycastHitResults[1];
            }
        }

        return true;
    }

    bool waterCast(Vector3 position, float distanceAboveToStartRay, float distanceBelowToEndRay)
    {
        // The ray starts above the point and covers both distances. For centre y 0 out of water,
        // the origin is at y 12 and the length is 33, so the ray ends at y -21.
        mSearchRay.origin = new Vector3(position.x, position.y + distanceAboveToStartRay, position.z);

        bool foundWater = myPhysicsRaycast(position.y, distanceAboveToStartRay + distanceBelowToEndRay);

        if (foundWater)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the last hit point only if the most recent MyFixedUpdate found water. Otherwise the
    /// caller's fallback is copied out, so the caller can compare against it.
    /// </summary>
    public bool IsValidWaterSurfacePosition(out Vector3 surfacePosition, Vector3 surfacePositionToReturnWhenFailed)
    {
        if (mWaterSurfaceFound == true)
        {
            surfacePosition = mTrackingPosition;
            return true;
        }

        surfacePosition = surfacePositionToReturnWhenFailed;
        return false;
    }

    public void SetOutOfWater()
    {
        setMode(Modes.OutOfWaterMeansSmallLocalSearch);
    }

    public void SetInWater()
    {
        setMode(Modes.InWaterTrackingSurface);
    }

    /// <summary>
    /// mWaterSurfaceFound is overwritten on every call, so a missed cast makes the previously
    /// tracked point invalid for the caller.
    /// </summary>
    public void MyFixedUpdate(Vector3 centrePosition)
    {
        switch (mode)
        {
            case Modes.OutOfWaterMeansSmallLocalSearch:
                {
                    mWaterSurfaceFound = waterCast(centrePosition, SearchDistanceAboveModeOutOfWater, SearchDistanceBelowModeOutOfWater);

                    if (mWaterSurfaceFound)
                    {
                        mTrackingPosition = mRaycastHitSingleResult.point;

                        // A surface above the centre means the object is below water, so tracking
                        // switches to the in-water window.
                        if (mRaycastHitSingleResult.point.y > centrePosition.y)
                        {
                            setMode(Modes.InWaterTrackingSurface);
                        }
                    }
                }
                break;

            case Modes.InWaterTrackingSurface:
                {
                    mWaterSurfaceFound = waterCast(centrePosition, SearchDistanceAboveModeInWater, SearchDistanceBelowModeInWater);

                    if (mWaterSurfaceFound)
                    {
                        mTrackingPosition = mRaycastHitSingleResult.point;

                        // A surface below the centre means the object has risen out, so the larger
                        // out-of-water search resumes.
                        if (mRaycastHitSingleResult.point.y < centrePosition.y)
                        {

                            setMode(Modes.OutOfWaterMeansSmallLocalSearch);
                        }
                    }
                }
                break;
        }
    }
    void setMode(Modes newMode)
    {
        mode = newMode;
    }
}
