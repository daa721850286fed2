/*
 * Tracker whose Transform is assigned directly and returned unchanged, possibly null.
 */
using UnityEngine;

public class TransformTargetTracker : TargetTracker
{
    public Transform Target;

    public override Transform GetAsTransform()
    {
        return Target;
    }
}
