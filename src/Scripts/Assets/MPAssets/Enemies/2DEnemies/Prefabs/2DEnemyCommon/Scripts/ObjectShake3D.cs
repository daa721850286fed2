/*
 * Rocks the object's rotation about Params.ShakeAxis for one second after enabling, scaled by a
 * strength curve, then disables itself.
 */
using UnityEngine;

public class ObjectShake : MonoBehaviour 
{
    public ObjectShakeParams Params;
    public ObjectShakePreset Preset;

	private float mCurrentProgress;
	private Quaternion mInitialRotation;

    protected virtual void OnEnable()
    {
        // While paused, enabling keeps the previous progress and start rotation.
        if (Singleton<PauseController>.instance.IsPaused)
        {
	        return;
        }

        if (Preset != null)
        {
            Params = Preset.Params;
        }

        mCurrentProgress = 0.0f;
        mInitialRotation = transform.rotation;
    }

    public void SetShakeAxis(Vector3 axis)
    {
        Params.ShakeAxis = axis;
    }

	void Update() 
	{
        mCurrentProgress += Time.deltaTime;

        const float progressScale = 1.0f;
        if (mCurrentProgress <= progressScale )
        {
            // For example, axis (0,0,1), max angle 10 and curve value 0.5 give 5 degrees about z,
            // applied on top of the rotation stored at enable.
            float angleStrength = Params.ShakeStrengthCurve.Evaluate(mCurrentProgress);
            Quaternion shakeRotation = 
                Quaternion.Euler(Params.ShakeAxis * 
                Params.ShakeMaxAngle * 
                angleStrength);
            transform.rotation = mInitialRotation * shakeRotation;
        }
        else
        {
            enabled = false;
        }
    }
}
