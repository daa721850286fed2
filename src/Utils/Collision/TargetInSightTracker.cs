/*
 * Answers whether a tracked target is visible from an origin. The target must be within range,
 * inside a cone around the origin's forward axis, and on the layer of the first collider a ray
 * toward it hits.
 */
using UnityEngine;

public class TargetInSightTracker : MonoBehaviour
{
    public static readonly float DefaultMaxDistance = 100.0f;

    public Transform TrackingOrigin;
    public TargetTracker Target;
    public LayerMask CheckingMask;
    public float MaxDistance = 10;
    public float VisionAngleDegrees = 180.0f;

    public bool IsInSight()
    {
        return CheckIsInSight( MaxDistance, CheckingMask );
    }

    public bool CheckIsInSight( float maxDistance, LayerMask mask )
    {
        var target = Target.GetAsTransform();

        if (!target)
        {
            return false;
        }

        // Squared distance is compared against maxDistance squared, avoiding a square root.
        if ( target.position.SquareDistance( TrackingOrigin.position ) > Mathf.Pow( maxDistance, 2 ) )
        {
            return false;
        }

        Vector3 directionToTarget = ( target.position - TrackingOrigin.position ).normalized;

        // Vector3.Angle returns 0 to 180, so this is the cone's half-angle and the default 180
        // never rejects.
        if ( Vector3.Angle( TrackingOrigin.forward, directionToTarget ) > VisionAngleDegrees )
        {
            return false;
        }

        // The target's layer is added so the ray can reach it; LayerMask is a struct, so the
        // caller's mask is unchanged.
        mask.value |= Layers.GetMaskForLayer( target.gameObject.layer );

        Ray RayUp = new Ray( TrackingOrigin.position, directionToTarget );
        RaycastHit raycastInfo;
        bool inSight = false;

        if ( Physics.Raycast( RayUp, out raycastInfo, maxDistance, mask, QueryTriggerInteraction.Ignore ) )
        {
            // Any collider on the target's layer counts as a sighting, since only layers are
            // compared.
            inSight = raycastInfo.collider.gameObject.layer == target.gameObject.layer;
        }

        return inSight;
    }
}
