/*
 * Each frame, moves this object to a point along the line between two transforms, plus a fixed
 * world offset.
 */
using UnityEngine;

public class PlaceBetweenTransforms : MonoBehaviour
{
    public Transform Transform1;
    public Transform Transform2;

    [Range(0.0f, 1.0f)]
    public float NormalizedDistance;
    public Vector3 Offset;

    public void Update()
    {
        Vector3 midOffset = Transform2.position - Transform1.position;
        // With Transform1 at (0,0,0), Transform2 at (4,0,0), NormalizedDistance 0.5 and Offset
        // (0,1,0), this gives (2,1,0).
        transform.position = Transform1.position + ((midOffset * NormalizedDistance) + Offset);
    }
}
