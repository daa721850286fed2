/*
 * Spawns and drives the player's effects for landing, getting hit, diving underwater, splashing
 * through the water surface, surface ripples and a luminous glow, mostly through instances taken
 * from the GameObjectPooler singleton. MyStart must run first, since it stores the PlayerLogic,
 * event dispatcher and VisualEffects references that almost every other method uses. It also
 * subscribes to EnterGroundedEvent, which MyOnDestroy removes again. The underwater and ripple
 * effects each keep one live instance: a Start method creates it, an Update method keeps it
 * following the player, and an End method winds it down. The underwater emission rate eases toward
 * a target on each UpdateUnderwaterFX call.
 */
using UnityEngine;

[System.Serializable]
public class PlayerFX
{
    [Header("Landed FX")]
    [Tooltip("Trigger this in the VisualEffects component on landing.")]
    public string LandedVisualEffect;

    [Header("Get Hit FX")]
    [Tooltip("This is the hit fx for when YL get hit (not when Yooka is solo).")]
    public GameObject GetHitEffect;

    [Header("Underwater FX")]
    public GameObject UnderwaterEffect;
    [Tooltip("The underwater effect starts from this position")]
    public Transform UnderwaterEffectLocation;
    /// <summary>
    /// The single underwater instance; EndUnderwaterFX only zeroes its emission and keeps this
    /// reference, so a later StartUnderwaterFX moves the same instance rather than taking another
    /// from the pool.
    /// </summary>
    GameObject UnderwaterEffectInstance;
    public MoveLerp UnderwaterFXEmissionLerp;

    [Header("Water Splash FX - Enter water")]
    public GameObject WaterEnterSplashEffect;
    public SerialisedWwiseID WaterEnterSplashSFX;
    public string WaterExitTrailEffect;

    [Header("Water Splash FX - Jump from water")]
    public GameObject WaterExitSplashEffect;
    public SerialisedWwiseID WaterExitSplashSFX;
    [Tooltip("Audio event played when YL surfaces from underwater.")]
    public string WaterSurfaceAudio = "Play_Moves_Both_Gasp";

    [Header("Water Ripple FX")]
    public GameObject WaterRippleEffect;
    GameObject WaterRippleInstance;
    /// <summary>
    /// The ripple prefab's own rateOverTime, read in MyStart, so that each new ripple instance can
    /// be put back to it after an earlier EndWaterRippleFX set that instance's emission to zero.
    /// </summary>
    ParticleSystem.MinMaxCurve WaterRippleEmission;

    [Header("Luminous FX")]
    public GameObject LuminousEffect;
    public Transform LuminousTransform;
	PoolableGameObject LuminousEffectInstance;

    /// <summary>
    /// Default is the value the target returns to whenever a non-zero rate is set; Target is what
    /// Current eases toward; Current is written into the particle system on each
    /// UpdateUnderwaterFX.
    /// </summary>
    public float UnderwaterFXEmissionTargetDefault = 2.0f;
    public float UnderwaterFXEmissionTarget = 2.0f;
    public float UnderwaterFXEmissionCurrent = 2.0f;

    PlayerLogic mPlayerLogic;
    ObjectEventDispatcher mObjectEventDispatcher;
    VisualEffects mVisualEffects;

    public PlayerFX() { }

    public void MyStart(PlayerLogic playerLogic, ObjectEventDispatcher objectEventDispatcher, VisualEffects visualEffects)
    {
        mPlayerLogic = playerLogic;
        mObjectEventDispatcher = objectEventDispatcher;
        mVisualEffects = visualEffects;

        // WaterRippleFX
        if (WaterRippleEffect) // setup the water ripple fx
        {
            ParticleSystem rippleParticles = WaterRippleEffect.GetComponentInChildren<ParticleSystem>();
            ParticleSystem.EmissionModule rippleEmission = rippleParticles.emission;
            // EmissionModule is a struct, but Unity forwards reads through it to the particle
            // system, so this copies the prefab's current curve.
            WaterRippleEmission = rippleEmission.rateOverTime;
        }
        
        //listen for the player landing, so we can trigger the visual effect.
        mObjectEventDispatcher.Subscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
    }

    public void MyOnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
    }

    void OnEnterGroundedEvent(EnterGroundedEvent eventParams)
    {
        mVisualEffects.PlayOneShotEffect(LandedVisualEffect);
    }

    public void PlayGetHitFX()
    {
        if (GetHitEffect)
        {
            // Placed at the player's position and rotation; this class keeps no reference to it.
            GameObject gameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(GetHitEffect, mPlayerLogic.transform.position, mPlayerLogic.transform.rotation).gameObject;
        }
    }

    public void StartUnderwaterFX()
    {
        if (UnderwaterEffect)
        {
            // If an instance is already live it is only moved to UnderwaterEffectLocation. Fresh
            // instances appear at the player's position until the next UpdateUnderwaterFX moves
            // them.
            if (UnderwaterEffectInstance == null)
            {
                UnderwaterEffectInstance = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(UnderwaterEffect, mPlayerLogic.transform.position, mPlayerLogic.transform.rotation).gameObject;
            }
            else
            {
                UnderwaterEffectInstance.transform.position = UnderwaterEffectLocation.position;
                UnderwaterEffectInstance.transform.rotation = UnderwaterEffectLocation.rotation;
            }

            // A non-zero rate, so both Current and Target become the default and emission restarts
            // at full strength.
            UnderwaterFXSetEmissionRate(UnderwaterFXEmissionTargetDefault);
        }
    }
    public void UpdateUnderwaterFX()
    {
        // Position and rotation are only copied when the location transform is also assigned.
        if (UnderwaterEffectInstance && UnderwaterEffectLocation)
        {
            UnderwaterEffectInstance.transform.position = UnderwaterEffectLocation.position;
            UnderwaterEffectInstance.transform.rotation = UnderwaterEffectLocation.rotation;
        }

        // Runs even without an instance, so the eased value keeps tracking Target.
        UnderwaterFXEmissionCurrent = UnderwaterFXEmissionLerp.Towards(UnderwaterFXEmissionCurrent, UnderwaterFXEmissionTarget);

        if (UnderwaterEffectInstance)
        {
            ParticleSystem underwaterEffectParticles = UnderwaterEffectInstance.GetComponentInChildren<ParticleSystem>();
            ChangeEmissionRate(ref underwaterEffectParticles, UnderwaterFXEmissionCurrent);
        }
    }

    /// <summary>
    /// Zero is handled at once: both values drop to 0 and UpdateUnderwaterFX writes 0 into the
    /// particles straight away. Any other value resets Target to the default and starts Current at
    /// the given rate. For example, with a default of 2, passing 5 starts emission at 5, which
    /// later updates ease down toward 2.
    /// </summary>
    public void UnderwaterFXSetEmissionRate(float emissionRate)
    {
        if (emissionRate == 0.0f)
        {
            UnderwaterFXEmissionCurrent = 0.0f;
            UnderwaterFXEmissionTarget = 0.0f;
            UpdateUnderwaterFX();
        }
        else
        {
            UnderwaterFXEmissionTarget = UnderwaterFXEmissionTargetDefault;
        }
        UnderwaterFXEmissionCurrent = emissionRate;
    }
    public void EndUnderwaterFX(bool playAudio = true)
    {
        if (UnderwaterEffectInstance)
        {
            UnderwaterFXSetEmissionRate(0.0f);
        }

        // Played even when no underwater instance exists; callers pass false to stay silent.
        if (playAudio && WaterSurfaceAudio.Length > 0)
        {
            AudioEngine.PostEvent(WaterSurfaceAudio, mPlayerLogic.gameObject);
        }
    }
    void PlayWaterSurfaceFX(GameObject splashEffect, SerialisedWwiseID splashAudioEvent)
    {
        // Nothing is played, audio included, unless the water monitor reports a valid surface
        // position.
        if (splashEffect && mPlayerLogic.MyWaterStateMonitor.GetIsSurfacePositionValid())
        {
            Vector3 effectPosition = mPlayerLogic.transform.position;
            // Keeps the player's horizontal position but drops the effect onto the water surface
            // height.
            effectPosition.y = mPlayerLogic.MyWaterStateMonitor.GetWaterSurfaceY();

            // play surface effect
            AudioEngine.PostEvent(splashAudioEvent, mPlayerLogic.gameObject);
            GameObject splashEffectInstance = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(splashEffect, effectPosition, mPlayerLogic.transform.rotation).gameObject;
        }
    }

    public void PlayWaterEnterSplashFX()
    {
        PlayWaterSurfaceFX(WaterEnterSplashEffect, WaterEnterSplashSFX);
    }

    public void PlayWaterExitSplashFX()
    {
        PlayWaterSurfaceFX(WaterExitSplashEffect, WaterExitSplashSFX);
        // The trail one-shot plays even when no splash did because the surface position was
        // invalid.
        mVisualEffects.PlayOneShotEffect(WaterExitTrailEffect);
    }

    public void StartWaterRippleFX()
    {
        // Only one ripple at a time; further calls do nothing until EndWaterRippleFX clears the
        // reference.
        if (WaterRippleEffect && WaterRippleInstance == null)
        {
            Vector3 effectPosition = mPlayerLogic.transform.position;
            // Raised 0.1 above the surface; UpdateWaterRippleFX uses the same offset.
            effectPosition.y = mPlayerLogic.MyWaterStateMonitor.GetWaterSurfaceY() + 0.1f;

            WaterRippleInstance = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(WaterRippleEffect, effectPosition, mPlayerLogic.transform.rotation).gameObject;

            ParticleSystem rippleParticles = WaterRippleInstance.GetComponentInChildren<ParticleSystem>();
            ParticleSystem.EmissionModule rippleEmission = rippleParticles.emission;
            rippleEmission.rateOverTime = WaterRippleEmission; // set the emission was was set up in the prefab
            DestroySelf rippleDestroySelf = WaterRippleInstance.GetComponent<DestroySelf>();
            rippleDestroySelf.enabled = false;  // this component gets stopped, so we can disable it.
        }
    }
    public void UpdateWaterRippleFX()
    {
        if (WaterRippleInstance)
        {
            Vector3 effectPosition = mPlayerLogic.transform.position;
            effectPosition.y = mPlayerLogic.MyWaterStateMonitor.GetWaterSurfaceY() + 0.1f;
            WaterRippleInstance.transform.position = effectPosition;
        }
    }

    public void EndWaterRippleFX()
    {
        if (WaterRippleInstance)
        {
            ParticleSystem rippleParticles = WaterRippleInstance.GetComponentInChildren<ParticleSystem>();
            
            ChangeEmissionRate(ref rippleParticles, 0.0f); // turn off emission

            DestroySelf rippleDestroySelf = WaterRippleInstance.GetComponent<DestroySelf>();
            // Clearing the reference passes the instance over to DestroySelf and allows
            // StartWaterRippleFX to spawn a new one.
            rippleDestroySelf.enabled = true;   // reneable the sefl destruct
            WaterRippleInstance = null;
        }
    }

    public void ChangeEmissionRate(ref ParticleSystem particleSystem, float emissionRate)
    {
        ParticleSystem.EmissionModule particleEmission = particleSystem.emission;
        // Replaces any curve with a constant rate. The write reaches the particle system even
        // though EmissionModule is a struct.
        particleEmission.rateOverTime = new ParticleSystem.MinMaxCurve(emissionRate);
    }

    /// <summary>
    /// Spawns surfaceVfx at the given point, using the source object's rotation.
    /// </summary>
    public void PlayFX(GameObject surfaceVfx, GameObject srcGameObject, Vector3 positionOfEffect)
    {
        GameObject gameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(surfaceVfx, positionOfEffect, srcGameObject.transform.rotation).gameObject;
    }

    public void StartLuminousFX()
    {
        if (LuminousEffectInstance == null)
        {
            LuminousEffectInstance = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(LuminousEffect);
            // worldPositionStays is false and the local position is zeroed, so the glow sits on
            // LuminousTransform and moves with it.
            LuminousEffectInstance.transform.SetParent(LuminousTransform, false);
            LuminousEffectInstance.transform.localPosition = Vector3.zero;
        }
    }

    public void StopLuminousFX()
    {
        if (LuminousEffectInstance != null)
        {
            // Handed back to the pool and forgotten, so the next StartLuminousFX takes a fresh
            // instance.
            LuminousEffectInstance.ReturnToPool();
            LuminousEffectInstance = null;
        }
    }
}
