/*
 * Blends fog distances and snow emission between the scene's own values and this trigger's values
 * while colliders enter and leave. Awake records the scene values, builds a 0-to-1 tween lasting
 * BlendTime seconds, and disables the component. Each trigger event then re-enables Update, which
 * applies the current tween value until the tween stops and disables itself again. The first enter
 * starts the tween, and later enters and every exit call InvertTween.
 */
using UnityEngine;

public class SnowTrigger : MonoBehaviour
{
    public float FogStartDistance;
    public float FogEndDistance;
    public float SnowParticleEmissionRate;
    public ParticleSystem SnowParticleSystem;
    public float BlendTime = 2;

    private float mSceneFogStartDistance;
    private float mSceneFogEndDistance;

    private float mOriginalSnowParticleEmissionRate;

    private TweenFloat mTweener;
    private bool mTweenHasStarted;

    private void Awake()
    {
        // Scene values are read once here. Changes made to RenderSettings elsewhere later are not
        // picked up as the baseline.
        mSceneFogStartDistance = RenderSettings.fogStartDistance;
        mSceneFogEndDistance = RenderSettings.fogEndDistance;

        mOriginalSnowParticleEmissionRate = SnowParticleSystem.emission.rateOverTime.constant;

        mTweener = new TweenFloat(ETweens.Linear, 0.0f, 1.0f, BlendTime, 0.0f);

        enabled = false;
    }

    private void Update()
    {
        float value = mTweener.TweenValue();
       
        // A tween value of 0 gives the scene values and 1 gives this trigger's. Example: scene
        // start 10, trigger start 2 and value 0.5 give 6.
        RenderSettings.fogStartDistance = Mathf.Lerp(mSceneFogStartDistance, FogStartDistance, value);
        RenderSettings.fogEndDistance = Mathf.Lerp(mSceneFogEndDistance, FogEndDistance, value);

        // The emission module is a struct view of the particle system, so assigning through the
        // copy still changes the system.
        var emissionModule = SnowParticleSystem.emission;
        emissionModule.rateOverTime = new ParticleSystem.MinMaxCurve(Mathf.Lerp(mOriginalSnowParticleEmissionRate, SnowParticleEmissionRate, value));

        if(mTweener.IsTweening() == false)
        {
            enabled = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Any collider causes this, with no filter on what entered.
        if(mTweenHasStarted)
        {
            mTweener.InvertTween();
        }
        else
        {
            mTweener.StartTween();
            mTweenHasStarted = true;
        }

        enabled = true;
    }

    private void OnTriggerExit(Collider other)
    {
        mTweener.InvertTween();

        enabled = true;
    }
}
