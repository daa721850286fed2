/*
 * Drives a full-screen effect and a set of lights from the progress of the player's 2D super-sonar
 * state. A state-change subscription made in Awake sets this GameObject active only while the
 * player is in that state. While it is active, each frame evaluates every curve and gradient at
 * the state's progress. OnRenderImage sends those values to the material before the base class
 * applies it. Update moves each configured light to the player's position plus its offset and sets
 * its intensity.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerTargetTracker))]
public class SuperSonarEffect : CameraEffectApplyMaterial
{
    public static readonly int sVignetteId = Shader.PropertyToID("_VignetteStrength");
    public static readonly int sHDRId = Shader.PropertyToID("_HDRStrength");
    public static readonly int sBlurId = Shader.PropertyToID("_BlurStrength");
    public static readonly int sRadialStrengthId = Shader.PropertyToID("_RadialBoostStrength");
    public static readonly int sRadialPosId = Shader.PropertyToID("_RadialBoostPos");
    public static readonly int sRadialSizeId = Shader.PropertyToID("_RadialBoostSize");
    public static readonly int sTintId = Shader.PropertyToID("_Tint");

    public AnimationCurve VignetteProgress;
    public AnimationCurve HDRProgress;
    public AnimationCurve BlurProgress;
    public AnimationCurve RadialStrengthProgress;
    public AnimationCurve RadialPosProgress;
    public AnimationCurve RadialSizeProgress;
    public Gradient TintProgress;

    [System.Serializable]
    public class SuperSonarEffectLight
    {
        public Light Light;
        public Vector3 Offset;
        /// <summary>
        /// Light intensity as a function of state progress.
        /// </summary>
        public AnimationCurve IntensityProgress;
    }

    public SuperSonarEffectLight[] Lights; 

    private PlayerTargetTracker mPlayerTracker;

    private float GetStateProgress()
    {
        // The value fed to every curve and gradient here.
        return mPlayerTracker.Logic.States.State2DSuperSonar.Progress;
    }

    private void Awake()
    {
        mPlayerTracker = this.GetComponentWithAssert<PlayerTargetTracker>();
        // Subscribed in Awake and removed in OnDestroy, not in OnEnable/OnDisable, because this
        // object deactivates itself and must still hear the next state change to turn back on.
        mPlayerTracker.Logic.MyObjectEventDispatcher.Subscribe<CharStateChangedEvent>(OnPlayerStateChangedEvent);
    }

    public void OnDestroy()
    {
        mPlayerTracker.Logic.MyObjectEventDispatcher.Unsubscribe<CharStateChangedEvent>(OnPlayerStateChangedEvent);
    }

    private void OnPlayerStateChangedEvent(CharStateChangedEvent ev)
    {
        // Any change to a state other than super-sonar hides the effect, which also stops Update
        // and OnRenderImage from running.
        gameObject.SetActive(ev.ToState == mPlayerTracker.Logic.States.State2DSuperSonar);
    }

    public override void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        float progress = GetStateProgress();

        // Every shader value is read from its curve at the same progress, so all of them change
        // together within a frame.
        Material.SetFloat(sVignetteId, VignetteProgress.Evaluate(progress));
        Material.SetFloat(sHDRId, HDRProgress.Evaluate(progress));
        Material.SetFloat(sBlurId, BlurProgress.Evaluate(progress));
        Material.SetFloat(sRadialStrengthId, RadialStrengthProgress.Evaluate(progress));
        Material.SetFloat(sRadialPosId, RadialPosProgress.Evaluate(progress));
        Material.SetFloat(sRadialSizeId, RadialSizeProgress.Evaluate(progress));
        Material.SetColor(sTintId, TintProgress.Evaluate(progress));

        base.OnRenderImage(source, destination);
    }

    private void Update()
    {
        float progress = GetStateProgress();
        for (int i = 0; i < Lights.Length; i++)
        {
            SuperSonarEffectLight light = Lights[i];

            // Lights follow the player every frame and do not keep their own placement.
            light.Light.transform.position = mPlayerTracker.Logic.transform.position + light.Offset;
            light.Light.intensity = light.IntensityProgress.Evaluate(progress);
        }
    }
}
