using UnityEngine;

public class TransitionCameraInterpolate : TransitionCamera
{
    public float Duration = 1.0f;
    public AnimationCurve Curve = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    private float mElapsedTime;

    public override bool HasTransitionFinished
    {
        get { return mSourceCamera == null || mElapsedTime >= Duration; }
    }

    public override void StartTransition(GameCamera sourceCamera, GameCamera targetCamera)
    {
        base.StartTransition(sourceCamera, targetCamera);
        mElapsedTime = 0.0f;
        Interpolate();
    }

    public override void CameraLateUpdate()
    {
        mElapsedTime += Time.deltaTime;
        Interpolate();
    }

    private void Interpolate()
    {
        if (HasTransitionFinished)
        {
            CopyFrom(TargetCamera);
            return;
        }
        float t = Curve != null ? Curve.Evaluate(mElapsedTime / Duration) : mElapsedTime / Duration;
        GameCamera target = TargetCamera;
        CameraPosition = Vector3.Lerp(mSourceCamera.CameraPosition, target.CameraPosition, t);
        CameraRotation = Quaternion.Slerp(mSourceCamera.CameraRotation, target.CameraRotation, t);
        CameraFOV = Mathf.Lerp(mSourceCamera.CameraFOV, target.CameraFOV, t);
        Orthographic = t < 1.0f ? mSourceCamera.Orthographic : target.Orthographic;
        OrthographicSize = Mathf.Lerp(mSourceCamera.OrthographicSize, target.OrthographicSize, t);
    }
}
