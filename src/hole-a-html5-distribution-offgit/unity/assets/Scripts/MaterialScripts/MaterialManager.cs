/*
 * Keeps this component's own copy of each shared material, puts those copies on the mapped
 * renderers, and drives them by index through blend, fade, layer and render-queue settings. Every
 * per-material array runs parallel to sharedMaterials. InitPropeties builds them lazily, and every
 * public setter calls it first. Changing a source material or a blend weight rebuilds the copy's
 * properties from the source and the blend material. Fade then applies alpha on top, and any fade
 * below one forces the alpha-blended mode. The applied render queue is a stored base plus two per
 * layer.
 */
using System;
using UnityEngine;

public class MaterialManager : MonoBehaviour {
	
	[Serializable]
	public class RendererMap {
		public Renderer renderer;
		public int[] materials;
	}

	private const int layerSize = 2;

	public RendererMap[] rendererMaps;
	public Material[] sharedMaterials;

	/// <summary>
	/// Optional material each copy is blended toward; while it is null, the copy mirrors its source
	/// whatever the blend weight.
	/// </summary>
	private Material[] m_blendMaterials;
	private Material[] m_materials;
	/// <summary>
	/// Base render queue per material before the layer offset, seeded from each shared material's
	/// own queue.
	/// </summary>
	private int[] m_renderQueues;
	/// <summary>
	/// Blend mode each shared material had at setup; SetFadeWeight returns to it once fade reaches
	/// one.
	/// </summary>
	private int[] m_sharedBlendMode;
	/// <summary>
	/// Blend mode currently applied to each copy, so SetBlendMode can skip work when the mode is
	/// unchanged.
	/// </summary>
	private int[] m_blendMode;
	private int[] m_layer;
	private float[] m_blendWeights;
	private float[] m_fadeWeigths;
	/// <summary>
	/// Color each copy shows at full fade, captured after blending; fading only scales its alpha.
	/// </summary>
	private Color[] m_colors;

	private bool m_isSetup;
	/// <summary>
	/// Stays -1 until InitPropeties resolves the shader property IDs.
	/// </summary>
	private int m_modeId = -1;
	private int m_colorId = -1;
	private int m_srcBlendId = -1;
	private int m_dstBlendId = -1;
	private int m_zWriteId = -1;

	public int materialCount { get { return sharedMaterials == null ? 0 : sharedMaterials.Length; } }
	
	private Material CopyMaterial(Material mat) {
		var copiedMat = new Material(mat);
		copiedMat.name = mat.name + " (Managed Instance)";
		// DontSaveInEditor keeps the runtime copy out of saved scenes.
		copiedMat.hideFlags = HideFlags.DontSaveInEditor;
		return copiedMat;
	}

	private void InitPropeties() {
		// Runs once per component; later calls return at once.
		if (!m_isSetup) {
			m_isSetup = true;
			m_modeId = Shader.PropertyToID("_Mode");
			m_colorId = Shader.PropertyToID("_Color");
			m_srcBlendId = Shader.PropertyToID("_SrcBlend");
			m_dstBlendId = Shader.PropertyToID("_DstBlend");
			m_zWriteId = Shader.PropertyToID("_ZWrite");

			m_materials = new Material[sharedMaterials.Length];
			m_blendMaterials = new Material[sharedMaterials.Length];

			for (int i = 0; i < m_materials.Length; i++) {
				m_materials[i] = CopyMaterial(sharedMaterials[i]);
				m_blendMaterials[i] = null;
			}
			m_sharedBlendMode = new int[sharedMaterials.Length];
			m_blendMode = new int[sharedMaterials.Length];
			m_renderQueues = new int[m_materials.Length];
			for (int i = 0; i < sharedMaterials.Length; i++) {
				m_sharedBlendMode[i] = GetMode(sharedMaterials[i]);
				m_blendMode[i] = m_sharedBlendMode[i];
				m_renderQueues[i] = sharedMaterials[i].renderQueue;
			}

			m_colors = new Color[sharedMaterials.Length];
			for (int i = 0; i < sharedMaterials.Length; i++)
				m_colors[i] = sharedMaterials[i].HasProperty(m_colorId) ? sharedMaterials[i].GetColor(m_colorId) : Color.black;

			m_layer = new int[m_materials.Length];
			m_blendWeights = new float[m_materials.Length];
			m_fadeWeigths = new float[m_materials.Length];
			for (int i = 0; i < sharedMaterials.Length; i++) {
				m_layer[i] = 0;
				m_blendWeights[i] = 0f;
				m_fadeWeigths[i] = 1f;
			}

			// Renderer slots are rewired only in play mode, so calls in edit mode build the copies
			// without touching scene renderers.
			if (Application.isPlaying) {
				for (int i = 0; i < rendererMaps.Length; i++) {
					// This getter hands back a copy of the array, so the edited array has to be
					// assigned back after the loop to take effect.
					Material[] sharedRendererMaterials = rendererMaps[i].renderer.sharedMaterials;
					for (int j = 0; j < rendererMaps[i].materials.Length; j++) {
						if (rendererMaps[i].materials[j] >= 0)
							sharedRendererMaterials[j] = m_materials[rendererMaps[i].materials[j]];
					}
					rendererMaps[i].renderer.sharedMaterials = sharedRendererMaterials;
				}
			}
		}
	}

	private void Awake()
	{
		InitPropeties();
	}

	public void SetMaterial(int index, Material mat) {
		InitPropeties();
		// Setting the same material does nothing. Otherwise the copy's shader follows the new
		// source, then blending and fading run in that order, because blending overwrites the
		// color that fading scales.
		if (sharedMaterials[index] != mat) {
			sharedMaterials[index] = mat;
			if (m_materials[index].shader != mat.shader) {
				m_materials[index].shader = mat.shader;
			}
			BlendMaterial(index);
			FadeMaterial(index);
		}
	}

	private void BlendMaterial(int index) {
		// Blending applies only with a positive weight and a blend material set. Example: weight
		// 0.25 interpolates a quarter of the way toward the blend material, and weight 1 or more
		// copies it outright.
		if (m_blendWeights[index] > 0 && m_blendMaterials[index] != null) {
			if (m_blendWeights[index] < 1f) {
				// This interpolated path leaves blend mode and render queue as they were; only the
				// full-copy paths resync them.
				m_materials[index].Lerp(sharedMaterials[index], m_blendMaterials[index], m_blendWeights[index]);
			} else {
				m_materials[index].CopyPropertiesFromMaterial(m_blendMaterials[index]);
				SyncBlendMode(index, m_blendMaterials[index]);
				UpdateRenderQueue(index);
			}
		} else {
			m_materials[index].CopyPropertiesFromMaterial(sharedMaterials[index]);
			SyncBlendMode(index, sharedMaterials[index]);
			UpdateRenderQueue(index);
		}
		// Caches the blended color so FadeMaterial scales it rather than the source's color.
		m_colors[index] = m_materials[index].color;
	}

	// Copying a material's properties resets the blend mode to that material's own; a fade below one keeps it transparent.
	private void SyncBlendMode(int index, Material source) {
		m_blendMode[index] = GetMode(source);
		if (m_fadeWeigths[index] < 1f)
			SetBlendMode(index, 2);
	}

	private void FadeMaterial(int index) {
		// Alpha becomes the cached alpha times the weight: alpha 0.8 at weight 0.5 gives 0.4. A
		// weight at or below zero gives 0, and one or above restores the cached color.
		if (m_fadeWeigths[index] < 1f) {
			var color = m_colors[index];
			if (m_fadeWeigths[index] > 0f)
				color.a = Mathf.Lerp(0f, color.a, m_fadeWeigths[index]);
			else
				color.a = 0;
			m_materials[index].color = color;
		} else {
			m_materials[index].color = m_colors[index];
		}
	}

	public void SetBlendMaterial(int index, Material mat) {
		InitPropeties();
		m_blendMaterials[index] = mat;
	}

	public Material GetMaterial(int index) {
		InitPropeties();
		return m_materials[index];
	}

	/// <summary>
	/// Stores a new base queue, and the layer offset is added on top when it is applied.
	/// </summary>
	public void SetRenderQueue(int index, int renderQueue) {
		InitPropeties();
		m_renderQueues[index] = renderQueue;
		UpdateRenderQueue(index);
	}
	public int GetRenderQueue(int index) {
		InitPropeties();
		// Returns the applied queue including the layer offset, not the stored base.
		return m_materials[index].renderQueue;
	}
	
	//Private: it's not suppose to be called anywhere else
	private void UpdateRenderQueue(int index) {
		// Example: base 3000 on layer 3 gives 3000 + 3 * 2 = 3006.
		m_materials[index].renderQueue = m_renderQueues[index] + m_layer[index] * layerSize;
	}

	public void SetFadeWeight(int index, float weight) {
		InitPropeties();
		// Any weight below one switches the copy to mode 2 so alpha shows, and one or more
		// restores the setup mode. The mode switch happens before the weight is stored.
		SetBlendMode(index, weight < 1f ? 2 : m_sharedBlendMode[index]);
		m_fadeWeigths[index] = weight;
		FadeMaterial(index);
	}
	public float GetFadeWeight(int index) {
		// Reads without running setup, so Awake or an earlier setter must have built the arrays.
		return m_fadeWeigths[index];
	}

	public void SetBlendWeight(int index, float weight) {
		InitPropeties();
		m_blendWeights[index] = weight;
		BlendMaterial(index);
		FadeMaterial(index);
	}
	public float GetBlendWeight(int index) {
		return m_blendWeights[index];
	}

	private void SetBlendMode(int index, int blendMode) {
		// Acts only when the mode changes. Each case sets the RenderType tag, blend factors, depth
		// writes and keywords, then replaces the stored base queue with that mode's standard
		// queue, so an earlier custom base is lost. Values outside zero to three only update _Mode
		// and m_blendMode.
		if (m_blendMode[index] != blendMode) {
			m_blendMode[index] = blendMode;
			Material material = m_materials[index];
			material.SetInt(m_modeId, blendMode);
			switch (blendMode) {
				case 0:
					material.SetOverrideTag("RenderType", string.Empty);
					material.SetInt(m_srcBlendId, (int)UnityEngine.Rendering.BlendMode.One);
					material.SetInt(m_dstBlendId, (int)UnityEngine.Rendering.BlendMode.Zero);
					material.SetInt(m_zWriteId, 1);
					material.DisableKeyword("_ALPHATEST_ON");
					material.DisableKeyword("_ALPHABLEND_ON");
					material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
					SetRenderQueue(index, (int)UnityEngine.Rendering.RenderQueue.Geometry);
					break;
				case 1:
					material.SetOverrideTag("RenderType", "TransparentCutout");
					material.SetInt(m_srcBlendId, (int)UnityEngine.Rendering.BlendMode.One);
					material.SetInt(m_dstBlendId, (int)UnityEngine.Rendering.BlendMode.Zero);
					material.SetInt(m_zWriteId, 1);
					material.EnableKeyword("_ALPHATEST_ON");
					material.DisableKeyword("_ALPHABLEND_ON");
					material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
					SetRenderQueue(index, (int)UnityEngine.Rendering.RenderQueue.AlphaTest);
					break;
				case 2:
					material.SetOverrideTag("RenderType", "Transparent");
					material.SetInt(m_srcBlendId, (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
					material.SetInt(m_dstBlendId, (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
					material.SetInt(m_zWriteId, 0);
					material.DisableKeyword("_ALPHATEST_ON");
					material.EnableKeyword("_ALPHABLEND_ON");
					material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
					SetRenderQueue(index, (int)UnityEngine.Rendering.RenderQueue.Transparent);
					break;
				case 3:
					material.SetOverrideTag("RenderType", "Transparent");
					material.SetInt(m_srcBlendId, (int)UnityEngine.Rendering.BlendMode.One);
					material.SetInt(m_dstBlendId, (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
					material.SetInt(m_zWriteId, 0);
					material.DisableKeyword("_ALPHATEST_ON");
					material.DisableKeyword("_ALPHABLEND_ON");
					material.EnableKeyword("_ALPHAPREMULTIPLY_ON");
					SetRenderQueue(index, (int)UnityEngine.Rendering.RenderQueue.Transparent);
					break;
			}
		}
	}

	private int GetMode(Material material) {
		// Uses _Mode when present. Otherwise the queue decides: below AlphaTest (2450) gives 0,
		// below Transparent (3000) gives 1. From 3000 up, SrcAlpha with OneMinusSrcAlpha gives 2,
		// other factors give 3, and missing factor properties give 2. Example: queue 2000 gives 0.
		if (material.HasProperty(m_modeId)) {
			return material.GetInt(m_modeId);
		} else {
			int renderQueue = material.renderQueue;
			if (renderQueue < (int)UnityEngine.Rendering.RenderQueue.AlphaTest) {
				return 0;
			} else if (renderQueue < (int)UnityEngine.Rendering.RenderQueue.Transparent) {
				return 1;
			} else {
				if (material.HasProperty(m_srcBlendId) && material.HasProperty(m_dstBlendId)) {
					int srcBlend = material.GetInt(m_srcBlendId);
					int dstBlend = material.GetInt(m_dstBlendId);
					if (srcBlend == (int)UnityEngine.Rendering.BlendMode.SrcAlpha && dstBlend == (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha) {
						return 2;
					} else {
						return 3;
					}
				} else {
					return 2;
				}
			}
		}
	}

	public void SetLayer(int index, int layer) {
		InitPropeties();
		// Each layer step lifts the applied queue by two without touching the stored base.
		m_layer[index] = layer;
		UpdateRenderQueue(index);
	}
	public int GetLayer(int index){
		return m_layer[index];
	}

	private void OnDestroy() {
		// Destroys only the copies made at setup; the shared source materials are left alone.
		if (m_materials != null)
			for (int i = 0; i < m_materials.Length; i++)
				if (m_materials[i] != null) Destroy(m_materials[i]);
	}
}
