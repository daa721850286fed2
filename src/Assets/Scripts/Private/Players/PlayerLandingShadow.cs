/*
 * While the player is airborne, this shows a shadow mesh and stretches its projector according to
 * height above ground. While grounded, the mesh is hidden and the projector scale returns to one.
 */
using UnityEngine;

public class PlayerLandingShadow : MonoBehaviour
{
    public float HeightScaleMultiplier = 18.8f;
    public float HeightExtraAdd = 0.95f;
    public Transform ShadowProjector;
    public MoveMath.Map MapHeightAboveGroundToXZScale;

    private MeshRenderer mMeshRenderer;
    private PlayerGround mGround;

    void Awake()
    {
        mMeshRenderer = this.GetComponentWithAssert<MeshRenderer>();
    }

    /// <summary>
    /// Must be called before the shadow does anything; until then LateUpdate returns early.
    /// </summary>
    public void Configure(GameObject targetPlayer)
    {
        mGround = targetPlayer.GetComponentWithAssert<PlayerLogic>().Ground;
    }

    void LateUpdate()
    {
        if (mGround == null)
        {
            return;
        }

        Vector3 shadowScaleToSet = Vector3.one;
        if (mGround.IsGrounded)
        {
            mMeshRenderer.enabled = false;
        }
        else
        {
            mMeshRenderer.enabled = true;

            float heightAboveGround = mGround.HeightAboveGround;
            // Depth scale grows with height: at 3 units up it is (3 + 0.95) / 18.8 ≈ 0.21, and the
            // clamp caps it at 2 from about 36.65 units.
            float heightScaleValue = ((heightAboveGround + HeightExtraAdd) / HeightScaleMultiplier);
            float clampedHeightValue = Mathf.Clamp(heightScaleValue, 0.01f, 2.0f);

            float groundScale = MapHeightAboveGroundToXZScale.MapClamped(heightAboveGround);
            shadowScaleToSet = new Vector3(groundScale, groundScale, clampedHeightValue);
        }

        ShadowProjector.localScale = shadowScaleToSet;
    }
}
