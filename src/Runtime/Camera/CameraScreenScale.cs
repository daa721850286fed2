/*
 * Multiplies the camera's projection by the combined per-axis scale of all applied modifier
 * assets; for example, a negative x mirrors the image. The component enables itself only while
 * modifiers are applied. Before each cull it rebuilds the projection from the reset matrix, and
 * when the combined scale flips handedness it inverts GL culling for that render only.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraScreenScale : MonoBehaviour
{
    private Camera mCam;
    private List<CameraScreenScaleModifier> mScaleModifiers = new List<CameraScreenScaleModifier>();
    private bool mInvertCulling;
    private Vector3 mBakedScale = Vector3.one;

    private void Start()
    {
        mCam = this.GetComponentWithAssert<Camera>();
    }

    private void OnPreCull()
    {
        mCam.ResetWorldToCameraMatrix();
        mCam.ResetProjectionMatrix();
        // Resetting first keeps the scale from compounding across frames.
        mCam.projectionMatrix *= Matrix4x4.Scale(mBakedScale);
    }

    private void OnPreRender()
    {
        GL.invertCulling = mInvertCulling;
    }

    private void OnPostRender()
    {
        GL.invertCulling = false;
    }

    public void Apply(CameraScreenScaleModifier scaleModifier)
    {
        mScaleModifiers.Add(scaleModifier);

        enabled = true;
        UpdateScale();
    }

    /// <summary>
    /// Removes one occurrence, since Apply accepts the same modifier more than once; the last
    /// removal disables the component and restores the default matrices.
    /// </summary>
    public void Remove(CameraScreenScaleModifier scaleModifier)
    {
        if (mScaleModifiers.Remove(scaleModifier))
        {
            enabled = mScaleModifiers.Count > 0;
            UpdateScale();
            if (!enabled && mCam != null)
            {
                mCam.ResetWorldToCameraMatrix();
                mCam.ResetProjectionMatrix();
            }
        }
    }

    private void UpdateScale()
    {
        mBakedScale = Vector3.one;
        for (int i = 0; i < mScaleModifiers.Count; i++)
        {
            mBakedScale.Scale(mScaleModifiers[i].Scale);
        }
        // An odd number of negative axes reverses triangle winding: (-1,1,1) inverts culling,
        // while (-1,-1,1) does not.
        mInvertCulling = mBakedScale.x * mBakedScale.y * mBakedScale.z < 0;
    }
}
