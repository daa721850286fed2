/*
 * Copies an animator float parameter into a float property on every material of a renderer each
 * frame. Awake hashes both names once, and subclasses override ApplyPropertyValue to write other
 * property types.
 */
using UnityEngine;


public class SetMaterialPropertyFromAnimator : MonoBehaviour
{
	public Animator Animator;
	public Renderer Renderer;
	public string AnimatorParameterName;
	public string MaterialPropertyName;

	protected int mAnimatorParamHash;
	protected int mPropertyId;
	protected Material[] mMaterials;
	
	protected virtual void Awake() 
	{ 
		// Cache
		this.mAnimatorParamHash = Animator.StringToHash(this.AnimatorParameterName);
		this.mPropertyId = Shader.PropertyToID(this.MaterialPropertyName);

		// Renderer.materials returns per-renderer instances, so writes here do not change the
		// shared asset.
		this.mMaterials = this.Renderer.materials;
	}

	// Update methods
	void Update()
	{
		this.ApplyPropertyValue();
	}

	protected virtual void ApplyPropertyValue()
	{
		float value = this.Animator.GetFloat(this.mAnimatorParamHash);

		for (int i=0; i<this.mMaterials.Length; ++i)
		{
			this.mMaterials[i].SetFloat(this.mPropertyId, value);
		}
	}
}
