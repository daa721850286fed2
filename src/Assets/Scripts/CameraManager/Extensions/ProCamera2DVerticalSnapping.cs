/*
 * Pulls the camera up toward its target by registering with ProCamera2D as a position delta
 * changer in Awake and removing itself in OnDestroy. Each AdjustDelta call measures how far the
 * target sits above the camera and may blend part of that gap into the delta. A snap needs a
 * grounded or wall-stuck player, a window with height, and a camera that is not top-bounded. With
 * ApplyWhenGrounded off, a snap also needs an earlier spell in the air.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

[RequireComponent(typeof(ProCamera2DCameraWindow))]
public class ProCamera2DVerticalSnapping : BasePC2D, IPositionDeltaChanger
{
    [Tooltip("This indicates if the camera should be snapped when the character is walking or running")]
    public bool ApplyWhenGrounded = true;

    [Tooltip("This determines how fast the camera snaps to the bottom of the camera window")]
    public float SnapStrength = 5f;

    private PlayerLogic mPlayer;
    private ProCamera2DCameraWindow mWindow;
    private bool mWasInTheAir;

#region PC2D Inherited Members


    private int _pdcOrder = 5000;

    public int PDCOrder
    {
        get { return _pdcOrder; }
        set { _pdcOrder = value; }
    }

#endregion

    protected override void Awake()
    {
        base.Awake();

        ProCamera2D.AddPositionDeltaChanger(this);
        mWindow = GetComponent<ProCamera2DCameraWindow>();
    }

    private void Start()
    {
        mPlayer = PlayerManager.instance.GetPlayer(0);
    }

    protected override void OnDestroy()
    {
        ProCamera2D.RemovePositionDeltaChanger(this);

        base.OnDestroy();
    }

    public Vector3 AdjustDelta(float deltaTime, Vector3 originalDelta)
    {
        if (!enabled || CameraManager.Instance.ShakeManager.IsActive() || !mPlayer)
        {
            return originalDelta;
        }

        var yDif = GetWindowTargetYDif();

        if (HasToSnap(yDif))
        {
            // The Lerp weight is SnapStrength times frame time: with 5 and 0.02 s it is 0.1, so a
            // gap of 2 adds 0.2 units upward this frame. Lerp clamps the weight at 1.
            return Vector3.Lerp(originalDelta, originalDelta + (Vector3.up * yDif), SnapStrength * Time.deltaTime);
        }

        // mWasInTheAir changes only on frames that do not snap, so after landing the snap keeps
        // running until the gap closes, and only then does being grounded clear the flag.
        if (!ApplyWhenGrounded)
        {
            if (mPlayer.Ground.IsGrounded)
            {
                mWasInTheAir = false;
            }
            else
            {
                mWasInTheAir = true;
            }
        }

        return originalDelta;
    }

    private bool HasToSnap(float yDiff)
    {
        return yDiff > Mathf.Epsilon &&
               (mPlayer.Ground.IsGrounded || mPlayer.StateLogic.GetState() == mPlayer.States.State2DWallStuck) &&
               mWindow.CameraWindowRect.height > 0 && !ProCamera2D.IsCameraPositionTopBounded &&
               (ApplyWhenGrounded || !ApplyWhenGrounded && mWasInTheAir);
    }

    private float GetWindowTargetYDif()
    {
        var targetPos = ProCamera2D.GetTargetPos();
        return targetPos.y - ProCamera2D.transform.position.y;
    }
}
