/*
 * Each LateUpdate, moves the object to its parent's position (world origin if it has no parent),
 * with Z replaced by ZPosition.
 */
using UnityEngine;

public class FixedZPosition : MonoBehaviour
{
    public float ZPosition;

    private void LateUpdate()
    {
        Vector3 position = (!base.transform.parent) ? Vector3.zero : base.transform.parent.position;
        position.z = ZPosition;
        base.transform.position = position;
    }
}
