/*
 * Each update, casts a ray between two scene transforms and records whether a solid, non-trigger
 * collider blocks it, so callers can ask whether room above the player is limited.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerHeadroom
{
    public DevBool IsDrawingEnabled;

    [Header("Raycast for headroom")]
    [Tooltip("These points are for the raycast to check if there is headroom for the player. If this ray hits anything there is insufficient headroom. (e.g. In which case the player won't exit crouch).")]
    public Transform HeadroomRaycastStart;
    public Transform HeadroomRaycastEnd;

    private PlayerGround mPlayerGround;
    private bool mIsAvailableHeadroomLimited;

    public void MyStart(PlayerGround playerGround)
    {
        // Must run before MyUpdate, which reads the cast layer mask from this ground object.
        mPlayerGround = playerGround;
        mIsAvailableHeadroomLimited = false;
    }

    public void MyUpdate()
    {
        // For headroom detection
        {
            // The ray covers exactly the segment from start to end: its direction is the offset
            // and its max distance is that offset's length.
            var start = HeadroomRaycastStart.position;
            var end = HeadroomRaycastEnd.position;
            var subtraction = end - start;
            var maxDistance = subtraction.magnitude;

            var ray = new Ray(origin: start, direction: subtraction);

            RaycastHit hit;

            mIsAvailableHeadroomLimited =
                Physics.Raycast
                ( ray
                , hitInfo: out hit
                , maxDistance: maxDistance
                ,  layerMask: mPlayerGround.GetCastLayerMask()
                , queryTriggerInteraction: QueryTriggerInteraction.Ignore
                );

            // Check if it was a one way platform
            if (mIsAvailableHeadroomLimited)
            {
                // Only the nearest hit is examined; if it belongs to a jump-through platform,
                // headroom counts as free.
                var playerJumpThrough = hit.transform.GetComponent<PlayerJumpThrough>();
                if (playerJumpThrough != null) 
                {
                    mIsAvailableHeadroomLimited = false;
                }
            }
        }
    }

    public bool IsAvailableHeadroomLimited()
    {
        return mIsAvailableHeadroomLimited;
    }
    
}
