/*
 * Each LateUpdate writes the tweened rotation as the local rotation of TransformToRotate, or of
 * its own transform when none is set.
 */
using UnityEngine;

public class FaceDirectionTransform : FaceDirection
{
    public Transform TransformToRotate;

    void Awake()
    {
    }

    void LateUpdate()
    {
        GetTransform().localRotation = TweenValue();
    }

    protected override Transform GetTransform()
    {
        if (TransformToRotate)
        {
            return TransformToRotate;
        }
        else
        {
            return transform;
        }
    }
}
