using UnityEngine;

/// <summary>
/// Owns the scene's fog: one setup above water and one below, blended into RenderSettings over a transition.
/// </summary>
public class FogManager : DestroyableMonoBehaviourSingleton<FogManager>
{
    public FogSetup AboveWaterFog;
    public FogSetup BelowWaterFog;
    public bool CameraBelowWater;

    private FogSetup mAboveWaterCurrent;
    private FogSetup mBelowWaterCurrent;
    private FogSetup mTransitionFrom;
    private FogSetup mTransitionTo;
    private float mTransitionTime;
    private float mTransitionElapsed;
    private bool mTransitioning;
    private bool mWasBelowWater;

    protected override void Awake()
    {
        base.Awake();

        if (AboveWaterFog == null)
            AboveWaterFog = FogSetup.FromRenderSettings();
        if (BelowWaterFog == null)
            BelowWaterFog = AboveWaterFog;

        mAboveWaterCurrent = AboveWaterFog;
        mBelowWaterCurrent = BelowWaterFog;
        mWasBelowWater = CameraBelowWater;
        GetCurrentFog().Apply();
    }

    public void ChangeFog(bool belowWater, FogSetup fogSetup, float transitionTime)
    {
        if (fogSetup == null)
            return;

        if (belowWater)
            mBelowWaterCurrent = fogSetup;
        else
            mAboveWaterCurrent = fogSetup;

        if (belowWater == CameraBelowWater)
            StartTransition(fogSetup, transitionTime);
    }

    public void ResetFog(bool belowWater, float transitionTime)
    {
        ChangeFog(belowWater, belowWater ? BelowWaterFog : AboveWaterFog, transitionTime);
    }

    private FogSetup GetCurrentFog()
    {
        return CameraBelowWater ? mBelowWaterCurrent : mAboveWaterCurrent;
    }

    private void StartTransition(FogSetup target, float transitionTime)
    {
        mTransitionFrom = FogSetup.FromRenderSettings();
        mTransitionTo = target;
        mTransitionTime = transitionTime;
        mTransitionElapsed = 0.0f;
        mTransitioning = transitionTime > 0.0f;

        if (!mTransitioning)
            target.Apply();
    }

    private void Update()
    {
        if (mWasBelowWater != CameraBelowWater)
        {
            mWasBelowWater = CameraBelowWater;
            mTransitioning = false;
            GetCurrentFog().Apply();
        }

        if (!mTransitioning)
            return;

        mTransitionElapsed += Time.deltaTime;
        float t = Mathf.Clamp01(mTransitionElapsed / mTransitionTime);
        FogSetup.Lerp(mTransitionFrom, mTransitionTo, t).Apply();

        if (t >= 1.0f)
            mTransitioning = false;
    }
}
