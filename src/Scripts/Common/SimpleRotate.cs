/*
 * Applies the per-frame rotation from SimpleRotateBase in Update, about this object's local axes.
 */
using UnityEngine;

public class SimpleRotate : SimpleRotateBase
{
    protected override void Awake()
    {
        base.Awake();
    }

    private void Update()
    {
        Quaternion rotation = UpdatePosition();
        // Multiplying on the right applies the rotation in local space.
        transform.rotation *= rotation;
    }
}
