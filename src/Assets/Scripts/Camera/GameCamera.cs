using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public TransitionCamera DefaultTransitionIn;
    public TransitionCamera DefaultTransitionOut;

    protected Camera mCameraComponent;

    private bool mIsCameraActive;

    public Vector3 CameraPosition { get; protected set; }
    public Quaternion CameraRotation { get; protected set; }
    public float CameraFOV { get; protected set; }
    public bool Orthographic { get; protected set; }
    public float OrthographicSize { get; protected set; }

    public bool IsCameraActive
    {
        get { return mIsCameraActive; }
    }

    public virtual void Awake()
    {
        mCameraComponent = GetComponent<Camera>();
        CameraFOV = 60.0f;
        OrthographicSize = 5.0f;
        if (mCameraComponent)
        {
            CameraFOV = mCameraComponent.fieldOfView;
            Orthographic = mCameraComponent.orthographic;
            OrthographicSize = mCameraComponent.orthographicSize;
        }
        UpdateFromTransform();
    }

    public virtual void ActivateCamera()
    {
        mIsCameraActive = true;
        UpdateFromTransform();
    }

    public virtual void DeactiveCamera()
    {
        mIsCameraActive = false;
    }

    public virtual void CameraUpdate()
    {
    }

    public virtual void CameraLateUpdate()
    {
        UpdateFromTransform();
    }

    private void UpdateFromTransform()
    {
        CameraPosition = transform.position;
        CameraRotation = transform.rotation;
    }
}
