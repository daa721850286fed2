/*
 * Drives a see-through silhouette on the Yooka and Laylee models when scenery blocks the camera's
 * view of them. About every UpdateInterval seconds, CheckPlayerOcclusion casts a ray from each
 * check point to the current player camera and turns the share of blocked rays into a target
 * opacity. Update then eases the current opacity toward that target and writes one minus the
 * result to the four renderers' shared materials.
 */
using UnityEngine;

public class PlayerHighlighter : MonoBehaviour
{
    private const float UpdateInterval = 0.2f;

    [SerializeField]
    private float SilhouetteMaxOpacity = 1.0f;

    [SerializeField]
    private LayerMask OccludersMask;

    [SerializeField]
    private Renderer YookaBodyRenderer;

    [SerializeField]
    private Renderer YookaEyesRenderer;

    [SerializeField]
    private Renderer LayleeBodyRenderer;

    [SerializeField]
    private Renderer LayleeEyesRenderer;

    [SerializeField]
    private Transform[] OcclusionCheckPoints;

    private float mCurrentPlayerShapeOpacity = 1.0f;
    private float mTargetPlayerShapeOpacity = 1.0f;
    /// <summary>
    /// Starts at zero, so the first Update with a positive frame time runs the occlusion check at
    /// once.
    /// </summary>
    private float mTimePassed = 0.0f;
    private int mSilhouetteOpacityID = Shader.PropertyToID("_SilhouetteOpacity");
    private const float OpacityThreshold = 0.005f;

    private void CheckPlayerOcclusion()
    {
        Vector3 cameraPosition = CameraManager.Instance.CurrentPlayerCamera.transform.position;
        float occludersFound = 0f;

        for (int i = 0; i < OcclusionCheckPoints.Length; i++)
        {
            Transform testPoint = OcclusionCheckPoints[i];
            Vector3 difference = cameraPosition - testPoint.position;

            bool hitSomething = Physics.Raycast(testPoint.position, difference, difference.magnitude, OccludersMask);

            if (hitSomething)
            {
                occludersFound++;
            }
        }

        // Share of blocked check points scaled by the maximum: with 3 of 4 rays blocked and
        // SilhouetteMaxOpacity at 1.0, the target is 0.75.
        mTargetPlayerShapeOpacity = (occludersFound / OcclusionCheckPoints.Length) * SilhouetteMaxOpacity;
    }

    private void Update()
    {
        mTimePassed -= Time.deltaTime;
        if (mTimePassed < 0.0f)
        {
            CheckPlayerOcclusion();
            mTimePassed = UpdateInterval;
        }
        // Once the current opacity is within OpacityThreshold of the target, the easing and the
        // material writes stop until the target changes.
        if (Mathf.Abs(mCurrentPlayerShapeOpacity - mTargetPlayerShapeOpacity) > OpacityThreshold)
        {
            // Moves 5% of the remaining gap each frame; going from 0 toward 0.75, the first step
            // gives 0.0375.
            mCurrentPlayerShapeOpacity = Mathf.Lerp(mCurrentPlayerShapeOpacity, mTargetPlayerShapeOpacity, 0.05f);

            float inverseOpacity = (1.0f - mCurrentPlayerShapeOpacity);
            // Writes to the shared material, so the change reaches every renderer that uses that
            // material asset; an eased opacity of 0.75 sends 0.25 to the shader.
            YookaBodyRenderer.sharedMaterial.SetFloat(mSilhouetteOpacityID, inverseOpacity);
            YookaEyesRenderer.sharedMaterial.SetFloat(mSilhouetteOpacityID, inverseOpacity);
            LayleeBodyRenderer.sharedMaterial.SetFloat(mSilhouetteOpacityID, inverseOpacity);
            LayleeEyesRenderer.sharedMaterial.SetFloat(mSilhouetteOpacityID, inverseOpacity);
        }
    }
}
