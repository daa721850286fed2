using UnityEngine;

/// <summary>
/// FitBoxColliderAxisToTransforms will fit a box collider aligned along a single world axis
///  to two transforms.  Additionally, the size of the collider along the fitted axis will be
///  the absolute difference between each transform along the same axis.
/// 
/// Example Usage: a sticker on a player that is swinging around.  Now its sticker tag will
///  extend in two directions based on the two transforms.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class FitBoxColliderAxisToTransforms : MonoBehaviour
{
    public enum AxisEnum : int
    {
        X,
        Y,
        Z
    }

    public AxisEnum WorldAxis;
    public Transform TransformA;
    public Transform TransformB;

    private BoxCollider mBoxCollider;


    // Properties ------------------------------------------------------------------------------------------------------

    private int WorldAxisIndex
    {
        // Enum values 0..2 map directly to Vector3 component indices.
        get { return (int)WorldAxis; }
    }


    // Unity Methods ---------------------------------------------------------------------------------------------------

    private void Awake()
    {
        mBoxCollider = this.GetComponentWithAssert<BoxCollider>();
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        UpdateColliderSize();
    }

    /// <summary>
    /// Refit every physics step so the collider tracks the moving transforms.
    /// </summary>
    private void FixedUpdate()
    {
        UpdateColliderSize();
    }


    // Other Methods ---------------------------------------------------------------------------------------------------

    private void UpdateColliderSize()
    {
        // world space center
        Vector3 worldCenter = transform.TransformPoint(mBoxCollider.center);
        // Midpoint of the two transforms on the chosen axis; the other axes keep the collider's
        // current world center. E.g. A.y=1 and B.y=4 give center y=2.5.
        worldCenter[WorldAxisIndex] = (TransformA.position[WorldAxisIndex] + TransformB.position[WorldAxisIndex]) * 0.5f;

        // set local center
        Vector3 newLocalCenter = transform.InverseTransformPoint(worldCenter);
        mBoxCollider.center = newLocalCenter;

        // set local size
        Vector3 worldSize = transform.TransformVector(mBoxCollider.size);
        // Span between the transforms, e.g. 3 for the values above.
        worldSize[WorldAxisIndex] = Mathf.Abs(TransformB.position[WorldAxisIndex] - TransformA.position[WorldAxisIndex]);

        Vector3 newLocalSize = transform.InverseTransformVector(worldSize);
        // Negative scale or rotation can flip the sign of converted components, so the size is
        // made positive.
        mBoxCollider.size = newLocalSize.Abs();
    }
}
