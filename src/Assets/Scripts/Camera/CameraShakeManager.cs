/*
 * Plays one vertical camera shake at a time, shaped by an AnimationCurve over a set duration.
 * Presets from the inspector list are looked up by enum value. CameraManager checks IsActive each
 * LateUpdate and, while a shake runs, takes the offset position and advances the clock. A new
 * shake replaces the running one only if it lasts at least as long as the time left.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraShakeManager : MonoBehaviour
{
    public List<CameraShakeParams> ShakePresets;
    private CameraShakeParams mCurrentShakeParams;
    private float mShakeElapsedTime;
    public bool mUseUnscaledTime;

    private Dictionary<ECameraShakePreset, CameraShakeParams> mShakeDictionary;

    void Awake()
    {
        mShakeDictionary = new Dictionary<ECameraShakePreset, CameraShakeParams>();
        for(int i = 0, length = ShakePresets.Count; i<length; ++i)
        {
            // Enum value i+1 maps to list entry i, so the first entry is value 1; a preset with no
            // entry makes the indexer in StartCameraShake throw KeyNotFoundException.
            mShakeDictionary.Add((ECameraShakePreset)i+1, ShakePresets[i]);
        }
    }

    public void StartCameraShake()
    {
        StartCameraShake(ECameraShakePreset.Default);
    }

    public void StartCameraShake(ECameraShakePreset preset, bool useUnscaledTime = false)
    {
        // This is set before the replacement check, so it changes even when the new shake is not
        // accepted.
        mUseUnscaledTime = useUnscaledTime;
        StartCameraShake(mShakeDictionary[preset]);
    }

    public void StartCameraShake(CameraShakeParams cameraShakeParams)
    {
        if (ShouldReplaceCurrentShake(cameraShakeParams))
        {
            mCurrentShakeParams = cameraShakeParams;
            mShakeElapsedTime = 0f;
        }
    }

    public void UpdateCamShake(Transform cameraTransform, Vector3 distanceFromTrigger, out Vector3 newPosition)
    {
        newPosition = cameraTransform.localPosition;
        // Normalised time picks the curve sample: with a 0.5 s duration and 0.25 s elapsed, the
        // curve is sampled at 0.5 and scaled by ShakeYScale.
        newPosition.y += mCurrentShakeParams.ShakeCurve.Evaluate(mShakeElapsedTime / mCurrentShakeParams.ShakeDuration) * mCurrentShakeParams.ShakeYScale;

        mShakeElapsedTime += !mUseUnscaledTime ? Time.fixedDeltaTime : Time.unscaledDeltaTime;
    }

    public bool IsActive()
    {
        if(mCurrentShakeParams == null)
        {
            return false;
        }
        // A shake with zero duration is never active.
        return mShakeElapsedTime < mCurrentShakeParams.ShakeDuration;
    }

    private bool ShouldReplaceCurrentShake(CameraShakeParams newCameraShakeParams)
    {
        if(IsActive())
        {
            float leftOverTime = mCurrentShakeParams.ShakeDuration - mShakeElapsedTime;
            // Example: a 1.0 s shake with 0.3 s elapsed has 0.7 s left, so a 0.5 s shake is
            // ignored and a 0.8 s shake replaces it.
            if(newCameraShakeParams.ShakeDuration < leftOverTime)
            {
                return false;
            }
        }
        return true;
    }

    [System.Serializable]
    public class CameraShakeParams
    {
        public string Name;
        public AnimationCurve ShakeCurve;
        public float ShakeDuration;
        public float ShakeYScale;

        public CameraShakeParams(string name, AnimationCurve shakeCurve, float shakeDuration, float shakeYScale)
        {
            this.Name = name;
            this.ShakeCurve = shakeCurve;
            this.ShakeDuration = shakeDuration;
            this.ShakeYScale = shakeYScale;
        }
    }
}
