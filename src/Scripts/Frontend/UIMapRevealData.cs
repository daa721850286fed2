/*
 * Holds the animator, image and reveal material of one map area. OnAreaReveal dispatches
 * MapAreaRevealEvent.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMapRevealData : MonoBehaviour
{
	public TweenParams ZoomParams;

	public Transform RevealPoint;

	[Range(0.5f, 3f)]
	public float ZoomScale = 1f;

	private Animator mAnimator;

	private Image mImage;

	private Material mRevealMaterial;

	public Animator Animator => mAnimator;

	public Image Image => mImage;

	public Material RevealMaterial => mRevealMaterial;

	public void OnAreaReveal()
	{
		EventDispatcher<MapAreaRevealEvent>.Dispatch();
	}

	private void Awake()
	{
		mAnimator = base.gameObject.GetComponentWithAssert<Animator>();
		mImage = base.gameObject.GetComponentWithAssert<Image>();
		// The image's material is kept as the reveal material, and then removed from the image, so
		// the image draws with the default UI material until something applies the reveal
		// material.
		mRevealMaterial = mImage.material;
		mImage.material = null;
	}
}
