/*
 * Controls how the player's renderers look. It forwards material variants to every
 * PlayerMaterialVFX child, fades the listed renderers' shared materials between opaque and
 * alpha-blended setups, and flashes them by toggling their GameObjects. Awake records each shared
 * material's original transparency and alpha so a fade can be undone. SetFade changes blend
 * settings only when the fade crosses between zero and non-zero, or when forced. Flash runs as a
 * coroutine on CoroutineHelper while the forced flag is set or LateUpdate's countdown is above
 * zero.
 */
using System.Collections;
using UnityEngine;

public class PlayerMaterial : MonoBehaviour
{
	/// <summary>
	/// One entry per renderer in Renderers, holding the state of each of its shared materials in
	/// the same order.
	/// </summary>
	private struct RendererIntialState
	{
		public MaterialInitialState[] sharedMaterials;
	}

	private struct MaterialInitialState
	{
		public bool isTransparent;

        public float alphaChannel;
	}

	public enum PlayerMaterialHitReact
	{
		None,
		HitReact,

		Count
	}

	public enum PlayerMaterialInvisible
	{
		None,
		Invisible,

		Count
	}

	public enum PlayerMaterialPants
	{
		None,
		Pants,

		Count
	}

	public enum PlayerMaterialProjectile
	{
		None,
		FireProjectile,
		WaterProjectile,
		IceProjectile,
		BombProjectile,

		Count
	}

	public enum PlayerMaterialStatusEffect
	{
		None,
		Heavy,
		Luminous,
        Flaming,
        Charged,
        Sticky,

		Count
	}

	[Header("Set renderers to fade that are not already set in PlayerMaterialVFX.")]
	[Header("Set one renderer for each shared material.")]
	public Renderer[] Renderers;
	public Renderer[] LayleeRenderers;
	public float MinDistanceForFade = 1.0f;
	public float MaxDistanceForFade = 1.5f;
	public float MinFadeValue = 0.8f;
	public float MaxFadeValue = 0.95f;
	public float FadeFocusYOffset = 2.0f;
    public float FlashSwitchTime = 0.1f;
    
    private PlayerMaterialVFX[] mPlayerMaterialVFX;
	private bool mMaterialSetToFade = false;
	private float mCurrentFade = 0.0f;
    private bool mForceFlash;
	private float mFlashTime = 0.0f;
    private WaitForUnscaledSeconds mFlashWait;
    private Coroutine mFlashCoroutine;
    private bool mFlashLaylee;
    /// <summary>
    /// Indexed in step with Renderers and with each renderer's sharedMaterials, so neither list may
    /// change order or length after Awake.
    /// </summary>
    private RendererIntialState[] InitialStateRenderers;

    void Awake()
	{
		mPlayerMaterialVFX = GetComponentsInChildren<PlayerMaterialVFX>();
		if (Renderers != null && Renderers.Length > 0)
		{
			InitialStateRenderers = new RendererIntialState[Renderers.Length];
			for(int iRenderer = 0; iRenderer < Renderers.Length; ++iRenderer)
			{
				int sharedMaterialsLength = Renderers[iRenderer].sharedMaterials.Length;
				InitialStateRenderers[iRenderer].sharedMaterials = new MaterialInitialState[sharedMaterialsLength];
				for(int iSharedMaterials = 0; iSharedMaterials < sharedMaterialsLength; ++iSharedMaterials)
				{
					Material sharedMaterial = Renderers[iRenderer].sharedMaterials[iSharedMaterials];
					// With searchFallbacks set to false, GetTag reads only the shader's own
					// RenderType tag; "Transparent" marks a material that must stay alpha-blended
					// after a fade ends.
					string tag = sharedMaterial.GetTag("RenderType", false);
					InitialStateRenderers[iRenderer].sharedMaterials[iSharedMaterials].isTransparent = (tag == "Transparent");
                    int colorPropertyNameID = Shader.PropertyToID("_Color");
                    // Materials without _Color store 255 as their alpha.
                    InitialStateRenderers[iRenderer].sharedMaterials[iSharedMaterials].alphaChannel = sharedMaterial.HasProperty(colorPropertyNameID) ? sharedMaterial.GetColor(colorPropertyNameID).a : 255.0f;
				}
			}
		}

        // Built once from FlashSwitchTime, so later edits to that field do not change the flash
        // speed.
        mFlashWait = new WaitForUnscaledSeconds(FlashSwitchTime);

        EventDispatcher<PlayerTransformedEvent>.Subscribe(PlayerTransformed);
    }

    private void PlayerTransformed(PlayerTransformedEvent ev)
    {
        // Forces the current fade to be applied again to every active renderer after a
        // transformation.
        SetFade(mCurrentFade, true);
    }

    private void LateUpdate()
	{
		// Requests zero fade each frame; SetFade returns early while the current fade is already
		// zero.
		float fade = 0.0f;
		SetFade(fade);

		// Counts the timed flash down on unscaled time; the Flash loop checks this value before
		// each off/on cycle.
		MoveMath.CountdownToZero(ref mFlashTime, Time.unscaledDeltaTime);
	}

	/// <summary>
	/// Each SetMaterial overload passes its value to every PlayerMaterialVFX that was found under
	/// this object when Awake ran.
	/// </summary>
	public void SetMaterial(PlayerMaterialInvisible invisibleMaterial)
	{
		for (int iPlayerMaterialVFX = 0; iPlayerMaterialVFX < mPlayerMaterialVFX.Length; ++iPlayerMaterialVFX)
		{
			mPlayerMaterialVFX[iPlayerMaterialVFX].SetMaterial(invisibleMaterial);
		}
	}

	public void SetMaterial(PlayerMaterialHitReact hitReactMaterial)
	{
		for (int iPlayerMaterialVFX = 0; iPlayerMaterialVFX < mPlayerMaterialVFX.Length; ++iPlayerMaterialVFX)
		{
			mPlayerMaterialVFX[iPlayerMaterialVFX].SetMaterial(hitReactMaterial);
		}
	}

	public void SetMaterial(PlayerMaterialPants pantsMaterial)
	{
		for (int iPlayerMaterialVFX = 0; iPlayerMaterialVFX < mPlayerMaterialVFX.Length; ++iPlayerMaterialVFX)
		{
			mPlayerMaterialVFX[iPlayerMaterialVFX].SetMaterial(pantsMaterial);
		}
	}

	public void SetMaterial(PlayerMaterialStatusEffect statusEffectMaterial)
	{
		for (int iPlayerMaterialVFX = 0; iPlayerMaterialVFX < mPlayerMaterialVFX.Length; ++iPlayerMaterialVFX)
		{
			mPlayerMaterialVFX[iPlayerMaterialVFX].SetMaterial(statusEffectMaterial);
		}
	}

	public void SetMaterial(PlayerMaterialProjectile projectileMaterial)
	{
		for (int iPlayerMaterialVFX = 0; iPlayerMaterialVFX < mPlayerMaterialVFX.Length; ++iPlayerMaterialVFX)
		{
			mPlayerMaterialVFX[iPlayerMaterialVFX].SetMaterial(projectileMaterial);
		}
	}

	public void StartFlash(float flashTime = 0.0f, bool flashLaylee = false)
	{
        // A zero flash time means flashing continues until StopFlash. Any other value flashes for
        // about that many unscaled seconds, so 1.0 with FlashSwitchTime at 0.1 gives about five
        // off/on cycles.
        if (flashTime == 0.0f)
        {
            mForceFlash = true;
            mFlashTime = 0.0f;
        }
        else
        {
            mForceFlash = false;
            mFlashTime = flashTime;
        }

        mFlashLaylee = flashLaylee;

		// Only one flash coroutine runs at a time; a call made while it is active just updates the
		// flag, countdown and Laylee choice that it reads.
		if (mFlashCoroutine == null)
        {
            // Hosted on CoroutineHelper rather than on this component, so OnDestroy stops it
            // explicitly while the helper still exists.
            mFlashCoroutine = CoroutineHelper.instance.StartCoroutine(Flash());
        }
	}

	public void StopFlash()
	{
        // Lets the running Flash loop end after its current off/on cycle.
        mForceFlash = false;
        mFlashTime = 0.0f;
    }

	private void SetFade(float fade, bool forceUpdateMaterials = false)
	{
        // Skips the work when the fade is unchanged, unless a forced refresh is requested.
        if (!forceUpdateMaterials && Mathf.Approximately(fade, mCurrentFade))
        {
            return;
        }

		for (int iPlayerMaterialVFX = 0; iPlayerMaterialVFX < mPlayerMaterialVFX.Length; ++iPlayerMaterialVFX)
		{
			mPlayerMaterialVFX[iPlayerMaterialVFX].SetFade(fade);
		}

		bool setToFade = false;
		bool setToDefault = false;
		// Blend settings change only when switching between zero and positive fade; a negative
		// fade changes neither setting.
		if (fade > 0.0f)
		{
			if (mMaterialSetToFade == false || forceUpdateMaterials)
			{
				setToFade = true;
				mMaterialSetToFade = true;
			}
		}
		else if (fade == 0.0f)
		{
			if (mMaterialSetToFade == true || forceUpdateMaterials)
			{
				setToDefault = true;
				mMaterialSetToFade = false;
			}
		}

		for (int iRenderers = 0; iRenderers < Renderers.Length; ++iRenderers)
		{
            // Renderers whose GameObject is inactive, including ones hidden mid-flash, keep their
            // previous material settings.
            if (Renderers[iRenderers].gameObject.activeInHierarchy)
            { 
				for (int iSharedMaterials = 0; iSharedMaterials < Renderers[iRenderers].sharedMaterials.Length; ++iSharedMaterials)
                {
                    Material sharedMaterial = Renderers[iRenderers].sharedMaterials[iSharedMaterials];
                    MaterialInitialState initialState = InitialStateRenderers[iRenderers].sharedMaterials[iSharedMaterials];
					
					Color color = sharedMaterial.color;
					// A fade of 0.2 gives an alpha of 0.8.
					color.a = 1.0f - fade;

					// Alpha-blended setup with no depth writes, drawn in render queue Transparent
					// + 1.
					if (setToFade)
					{
						sharedMaterial.SetFloat("_Mode", 2.0f);
						sharedMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
						sharedMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
						sharedMaterial.SetInt("_ZWrite", 0);
						sharedMaterial.DisableKeyword("_ALPHATEST_ON");
						sharedMaterial.EnableKeyword("_ALPHABLEND_ON");
						sharedMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
						sharedMaterial.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent + 1;
					}
					else if (setToDefault)
					{
						// Materials that started out transparent stay alpha-blended and get their
						// recorded alpha back instead of 1.
						if (initialState.isTransparent)
						{
							sharedMaterial.SetFloat("_Mode", 2.0f);
							sharedMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
							sharedMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
                            sharedMaterial.SetInt("_ZWrite", 0);
							sharedMaterial.DisableKeyword("_ALPHATEST_ON");
							sharedMaterial.EnableKeyword("_ALPHABLEND_ON");
							sharedMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
							sharedMaterial.renderQueue = (int)UnityEngine.Rendering.RenderQueue.Transparent + 1;
							color.a = initialState.alphaChannel;
						}
						else
						{
							sharedMaterial.SetFloat("_Mode", 0.0f);
							sharedMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
							sharedMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
							sharedMaterial.SetInt("_ZWrite", 1);
							sharedMaterial.DisableKeyword("_ALPHATEST_ON");
							sharedMaterial.DisableKeyword("_ALPHABLEND_ON");
							sharedMaterial.DisableKeyword("_ALPHAPREMULTIPLY_ON");
							// A render queue of -1 makes the material use its shader's own queue
							// again.
							sharedMaterial.renderQueue = -1;
						}
					}

					// Edits shared materials, so every renderer that uses the same material asset
					// changes with them.
					sharedMaterial.color = color;
				}
			}
		}

		mCurrentFade = fade;
    }

	public void OnDestroy()
	{
        EventDispatcher<PlayerTransformedEvent>.Unsubscribe(PlayerTransformed);
        
        if (mFlashCoroutine != null && CoroutineHelper.exists)
        {
            CoroutineHelper.instance.StopCoroutine(mFlashCoroutine);
        }
	}

    private IEnumerator Flash()
    {
        // The condition is checked only after a full off/on cycle, so a loop that ends by its
        // condition leaves the renderers active.
        while (mForceFlash || mFlashTime > 0.0f)
        {
            // Holds the flash while the game is paused.
            while (PauseController.instance.IsPaused)
            {
                yield return null;
            }
                                
            mFlashWait.Reset();
            yield return mFlashWait;
            for (int iPlayerRenderer = 0; iPlayerRenderer < Renderers.Length; ++iPlayerRenderer)
            {
                Renderers[iPlayerRenderer].gameObject.SetActive(false);
            }
            if (mFlashLaylee)
            {
                for (int iLayleeRenderer = 0; iLayleeRenderer < LayleeRenderers.Length; ++iLayleeRenderer)
                {
                    LayleeRenderers[iLayleeRenderer].gameObject.SetActive(false);
                }
            }

            mFlashWait.Reset();
            yield return mFlashWait;
            for (int iPlayerRenderer = 0; iPlayerRenderer < Renderers.Length; ++iPlayerRenderer)
            {
                Renderers[iPlayerRenderer].gameObject.SetActive(true);
            }
            if (mFlashLaylee)
            {
                for (int iLayleeRenderer = 0; iLayleeRenderer < LayleeRenderers.Length; ++iLayleeRenderer)
                {
                    LayleeRenderers[iLayleeRenderer].gameObject.SetActive(true);
                }
            }
        }

        // Cleared so that the next StartFlash starts a new coroutine.
        mFlashCoroutine = null;
    }
}
