/*
 * Reads a starting value for a tween type and applies per-tick offsets, either to a Transform's
 * local values or through a RigidbodyMover. Position and rotation are read in world space, scale
 * is read locally, and any other type reads as zero.
 */
using UnityEngine;

public static class SimpleTweenerHelpers
{
    public static Vector3 GetStartValue(Transform transform, SimpleTweenerType TweenerType)
    {
        switch( TweenerType )
        {
            case SimpleTweenerType.Position:
            {
                return transform.position;
            }
            case SimpleTweenerType.Rotation:
            {
                return transform.eulerAngles;
            }
            case SimpleTweenerType.Scale:
            {
                return transform.localScale;
            }
        }
        return Vector3.zero;
    }

    public static void AddValue( RigidbodyMover rigidbodyMover, SimpleTweenerType TweenerType, Vector3 displacement )
    {
        // Scale has no case here, so scale offsets have no effect through a mover.
        switch( TweenerType )
        {
            case SimpleTweenerType.Position:
                rigidbodyMover.AddToPosition( displacement );
                break;
            case SimpleTweenerType.Rotation:
                // The offset is treated as Euler degrees and turned into a rotation before it is
                // handed to the mover.
                rigidbodyMover.AddToRotation( Quaternion.Euler( displacement ) );
                break;
        }
    }

    public static void AddValue( Transform transform, SimpleTweenerType TweenerType, Vector3 displacement )
    {
        // Offsets are added component by component to local values. A type outside these three
        // changes nothing.
        switch( TweenerType )
        {
            case SimpleTweenerType.Position:
                transform.localPosition += displacement;
                break;
            case SimpleTweenerType.Rotation:
                transform.localEulerAngles += displacement;
                break;
            case SimpleTweenerType.Scale:
                transform.localScale += displacement;
                break;
        }
    }
}
