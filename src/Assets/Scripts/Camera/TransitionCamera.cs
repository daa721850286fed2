using UnityEngine;

public class TransitionCamera : MonoBehaviour
{
    protected GameCamera mSourceCamera;
    private GameCamera mTargetCamera;

    public GameCamera TargetCamera
    {
        get { return mTargetCamera; }
    }

    public Vector3 CameraPosition { get; protected set; }
    public Quaternion CameraRotation { get; protected set; }
    public float CameraFOV { get; protected set; }
    public bool Orthographic { get; protected set; }
    public float OrthographicSize { get; protected set; }

    public virtual bool HasTransitionFinished
    {
        get { return true; }
    }

    public virtual void StartTransition(GameCamera sourceCamera, GameCamera targetCamera)
    {
        mSourceCamera = sourceCamera;
        mTargetCamera = targetCamera;
        CopyFrom(targetCamera);
    }

    public virtual void CameraLateUpdate()
    {
        CopyFrom(mTargetCamera);
    }

    protected void CopyFrom(GameCamera camera)
    {
        if (camera)
        {
            CameraPosition = camera.CameraPosition;
            CameraRotation = camera.CameraRotation;
            CameraFOV = camera.CameraFOV;
            Orthographic = camera.Orthographic;
            OrthographicSize = camera.OrthographicSize;
        }
    }
}
