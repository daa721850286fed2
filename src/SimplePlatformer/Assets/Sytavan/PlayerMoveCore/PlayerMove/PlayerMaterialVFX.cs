/*
 * Drives how a player's body looks by owning one material instance that every listed renderer
 * shares, and by rewriting that material's shader properties while changes are in progress.
 * Callers choose a state through the SetMaterial overloads or through SetFade. Each overload
 * records what the material shows now and what it should move to, then starts one of three tweens.
 * Update blends the base tween first, then lets the invisibility and hit-react tweens overwrite
 * the fields they own. It writes the result to the material and switches shader keywords, blend
 * mode and shader only when a value crosses its threshold. Awake must run before any other call,
 * because it creates the material and the tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Serialization;

/// <summary>
/// Renderers needs at least one entry before Awake runs, since the first renderer's shared material
/// is the template that all of them end up sharing.
/// </summary>
public class PlayerMaterialVFX : MonoBehaviour
{
	#region Serialized Fields
	
	[Header("Set all Renderers which share the same material.")]
	public List<Renderer> Renderers = new List<Renderer>();
	
	public Shader StandardShader;
	public Shader InvisibleShader;
	
	[FormerlySerializedAs("invisibleMaterial")]
	public PlayerShaderParams InvisibleMaterial = new PlayerShaderParams();
	
	[FormerlySerializedAs("hitReactMaterial")]
	public PlayerShaderParams HitReactMaterial = new PlayerShaderParams();
	
	/// <summary>
	/// Indexed first by the status effect value, then through each entry's projectileMaterials by
	/// the projectile value; the capacity of 6 only pre-sizes the list and does not limit it.
	/// </summary>
	public List<PlayerShaderParamsArray> statusEffectMaterials = new List<PlayerShaderParamsArray>(6);
	
	public float InvisibleTransitionTime = 1.0f;
	public ETweens InvisibleTweenEaseType = ETweens.Linear;
	
	public float HitReactTransitionTime = 1.0f;
	public ETweens HitReactTweenEaseType = ETweens.Linear;
	
	[FormerlySerializedAs("TransitionTime")]
	public float BaseTransitionTime = 1.0f;
	[FormerlySerializedAs("TweenEaseType")]
	public ETweens BaseTweenEaseType = ETweens.Linear;
	
	/// <summary>
	/// Optional; when left unset, the pants overload of SetMaterial returns without doing anything.
	/// </summary>
	public Material PantsMaterial;
	
	#endregion
	
	#region Private Fields
	
	/// <summary>
	/// The per-instance copy made in Awake, or whatever OverrideVisibleMaterial last assigned;
	/// every read and write in this class goes through it.
	/// </summary>
	private Material mMaterial;
	
	/// <summary>
	/// Snapshot of the template's values taken in Awake; it is the target whenever a state returns
	/// to None and the fallback end params for the base tween.
	/// </summary>
	private PlayerShaderParams mDefaultMaterial = new PlayerShaderParams();
	
	private PlayerMaterial.PlayerMaterialInvisible mInvisibleMaterial = PlayerMaterial.PlayerMaterialInvisible.None;
	private PlayerMaterial.PlayerMaterialHitReact mHitReactMaterial = PlayerMaterial.PlayerMaterialHitReact.None;
	
	/// <summary>
	/// Both start at the first enum value, which SetMaterialTargetParams casts to index 0.
	/// </summary>
	private PlayerMaterial.PlayerMaterialStatusEffect mStatusEffectMaterial = 0;
	private PlayerMaterial.PlayerMaterialProjectile mProjectileMaterial = 0;
	
	private TweenFloat mInvisibleTween;
	private TweenFloat mHitReactTween;
	private TweenFloat mBaseTween;
	
	private PlayerShaderParams mStartShaderParams = new PlayerShaderParams();
	/// <summary>
	/// The end params fields hold references, not copies, so they alias mDefaultMaterial or a
	/// serialized params object; each stays null until the matching SetMaterial overload runs.
	/// </summary>
	private PlayerShaderParams mEndShaderParams;
	
	private PlayerShaderParams mInvisibleStartShaderParams = new PlayerShaderParams();
	private PlayerShaderParams mInvisibleEndShaderParams;
	
	private PlayerShaderParams mHitReactStartShaderParams = new PlayerShaderParams();
	private PlayerShaderParams mHitReactEndShaderParams;
	
	/// <summary>
	/// Holds the base tween's result on its own, apart from mCurrentShaderParams, so a state
	/// returning to None can blend back to the base value instead of the untweened default.
	/// </summary>
	private PlayerShaderParams mCurrentBaseShaderParams = new PlayerShaderParams();
    private PlayerShaderParams mCurrentShaderParams = new PlayerShaderParams();

    #endregion

    #region Bools
    
    /// <summary>
    /// Cached keyword states, so Update calls EnableKeyword or DisableKeyword only when a value
    /// crosses its threshold and not on every frame.
    /// </summary>
    private bool mCrestEnabled = false;
    private bool mEmissionEnabled = false;
    private bool mRimEnabled = false;
    
    private bool mStickyBlendEnabled = false;
    private bool mMetallicEnabled = false;
    
    private bool mTransparencyEnabled = false;
    
    /// <summary>
    /// mRequiredFade is set by SetFade, and mCurrentFade is what the last Update applied; Update
    /// compares the pair to tell whether a fade change is still pending.
    /// </summary>
    private float mRequiredFade = 0.0f;
    private float mCurrentFade = 0.0f;

    #endregion
    
	#region Protected Methods
	
	void Awake ()
	{        
        // Instantiating a new material keeps changes on this player instead of altering the shared
        // asset that other renderers using it would also show.
        mMaterial = new Material(this.Renderers[0].sharedMaterial);
        for (int i = 0; i < this.Renderers.Count; ++i)
        {
    		this.Renderers[i].sharedMaterial = mMaterial;
        }

        // The template's values are read once here; Invisibility and Transparency are set to 0
        // instead of being read, so the default snapshot is a visible, opaque state.
        mDefaultMaterial.BaseColour = mMaterial.GetColor("_Color");
    	mDefaultMaterial.CrestColour = mMaterial.GetColor("_CrestColor");
    	mDefaultMaterial.CrestEmission = mMaterial.GetColor("_CrestEmission");
    	mDefaultMaterial.CrestSpecular = mMaterial.GetColor("_CrestSpecular");
    	mDefaultMaterial.BodyEmission = mMaterial.GetColor("_BodyEmission");
    	mDefaultMaterial.OcclusionEmission = mMaterial.GetColor("_OcclusionEmission");
        mDefaultMaterial.RimColour = mMaterial.GetColor("_outline_colour");
        mDefaultMaterial.RimPower = mMaterial.GetFloat("_outlinewidth");
        mDefaultMaterial.Sticky = mMaterial.GetFloat("_Sticky");
        mDefaultMaterial.Metallic = mMaterial.GetFloat("_Metallic");
        mDefaultMaterial.Invisibility = 0.0f;
        mDefaultMaterial.Transparency = 0.0f;
        mDefaultMaterial.BaseTexture = mMaterial.GetTexture("_MainTex");
        mDefaultMaterial.NormalMapTexture = mMaterial.GetTexture("_BumpMap");
        mDefaultMaterial.SpecularTexture = mMaterial.GetTexture("_Specular");

    	// Copy is used instead of assignment, so blending into the current params never changes
    	// the default snapshot.
    	mCurrentBaseShaderParams.Copy(mDefaultMaterial);
    	mCurrentShaderParams.Copy(mDefaultMaterial);

        // All three tweens get the same arguments apart from the ease type; Update treats a tween
        // as running only while IsTweening reports so.
        mInvisibleTween = new TweenFloat(InvisibleTweenEaseType, 1.0f, 1.0f, 0.0f, 0.0f);
        mHitReactTween = new TweenFloat(HitReactTweenEaseType, 1.0f, 1.0f, 0.0f, 0.0f);
        mBaseTween = new TweenFloat(BaseTweenEaseType, 1.0f, 1.0f, 0.0f, 0.0f);
	}
	
	public void Update()
	{
        // Work is skipped only when all three tweens are idle and the requested fade matches the
        // one last applied; after SetFade(0.5), the next Update still runs once even with no tween
        // active.
        bool isTweenDone = !mBaseTween.IsTweening() &&
            !mInvisibleTween.IsTweening() &&
            !mHitReactTween.IsTweening();
        if (isTweenDone && Mathf.Approximately(this.mRequiredFade, this.mCurrentFade)) // Exit early if nothing changes...
        {
            return;
        }
        
        // These calculations are excecuted in order,
        // allowing the previous calculation to act as the start.
        // One side effect is that the order of the tweens should
        // be maintained in any future extensions.
        
        // Base: (Start/End)
        if (mBaseTween.IsTweening())
        {
            // Each blended value goes into both current params objects, so the base result is kept
            // for the overlays below and the final params start from it before they are
            // overridden.
            float weight = mBaseTween.TweenValue();
            mCurrentBaseShaderParams.BaseColour = mCurrentShaderParams.BaseColour = Vector4.Lerp(mStartShaderParams.BaseColour, mEndShaderParams.BaseColour, weight);
            mCurrentBaseShaderParams.CrestColour = mCurrentShaderParams.CrestColour = Vector4.Lerp(mStartShaderParams.CrestColour, mEndShaderParams.CrestColour, weight);
            mCurrentBaseShaderParams.CrestEmission = mCurrentShaderParams.CrestEmission = Vector4.Lerp(mStartShaderParams.CrestEmission, mEndShaderParams.CrestEmission, weight);
            mCurrentBaseShaderParams.CrestSpecular = mCurrentShaderParams.CrestSpecular = Vector4.Lerp(mStartShaderParams.CrestSpecular, mEndShaderParams.CrestSpecular, weight);
            mCurrentBaseShaderParams.BodyEmission = mCurrentShaderParams.BodyEmission = Vector4.Lerp(mStartShaderParams.BodyEmission, mEndShaderParams.BodyEmission, weight);
            mCurrentBaseShaderParams.OcclusionEmission = mCurrentShaderParams.OcclusionEmission = Vector4.Lerp(mStartShaderParams.OcclusionEmission, mEndShaderParams.OcclusionEmission, weight);
            mCurrentBaseShaderParams.RimColour = mCurrentShaderParams.RimColour = Vector4.Lerp(mStartShaderParams.RimColour, mEndShaderParams.RimColour, weight);
            mCurrentBaseShaderParams.RimPower = mCurrentShaderParams.RimPower = Mathf.Lerp(mStartShaderParams.RimPower, mEndShaderParams.RimPower, weight);
            mCurrentBaseShaderParams.Sticky = mCurrentShaderParams.Sticky = Mathf.Lerp(mStartShaderParams.Sticky, mEndShaderParams.Sticky, weight);
            mCurrentBaseShaderParams.Metallic = mCurrentShaderParams.Metallic = Mathf.Lerp(mStartShaderParams.Metallic, mEndShaderParams.Metallic, weight);
            mCurrentBaseShaderParams.Invisibility = mCurrentShaderParams.Invisibility = Mathf.Lerp(mStartShaderParams.Invisibility, mEndShaderParams.Invisibility, weight);
            mCurrentBaseShaderParams.Transparency = mCurrentShaderParams.Transparency = Mathf.Lerp(mStartShaderParams.Transparency, mEndShaderParams.Transparency, weight);
        }
        
        // Invisibility:
        if (mInvisibleTween.IsTweening())
        {
            float weight = mInvisibleTween.TweenValue();
            // Returning to None blends toward the base tween's invisibility instead of the end
            // params, so a base transition running at the same time is followed.
            switch (mInvisibleMaterial)
            {
                case PlayerMaterial.PlayerMaterialInvisible.None:
                    mCurrentShaderParams.Invisibility = Mathf.Lerp(mInvisibleStartShaderParams.Invisibility, mCurrentBaseShaderParams.Invisibility, weight);
                    break;
                case PlayerMaterial.PlayerMaterialInvisible.Invisible:
                    mCurrentShaderParams.Invisibility = Mathf.Lerp(mInvisibleStartShaderParams.Invisibility, mInvisibleEndShaderParams.Invisibility, weight);
                    break;
            }
        }
        else if (PlayerMaterial.PlayerMaterialInvisible.None != mInvisibleMaterial)
        {
            // Not tweening. Make sure we've got the end result.
            mCurrentShaderParams.Invisibility = mInvisibleEndShaderParams.Invisibility;
        }
        
        // HitReact:
        if (mHitReactTween.IsTweening())
        {
            // Hit react touches only rim colour and rim power, which the base tween also wrote
            // this frame; the later block wins, which is why the base block must stay first.
            float weight = mHitReactTween.TweenValue();
            switch (mHitReactMaterial)
            {
                case PlayerMaterial.PlayerMaterialHitReact.None:
                    mCurrentShaderParams.RimColour = Vector4.Lerp(mHitReactStartShaderParams.RimColour, mCurrentBaseShaderParams.RimColour, weight);
                    mCurrentShaderParams.RimPower = Mathf.Lerp(mHitReactStartShaderParams.RimPower, mCurrentBaseShaderParams.RimPower, weight);
                    break;
                case PlayerMaterial.PlayerMaterialHitReact.HitReact:
                    mCurrentShaderParams.RimColour = Vector4.Lerp(mHitReactStartShaderParams.RimColour, mHitReactEndShaderParams.RimColour, weight);
                    mCurrentShaderParams.RimPower = Mathf.Lerp(mHitReactStartShaderParams.RimPower, mHitReactEndShaderParams.RimPower, weight);
                    break;
            }
        }
        else if (PlayerMaterial.PlayerMaterialHitReact.None != mHitReactMaterial)
        {
            // Not tweening. Make sure we've got the end result.
            mCurrentShaderParams.RimColour = mHitReactEndShaderParams.RimColour;
            mCurrentShaderParams.RimPower = mHitReactEndShaderParams.RimPower;
        }
        
        // Now that we've done all our calculations, let's apply it all to the material
        mMaterial.SetColor("_Color", mCurrentShaderParams.BaseColour);
        mMaterial.SetColor("_CrestColor", mCurrentShaderParams.CrestColour);
        mMaterial.SetColor("_CrestEmission", mCurrentShaderParams.CrestEmission);
        mMaterial.SetColor("_CrestSpecular", mCurrentShaderParams.CrestSpecular);
        mMaterial.SetColor("_BodyEmission", mCurrentShaderParams.BodyEmission);
        mMaterial.SetColor("_OcclusionEmission", mCurrentShaderParams.OcclusionEmission);
        mMaterial.SetColor("_outline_colour", mCurrentShaderParams.RimColour);
        mMaterial.SetFloat("_outlinewidth", mCurrentShaderParams.RimPower);
        mMaterial.SetFloat("_Sticky", mCurrentShaderParams.Sticky);
        mMaterial.SetFloat("_Metallic", mCurrentShaderParams.Metallic);
        // Invisibility is not written here; it goes to _Invisibility further down, and only while
        // the invisible shader is in use.
        mMaterial.SetFloat("_Transparency", mCurrentShaderParams.Transparency);
        
        // Dual Texture Blending Check:
        if (mCurrentShaderParams.CrestColour.a > 0.0f)
        {
            // Each feature below is switched on when its value is above zero and off at zero or
            // below; a crest colour with alpha 0.3 enables ENABLE_CREST, and tweening that alpha
            // to 0 disables it on the frame it arrives.
            if (!mCrestEnabled)
            {
                mMaterial.EnableKeyword("ENABLE_CREST");
                mCrestEnabled = true;
            }
        }
        else
        {
            if (mCrestEnabled)
            {
                mMaterial.DisableKeyword("ENABLE_CREST");
                mCrestEnabled = false;
            }
        }
        
        // Emission Check:
        if (mCurrentShaderParams.BodyEmission.a > 0.0f)
        {
            if (!mEmissionEnabled)
            {
                mMaterial.EnableKeyword("ENABLE_EMISSION");
                mEmissionEnabled = true;
            }
        }
        else
        {
            if (mEmissionEnabled)
            {
                mMaterial.DisableKeyword("ENABLE_EMISSION");
                mEmissionEnabled = false;
            }
        }
        
        // Rim Check:
        if (mCurrentShaderParams.RimPower > 0.0f)
        {
            if (!mRimEnabled)
            {
                mMaterial.EnableKeyword("ENABLE_RIM");
                mRimEnabled = true;
            }
        }
        else
        {
            if (mRimEnabled)
            {
                mMaterial.DisableKeyword("ENABLE_RIM");
                mRimEnabled = false;
            }
        }
        
        // dual texture blending of body and crest:							
        if (mCurrentShaderParams.Sticky > 0.0f)
        {
            // The texture-blend and texture-base keywords are swapped as a pair: one is enabled
            // and the other disabled.
            if (!mStickyBlendEnabled)
            {
                mMaterial.EnableKeyword("_ENABLE_TEXTURE_BLEND");
                mMaterial.DisableKeyword("_ENABLE_TEXTURE_BASE");
                mStickyBlendEnabled = true;
            }
		}
        else
        {
            if (mStickyBlendEnabled)
            {
                mMaterial.EnableKeyword("_ENABLE_TEXTURE_BASE");
                mMaterial.DisableKeyword("_ENABLE_TEXTURE_BLEND");
                mStickyBlendEnabled = false;
            }
        }

        // metallic
        if (mCurrentShaderParams.Metallic > 0.0f)
        {
            if (!mMetallicEnabled)
            {										
                mMaterial.EnableKeyword("ENABLE_METALLIC"); 
                mMetallicEnabled = true;
            }
		}
        else
        {
            if (mMetallicEnabled)
            {
                mMaterial.DisableKeyword("ENABLE_METALLIC");
                mMetallicEnabled = false;
            }
        }
        
        // transparency
        if (mCurrentShaderParams.Transparency > 0.0f)
        {
            // A requested fade also forces the Fade blend mode even when the params' transparency
            // is zero; Opaque comes back only when both are zero.
            if (!mTransparencyEnabled)
            {
                PlayerMaterialVFX.SetupMaterialWithBlendMode(mMaterial, BlendMode.Fade);
                mTransparencyEnabled = true;
            }
		}
        else if (mRequiredFade > 0.0f)
        {
            if (!mTransparencyEnabled)
            {
                PlayerMaterialVFX.SetupMaterialWithBlendMode(mMaterial, BlendMode.Fade);
                mTransparencyEnabled = true;
            }
        }
        else
        {
            if (mTransparencyEnabled)
            {
                PlayerMaterialVFX.SetupMaterialWithBlendMode(mMaterial, BlendMode.Opaque);
                mTransparencyEnabled = false;
            }
        }

        if (mCurrentShaderParams.Invisibility > 0.0f)
        {
            if (mMaterial.shader != InvisibleShader)
            {
                mMaterial.shader = InvisibleShader;
            }

            // The larger of tweened invisibility and requested fade wins. Refraction shrinks as
            // fade grows: fade 0 gives 0.2, fade 0.5 gives 0.1, and fade 1 or above gives 0,
            // because Mathf.Lerp clamps its weight.
            mMaterial.SetFloat("_Invisibility", Mathf.Max(mCurrentShaderParams.Invisibility, mRequiredFade));
            mMaterial.SetFloat("_Refraction", Mathf.Lerp(0.2f, 0.0f, mRequiredFade));
        }
        else if (mRequiredFade > 0.0f)
        {
            if (mMaterial.shader != InvisibleShader)
            {
                mMaterial.shader = InvisibleShader;
            }

            mMaterial.SetFloat("_Invisibility", Mathf.Max(mCurrentShaderParams.Invisibility, mRequiredFade));
            mMaterial.SetFloat("_Refraction", Mathf.Lerp(0.2f, 0.0f, mRequiredFade));
        }
        else
        {
            // The standard shader comes back only when neither invisibility nor fade is above
            // zero; the shader is compared first so it is assigned only when it changes.
            if (mMaterial.shader != StandardShader)
            {
                mMaterial.shader = StandardShader;
            }
        }

        // Recorded so the early exit at the start of Update can tell a new SetFade request from
        // one already applied.
        mCurrentFade = mRequiredFade;
	}
	
	#endregion
	
	#region Public Methods
	
	/// <summary>
	/// The target is either the default snapshot or the serialized InvisibleMaterial, and Update
	/// reads only the Invisibility field of these end params.
	/// </summary>
	public void SetMaterial(PlayerMaterial.PlayerMaterialInvisible invisibleMaterial)
	{
		mInvisibleMaterial = invisibleMaterial;
		switch (mInvisibleMaterial)
		{
			case PlayerMaterial.PlayerMaterialInvisible.None:
		        mInvisibleEndShaderParams = mDefaultMaterial;
				break;
			case PlayerMaterial.PlayerMaterialInvisible.Invisible:
				mInvisibleEndShaderParams = InvisibleMaterial;
				break;
		}
		
		// The start value is read from the live material, so a transition that interrupts another
		// begins at what is on screen; while the standard shader is active, the body counts as
		// fully visible, 0.
		mInvisibleStartShaderParams.Invisibility = (mMaterial.shader == InvisibleShader) ? mMaterial.GetFloat("_Invisibility") : 0.0f;
		// The tween is given 0, 1 and InvisibleTransitionTime; Update uses its value as the lerp
		// weight from the captured start to the target.
		mInvisibleTween.ChangeTweenParameters(0.0f, 1.0f, InvisibleTransitionTime);
	}
	
	/// <summary>
	/// Follows the same pattern as the invisibility overload, but the start captures rim colour and
	/// power from the material, which Update then blends toward HitReactMaterial or back to the
	/// base rim.
	/// </summary>
	public void SetMaterial(PlayerMaterial.PlayerMaterialHitReact hitReactMaterial)
	{
		mHitReactMaterial = hitReactMaterial;
		switch (mHitReactMaterial)
		{
			case PlayerMaterial.PlayerMaterialHitReact.None:
		        mHitReactEndShaderParams = mDefaultMaterial;
				break;
			case PlayerMaterial.PlayerMaterialHitReact.HitReact:
				mHitReactEndShaderParams = HitReactMaterial;
				break;
		}
		
		mHitReactStartShaderParams.RimColour = mMaterial.GetColor("_outline_colour");
        mHitReactStartShaderParams.RimPower = mMaterial.GetFloat("_outlinewidth");
		mHitReactTween.ChangeTweenParameters(0.0f, 1.0f, HitReactTransitionTime);
	}
	
	/// <summary>
	/// Swaps textures at once, without a tween: None restores the textures captured in Awake, and
	/// Pants copies the three textures from PantsMaterial.
	/// </summary>
	public void SetMaterial(PlayerMaterial.PlayerMaterialPants pantsMaterial)
	{
	    if (null == this.PantsMaterial)
        {
            return;
        }
	    
	    switch (pantsMaterial)
	    {
			case PlayerMaterial.PlayerMaterialPants.None:
                mMaterial.SetTexture("_MainTex", mDefaultMaterial.BaseTexture);
                mMaterial.SetTexture("_BumpMap", mDefaultMaterial.NormalMapTexture);
                mMaterial.SetTexture("_Specular", mDefaultMaterial.SpecularTexture);
	            break;	      
			case PlayerMaterial.PlayerMaterialPants.Pants:
                mMaterial.SetTexture("_MainTex", this.PantsMaterial.GetTexture("_MainTex"));
                mMaterial.SetTexture("_BumpMap", this.PantsMaterial.GetTexture("_BumpMap"));
                mMaterial.SetTexture("_Specular", this.PantsMaterial.GetTexture("_Specular"));
	            break;
	    }
	}
	
	/// <summary>
	/// The status effect and projectile values combine into one lookup, so changing either one
	/// re-targets the base tween using the other's last value.
	/// </summary>
	public void SetMaterial(PlayerMaterial.PlayerMaterialStatusEffect statusEffectMaterial)
	{
		mStatusEffectMaterial = statusEffectMaterial;
		SetMaterialTargetParams();
	}
	
	public void SetMaterial(PlayerMaterial.PlayerMaterialProjectile projectileMaterial)
	{
		mProjectileMaterial = projectileMaterial;
		SetMaterialTargetParams();
	}

    /// <summary>
    /// The value is only stored here; Update applies it on its next run, and it stays in force
    /// until SetFade is called again.
    /// </summary>
    public void SetFade(float fade)
    {
        mRequiredFade = fade;
    }
    
    #endregion
    
    #region Private Methods
	
	/// <summary>
	/// Picks the end params from the two-level table and falls back to the default snapshot if
	/// either index is past the end; status 2 with projectile 1 needs statusEffectMaterials.Count
	/// above 2 and that entry's list count above 1.
	/// </summary>
	private void SetMaterialTargetParams()
	{
		mEndShaderParams = mDefaultMaterial;
		if (statusEffectMaterials.Count > (int)mStatusEffectMaterial && statusEffectMaterials[(int)mStatusEffectMaterial].projectileMaterials.Count > (int)mProjectileMaterial)
		{
			mEndShaderParams = statusEffectMaterials[(int)mStatusEffectMaterial].projectileMaterials[(int)mProjectileMaterial];
		}
		// Start values are read back from the material, so they match what the last Update
		// applied, even partway through a transition.
		mStartShaderParams.BaseColour = mMaterial.GetColor("_Color");
    	mStartShaderParams.CrestColour = mMaterial.GetColor("_CrestColor");
    	mStartShaderParams.CrestEmission = mMaterial.GetColor("_CrestEmission");
    	mStartShaderParams.CrestSpecular = mMaterial.GetColor("_CrestSpecular");
    	mStartShaderParams.BodyEmission = mMaterial.GetColor("_BodyEmission");
    	mStartShaderParams.OcclusionEmission = mMaterial.GetColor("_OcclusionEmission");
		mStartShaderParams.RimColour = mMaterial.GetColor("_outline_colour");
		mStartShaderParams.RimPower = mMaterial.GetFloat("_outlinewidth");
		mStartShaderParams.Sticky = mMaterial.GetFloat("_Sticky");
		mStartShaderParams.Metallic = mMaterial.GetFloat("_Metallic");
		// Works as in the invisibility overload: invisibility reads as 0 unless the invisible
		// shader is active.
		mStartShaderParams.Invisibility = (mMaterial.shader == InvisibleShader) ? mMaterial.GetFloat("_Invisibility") : 0.0f;
		mStartShaderParams.Transparency = mMaterial.GetFloat("_Transparency");
		
		mBaseTween.ChangeTweenParameters(0.0f, 1.0f, BaseTransitionTime);
	}
	
	/// <summary>
	/// Points this component and every renderer at the given material in place of the Awake copy;
	/// the cached keyword flags and the default snapshot keep their earlier values.
	/// </summary>
	public void OverrideVisibleMaterial(Material overrideMaterial)
	{
		mMaterial = overrideMaterial;
		
        for (int i = 0; i < this.Renderers.Count; ++i)
        {
    		this.Renderers[i].sharedMaterial = mMaterial;
        }
	}
	
	/// <summary>
	/// Sets the render state for a blend mode: the RenderType tag, source and destination blend
	/// factors, depth writing, alpha keywords and render queue.
	/// </summary>
	public static void SetupMaterialWithBlendMode(Material material, BlendMode blendMode)
	{
	    switch (blendMode)
	    {
	    	case BlendMode.Opaque:
				material.SetOverrideTag("RenderType", "");
				material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
				material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
				material.SetInt("_ZWrite", 1);
				material.DisableKeyword("_ALPHATEST_ON");
				material.DisableKeyword("_ALPHABLEND_ON");
				material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
				// A render queue of -1 makes the material use its shader's own queue.
				material.renderQueue = -1;
	    		break;
	    	case BlendMode.Cutout:
				material.SetOverrideTag("RenderType", "TransparentCutout");
				material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
				material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
				material.SetInt("_ZWrite", 1);
				material.EnableKeyword("_ALPHATEST_ON");
				material.DisableKeyword("_ALPHABLEND_ON");
				material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
				// 2450 is Unity's AlphaTest queue.
				material.renderQueue = 2450;
	    		break;
	    	case BlendMode.Fade:
				material.SetOverrideTag("RenderType", "Transparent");
				material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
				material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
				material.SetInt("_ZWrite", 0);
				material.DisableKeyword("_ALPHATEST_ON");
				material.EnableKeyword("_ALPHABLEND_ON");
				material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
				// 3001 places the material just after Unity's Transparent queue of 3000.
				material.renderQueue = 3001;
	    		break;
	    	case BlendMode.Transparent:
				material.SetOverrideTag("RenderType", "Transparent");
				material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
				material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
				material.SetInt("_ZWrite", 0);
				material.DisableKeyword("_ALPHATEST_ON");
				material.DisableKeyword("_ALPHABLEND_ON");
				material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
				material.renderQueue = 3001;
	    		break;
	    }
	}
	
	/// <summary>
	/// Update passes only Fade and Opaque to SetupMaterialWithBlendMode.
	/// </summary>
	public enum BlendMode
    {
        Opaque,
        Cutout,
        Fade,
        Transparent,
    }
	
	#endregion
	
	#region Inner Classes
	
	/// <summary>
	/// One complete set of shader values, serializable so that end states can be authored in the
	/// inspector.
	/// </summary>
	[System.Serializable]
	public class PlayerShaderParams
	{
    	/// <summary>
    	/// HDR colour picker with alpha, so these colours can go above 1, as emission values need.
    	/// </summary>
    	[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
		public Color BaseColour;
    	[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
		public Color CrestColour;
    	[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
		public Color CrestEmission;
		public Color CrestSpecular;
    	[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
		public Color BodyEmission;
    	[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
		public Color OcclusionEmission;
    	[ColorUsage(true, true, 0f, 8f, 0.125f, 3f)]
    	[FormerlySerializedAs("OutlineColour")]
	    public Color RimColour;
    	[FormerlySerializedAs("OutlineWidth")]
	    public float RimPower;
		public float Sticky;
		public float Metallic;		
		public float Invisibility;
		public float Transparency;
		public Texture BaseTexture;
		public Texture NormalMapTexture;
		public Texture SpecularTexture;
		
		/// <summary>
		/// Copies field by field so the receiver stays a separate object; colours are structs and
		/// copy by value, while the textures remain shared references.
		/// </summary>
		public void Copy (PlayerShaderParams rhs)
		{
			this.BaseColour = rhs.BaseColour;
			this.CrestColour = rhs.CrestColour;
			this.CrestEmission = rhs.CrestEmission;
			this.CrestSpecular = rhs.CrestSpecular;
			this.BodyEmission = rhs.BodyEmission;
			this.OcclusionEmission = rhs.OcclusionEmission;
			this.RimColour = rhs.RimColour;
			this.RimPower = rhs.RimPower;
			this.Sticky = rhs.Sticky;
			this.Metallic = rhs.Metallic;			
			this.Invisibility = rhs.Invisibility;
			this.Transparency = rhs.Transparency;
			this.BaseTexture = rhs.BaseTexture;
			this.NormalMapTexture = rhs.NormalMapTexture;
			this.SpecularTexture = rhs.SpecularTexture;
		}
	}
	
	[System.Serializable]
	public class PlayerShaderParamsArray
	{
		/// <summary>
		/// Indexed by the projectile value; the capacity of 5 only pre-sizes the list and does not
		/// limit it.
		/// </summary>
		public List<PlayerShaderParams> projectileMaterials = new List<PlayerShaderParams>(5);
	}
	
	#endregion
}
