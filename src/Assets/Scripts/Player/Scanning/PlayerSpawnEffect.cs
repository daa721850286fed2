/*
 * Plays a dissolve-style material blend on the Yooka and Laylee MaterialBlends, together with an
 * eyes-closed animator layer, running forward for a spawn and with start and end materials swapped
 * for a despawn. Each show call colours per-instance material copies, restarts both blends,
 * dispatches an event carrying the duration, and enables this component so Update can follow the
 * Yooka blend weight to open or close the eyes. Update disables the component once the eyes reach
 * their final state, and OnEndBlend does the same when a spawn blend finishes. While a character
 * skin is applied, the effect is marked unavailable and the show, SetBlendWeight and EndBlend
 * calls do nothing.
 */
using UnityEngine;
using System.Collections;

public class SpawnEffectStartSpawnEvent : EventParams
{
    public float Duration;
}

public class SpawnEffectStartDespawnEvent : EventParams
{
    public float Duration;
}

[DisallowMultipleComponent]
public class PlayerSpawnEffect : MonoBehaviour
{
    [System.Serializable]
    public struct SpawnEffectParams
    {
        public float SpawnEffectDuration;

        /// <summary>
        /// This is the weight both tweens start from in every show call, and the end weight is
        /// always 1.
        /// </summary>
        [HideInInspector]
        public float StartWeight;

        [ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
        public Color EmissionColour;
        [ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
        public Color FresnelColour;
        [ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
        public Color FadeEdgeColour;
    }

    public ObjectEventDispatcher ObjectEventDispatcher;

    public SpawnEffectParams DefaultSpawnEffectParams;

    public MaterialBlend YookaSpawnEffect;
    public MaterialBlend LayleeSpawnEffect;

    public MaterialSwapper MaterialSwapper;
    public MaterialSwapList EyeMaterialSwaps;

    public Animator Animator;

    /// <summary>
    /// Shader property IDs looked up once per instance and used to set the three colours on the
    /// start and end materials.
    /// </summary>
    private int EmissionColourPropertyID = Shader.PropertyToID("_emissionCol");
    private int FresnelColourPropertyID = Shader.PropertyToID("_FresnelCol");
    private int FadeEdgeColourPropertyID = Shader.PropertyToID("_FadeEdgeCol");

    /// <summary>
    /// Per-instance copies made in Awake, so colour changes here leave the source material assets
    /// untouched; OnDestroy destroys them.
    /// </summary>
    private Material mYookaStartMaterial;
    private Material mYookaEndMaterial;
    private Material mYookaFinalMaterial;

    private Material mLayleeStartMaterial;
    private Material mLayleeEndMaterial;
    private Material mLayleeFinalMaterial;

    private Coroutine mDisableBlendsOnUnpauseCoroutine;
    private int mEyesClosedAnimationLayer;

    /// <summary>
    /// Reused event objects; only Duration is rewritten before each dispatch.
    /// </summary>
    private SpawnEffectStartSpawnEvent mSpawnEffectStartSpawnEvent = new SpawnEffectStartSpawnEvent();
    private SpawnEffectStartDespawnEvent mSpawnEffectStartDespawnEvent = new SpawnEffectStartDespawnEvent();

    /// <summary>
    /// Set to false between a skin being applied and removed.
    /// </summary>
    private bool mIsAvailable = true;

    private const string mEyesClosedAnimationLayerName = "YLEyesClosedOverride";
    /// <summary>
    /// Above 0.6 blend weight a spawn has its eyes fully open, and above 0.4 a despawn has them
    /// fully closed; in both cases UpdateEyes then reports it is finished.
    /// </summary>
    private const float mSpawnOpenEyesWeight = 0.6f;
    private const float mDespawnCloseEyesWeight = 0.4f;

    private void Awake()
    {
        mYookaStartMaterial = new Material(YookaSpawnEffect.StartMaterial);
        mYookaEndMaterial = new Material(YookaSpawnEffect.EndMaterial);
        mYookaFinalMaterial = new Material(YookaSpawnEffect.FinalMaterial);

        mLayleeStartMaterial = new Material(LayleeSpawnEffect.StartMaterial);
        mLayleeEndMaterial = new Material(LayleeSpawnEffect.EndMaterial);
        mLayleeFinalMaterial = new Material(LayleeSpawnEffect.FinalMaterial);

        // Installs the spawn-order materials on both blends before any show call runs.
        SetupBlend(false);

        // Uses the dispatcher assigned in the inspector if there is one, otherwise the one on this
        // GameObject.
        ObjectEventDispatcher = ObjectEventDispatcher ?? this.GetComponentWithAssert<ObjectEventDispatcher>();
        ObjectEventDispatcher.Subscribe<CharacterSkinPreAppliedEvent>(OnCharacterSkinPreAppliedEvent);
        ObjectEventDispatcher.Subscribe<CharacterSkinPostRemovedEvent>(OnCharacterSkinPostRemovedEvent);
        // Only the Yooka blend's end is listened for, just as GetBlendWeight and IsBlending read
        // only the Yooka blend.
        YookaSpawnEffect.SubscribeEndBlendCallback(OnEndBlend);

        mEyesClosedAnimationLayer = Animator.GetLayerIndex(mEyesClosedAnimationLayerName);

        // Starts disabled, and the show calls enable it, so Update runs only while the eyes still
        // need driving.
        enabled = false;
    }

    private void OnDestroy()
    {
        Destroy(mYookaStartMaterial);
        Destroy(mYookaEndMaterial);
        Destroy(mYookaFinalMaterial);

        Destroy(mLayleeStartMaterial);
        Destroy(mLayleeEndMaterial);
        Destroy(mLayleeFinalMaterial);

        ObjectEventDispatcher.Unsubscribe<CharacterSkinPreAppliedEvent>(OnCharacterSkinPreAppliedEvent);
        ObjectEventDispatcher.Unsubscribe<CharacterSkinPostRemovedEvent>(OnCharacterSkinPostRemovedEvent);
        YookaSpawnEffect.UnsubscribeEndBlendCallback(OnEndBlend);
    }

    private void Update()
    {
        // UpdateEyes returns true once the eyes are in their final state for the current
        // direction.
        if( UpdateEyes() )
        {
            enabled = false;
        }
    }

    public void ShowDefaultSpawnEffect()
    {
        ShowSpawnEffect(DefaultSpawnEffectParams);
    }

    public void ShowSpawnEffect(float spawnEffectDuration)
    {
        SpawnEffectParams spawnParams = DefaultSpawnEffectParams;
        spawnParams.SpawnEffectDuration = spawnEffectDuration;
        ShowSpawnEffect(spawnParams);
    }

    public void ShowSpawnEffect(SpawnEffectParams spawnParams)
    {
        if( !mIsAvailable )
        {
            return;
        }

        // Both blends hold the private start and end copies in either order, so both get coloured
        // here before SetupBlend(false) puts them into spawn order.
        SetupBlendProperties(spawnParams);
        SetupBlend(false);

        YookaSpawnEffect.TweenParams.Duration = spawnParams.SpawnEffectDuration;
        LayleeSpawnEffect.TweenParams.Duration = spawnParams.SpawnEffectDuration;

        // The tween runs from StartWeight up to 1, so with StartWeight 0 the whole blend plays.
        YookaSpawnEffect.SetBlendStartEnd(spawnParams.StartWeight, 1f);
        LayleeSpawnEffect.SetBlendStartEnd(spawnParams.StartWeight, 1f);

        StartBlend();

        mSpawnEffectStartSpawnEvent.Duration = spawnParams.SpawnEffectDuration;
        ObjectEventDispatcher.Dispatch(mSpawnEffectStartSpawnEvent);

        // Sets the eye layer for the starting weight immediately rather than waiting for the next
        // Update.
        UpdateEyes();

        enabled = true;
    }

    public void ShowDefaultDespawnEffect()
    {
        ShowDespawnEffect(DefaultSpawnEffectParams);
    }

    public void ShowDespawnEffect(float spawnEffectDuration)
    {
        SpawnEffectParams spawnParams = DefaultSpawnEffectParams;
        spawnParams.SpawnEffectDuration = spawnEffectDuration;
        ShowDespawnEffect(spawnParams);
    }

    public void ShowDespawnEffect(SpawnEffectParams spawnParams)
    {
        if( !mIsAvailable )
        {
            return;
        }

        // SetupBlendProperties puts the final material back, so SetupBlend(true) must come after
        // it to clear FinalMaterial, which is how IsSpawning later recognises a despawn.
        SetupBlendProperties(spawnParams);
        SetupBlend(true);

        YookaSpawnEffect.TweenParams.Duration = spawnParams.SpawnEffectDuration;
        LayleeSpawnEffect.TweenParams.Duration = spawnParams.SpawnEffectDuration;

        YookaSpawnEffect.SetBlendStartEnd(spawnParams.StartWeight, 1f);
        LayleeSpawnEffect.SetBlendStartEnd(spawnParams.StartWeight, 1f);

        StartBlend();

        mSpawnEffectStartDespawnEvent.Duration = spawnParams.SpawnEffectDuration;
        ObjectEventDispatcher.Dispatch(mSpawnEffectStartDespawnEvent);

        UpdateEyes();

        enabled = true;
    }

    public float GetBlendWeight()
    {
        return YookaSpawnEffect.GetBlendWeight();
    }

    /// <summary>
    /// Sets both weights directly without a tween and refreshes the eyes, but does not enable
    /// Update.
    /// </summary>
    public void SetBlendWeight(float blendWeight)
    {
        if( !mIsAvailable )
        {
            return;
        }

        YookaSpawnEffect.SetBlendWeight(blendWeight);
        LayleeSpawnEffect.SetBlendWeight(blendWeight);

        UpdateEyes();
    }

    public bool IsBlending()
    {
        return YookaSpawnEffect.enabled;
    }

    public void SetBlendEnabled(bool enable)
    {
        YookaSpawnEffect.enabled = enable;
        LayleeSpawnEffect.enabled = enable;
    }

    public void EndBlend()
    {
        if( !mIsAvailable )
        {
            return;
        }

        YookaSpawnEffect.EndBlend();
        LayleeSpawnEffect.EndBlend();
    }

    public void SetUseUnscaledTime(bool useUnscaledTime)
    {
        YookaSpawnEffect.UseUnscaledTime = useUnscaledTime;
        LayleeSpawnEffect.UseUnscaledTime = useUnscaledTime;
    }

    /// <summary>
    /// Spawn mode is recognised by the Yooka blend holding its final material, which
    /// SetupBlend(true) clears for despawns.
    /// </summary>
    private bool IsSpawning()
    {
        return YookaSpawnEffect.FinalMaterial == mYookaFinalMaterial;
    }

    private void SetupBlend(bool inverted)
    {
        // Inverted order plays the same pair of materials backwards, and leaving no final material
        // means a despawn ends on the start look.
        YookaSpawnEffect.StartMaterial = (!inverted) ? mYookaStartMaterial : mYookaEndMaterial;
        YookaSpawnEffect.EndMaterial = (!inverted) ? mYookaEndMaterial : mYookaStartMaterial;
        YookaSpawnEffect.FinalMaterial = (!inverted) ? mYookaFinalMaterial : null;

        LayleeSpawnEffect.StartMaterial = (!inverted) ? mLayleeStartMaterial : mLayleeEndMaterial;
        LayleeSpawnEffect.EndMaterial = (!inverted) ? mLayleeEndMaterial : mLayleeStartMaterial;
        LayleeSpawnEffect.FinalMaterial = (!inverted) ? mLayleeFinalMaterial : null;
    }

    private void SetupBlendProperties(SpawnEffectParams spawnParams)
    {
        YookaSpawnEffect.StartMaterial.SetColor(EmissionColourPropertyID, spawnParams.EmissionColour);
        YookaSpawnEffect.StartMaterial.SetColor(FresnelColourPropertyID, spawnParams.FresnelColour);
        YookaSpawnEffect.StartMaterial.SetColor(FadeEdgeColourPropertyID, spawnParams.FadeEdgeColour);

        YookaSpawnEffect.EndMaterial.SetColor(EmissionColourPropertyID, spawnParams.EmissionColour);
        YookaSpawnEffect.EndMaterial.SetColor(FresnelColourPropertyID, spawnParams.FresnelColour);
        YookaSpawnEffect.EndMaterial.SetColor(FadeEdgeColourPropertyID, spawnParams.FadeEdgeColour);

        YookaSpawnEffect.FinalMaterial = mYookaFinalMaterial;

        LayleeSpawnEffect.StartMaterial.SetColor(EmissionColourPropertyID, spawnParams.EmissionColour);
        LayleeSpawnEffect.StartMaterial.SetColor(FresnelColourPropertyID, spawnParams.FresnelColour);
        LayleeSpawnEffect.StartMaterial.SetColor(FadeEdgeColourPropertyID, spawnParams.FadeEdgeColour);

        LayleeSpawnEffect.EndMaterial.SetColor(EmissionColourPropertyID, spawnParams.EmissionColour);
        LayleeSpawnEffect.EndMaterial.SetColor(FresnelColourPropertyID, spawnParams.FresnelColour);
        LayleeSpawnEffect.EndMaterial.SetColor(FadeEdgeColourPropertyID, spawnParams.FadeEdgeColour);

        LayleeSpawnEffect.FinalMaterial = mLayleeFinalMaterial;
    }

    private void StartBlend()
    {
        YookaSpawnEffect.ResetBlend();
        YookaSpawnEffect.Blend();

        LayleeSpawnEffect.ResetBlend();
        LayleeSpawnEffect.Blend();
    }

    /// <summary>
    /// Applying a skin puts both blends back in spawn order and ends them, blocks further effects
    /// until the skin is removed, and switches everything off once the game is unpaused.
    /// </summary>
    private void OnCharacterSkinPreAppliedEvent(CharacterSkinPreAppliedEvent eventParams)
    {
        SetupBlend(false);
        YookaSpawnEffect.EndBlend();
        LayleeSpawnEffect.EndBlend();

        mIsAvailable = false;

        // Only one of these coroutines is kept: a newer skin event stops the pending one. It runs
        // on CoroutineHelper, so its lifetime follows that object.
        if(mDisableBlendsOnUnpauseCoroutine != null)
        {
            CoroutineHelper.instance.StopCoroutine(mDisableBlendsOnUnpauseCoroutine);
        }
        mDisableBlendsOnUnpauseCoroutine = CoroutineHelper.instance.StartCoroutine(DisableBlendsOnUnpauseCoroutine());
    }

    private void OnCharacterSkinPostRemovedEvent(CharacterSkinPostRemovedEvent eventParams)
    {
        mIsAvailable = true;
    }

    private IEnumerator DisableBlendsOnUnpauseCoroutine()
    {
        // Polls once per frame until the game is no longer paused.
        while( PauseController.instance.IsPaused )
        {
            yield return null;
        }

        YookaSpawnEffect.enabled = false;
        LayleeSpawnEffect.enabled = false;
        enabled = false;
    }

    private void SetEyesClosedWeight(float weight)
    {
        // The layer weight is only set while the Animator is active, but the eye material swap
        // below is handled either way.
        if( Animator.isActiveAndEnabled )
        {
            Animator.SetLayerWeight(mEyesClosedAnimationLayer, weight);
        }

        // At full closure the eye swap is applied, and any lower weight removes it. Checking the
        // current swap first avoids reapplying or removing it on every frame Update calls this.
        if( weight >= 1f )
        {
            if( MaterialSwapper.GetCurrentMaterialSwap() != EyeMaterialSwaps )
            {
                MaterialSwapper.ApplyMaterialSwap(EyeMaterialSwaps);
            }
        }
        else if( MaterialSwapper.GetCurrentMaterialSwap() == EyeMaterialSwaps )
        {
            MaterialSwapper.RemoveMaterialSwap(EyeMaterialSwaps);
        }
    }

    private bool UpdateEyes()
    {
        if( IsSpawning() )
        {
            // For a spawn, InverseLerp(0.6, 0.5, w) keeps the eyes fully closed up to weight 0.5,
            // half closed at 0.55 and open at 0.6; past 0.6 they are set open and tracking stops.
            if( YookaSpawnEffect.GetBlendWeight() > mSpawnOpenEyesWeight )
            {
                SetEyesClosedWeight(0f);
                return true;
            }
            else
            {
                float lerpWeight = Mathf.InverseLerp(mSpawnOpenEyesWeight, 0.5f, YookaSpawnEffect.GetBlendWeight());
                SetEyesClosedWeight(lerpWeight);
            }
        }
        else
        {
            // For a despawn, InverseLerp(0.3, 0.4, w) keeps the eyes open up to weight 0.3, half
            // closed at 0.35 and closed at 0.4; past 0.4 they are set closed and tracking stops.
            if( YookaSpawnEffect.GetBlendWeight() > mDespawnCloseEyesWeight )
            {
                SetEyesClosedWeight(1f);
                return true;
            }
            else
            {
                float lerpWeight = Mathf.InverseLerp(0.3f, mDespawnCloseEyesWeight, YookaSpawnEffect.GetBlendWeight());
                SetEyesClosedWeight(lerpWeight);
            }
        }

        return false;
    }

    private void OnEndBlend()
    {
        // Only the end of a spawn forces the eyes open and stops Update; the end of a despawn
        // leaves them as UpdateEyes last set them.
        if( IsSpawning() )
        {
            SetEyesClosedWeight(0f);
            enabled = false;
        }
    }
}
