using UnityEngine;

/// <summary>
/// InterpolatedMesh interpolates its transform between the current and previous
///  positions.  An InterpolationController object takes care of the global interpolation
///  update and calls InterpolatedMesh.WillRenderObject.  Finally each interpolated object
///  stores its current transform into its transform data.
///  
/// DO NOT parent InterpolatedMesh objects.  The whole point of this class is to rectify the
///  Unity normal FixedUpdate() -> Update() architecture in which RigidbodyInterpolation is
///  not available.
///  
/// Also, add an InterpolatedMeshVisibility component to a game object's Visibility object.
///  The visibility object typically contains meshes, particle systems, and trails that need
///  to be interpolated even though they are not their own transforms.
/// </summary>
public class InterpolatedMesh : MonoBehaviour
{
    private class TransformData
    {
        public Vector3 Position;
        public Quaternion Rotation;
    }

    private int mTransformDataIndex;
    /// <summary>
    /// Two slots swapped by StoreTransform: mTransformDataIndex holds the latest physics pose, the
    /// other slot the one before it.
    /// </summary>
    private TransformData[] mTransformData = new TransformData[2];
    private Vector3 mOriginalLocalPosition;
    private Quaternion mOriginalLocalRotation;
    private bool mNeedToStoreTransform;
    private bool mVisible;


    // Unity Methods ---------------------------------------------------------------------------------------------------

    private void Awake()
    {
        mTransformData[0] = new TransformData();
        mTransformData[1] = new TransformData();

        mOriginalLocalPosition = transform.localPosition;
        mOriginalLocalRotation = transform.localRotation;
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Skipped while paused, so stored poses survive a pause.
        ForgetPreviousTransforms();
    }

    private void FixedUpdate()
    {
        // store transforms from previous frames before updating mode, or we'll store
        //  the non-moving frame each time
        if (mNeedToStoreTransform)
        {
            StoreTransform();
            mNeedToStoreTransform = false;
        }

        // make the mesh the same position as the model always (when in Fixed Update)
        TransformData transformData = mTransformData[mTransformDataIndex];
        // Snaps back to the latest uninterpolated pose so physics and gameplay continue from it,
        // not from a rendered blend.
        transform.position = transformData.Position;
        transform.rotation = transformData.Rotation;

        // Whatever moves the transform before the next Update or FixedUpdate is stored as the new
        // pose.
        mNeedToStoreTransform = true;
    }

    private void Update()
    {
        if (mNeedToStoreTransform)
        {
            StoreTransform();
            mNeedToStoreTransform = false;
        }

        // If the object went invisible during the last frame, stop updating
        if (!mVisible) { enabled = false; }
        // Cleared each frame; WillRenderObject sets it again when a camera renders this object.
        mVisible = false;
    }

    private void OnWillRenderObject()
    {
        WillRenderObject();
    }


    // Other Functions -------------------------------------------------------------------------------------------------

    public void WillRenderObject()
    {
        // We want to interpolate position (to enable unsynced game & physics rates)
        // Interpolation should only occur when the object will be rendered
        if (!mVisible)
        {
            // Only the first render call in a frame interpolates; later cameras find mVisible
            // already set.
            TransformData currentTransformData = mTransformData[mTransformDataIndex];
            TransformData previousTransformData = mTransformData[mTransformDataIndex == 0 ? 1 : 0];

            // Without a controller the factor stays 1, showing the latest pose unblended.
            float interpolationFactor = 1;
            if (DestroyableMonoBehaviourSingleton<InterpolationController>.exists)
            {
                interpolationFactor = DestroyableMonoBehaviourSingleton<InterpolationController>.instance.InterpolationFactor;
            }
            transform.position = Vector3.Lerp(previousTransformData.Position, currentTransformData.Position, interpolationFactor);
            transform.rotation = Quaternion.Slerp(previousTransformData.Rotation, currentTransformData.Rotation, interpolationFactor);

            mVisible = true;
            // Setting enabled on a disabled component runs OnEnable, which resets the pose and
            // both slots unless paused.
            enabled = true;
        }
    }

    // Stores position from last frame to old array after adjusting array index to current array
    private void StoreTransform()
    {
        mTransformDataIndex = mTransformDataIndex == 0 ? 1 : 0;
        TransformData transformData = mTransformData[mTransformDataIndex];

        transformData.Position = transform.position;
        transformData.Rotation = transform.rotation;
    }

    public void ForgetPreviousTransforms()
    {
        transform.localPosition = mOriginalLocalPosition;
        transform.localRotation = mOriginalLocalRotation;
        // Both slots hold the same pose, so interpolation shows no sweep from a stale one.
        mTransformData[0].Position = mTransformData[1].Position = transform.position;
        mTransformData[0].Rotation = mTransformData[1].Rotation = transform.rotation;
    }
}
