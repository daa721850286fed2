/*
 * Drives a map marker's reveal through two animator bools whose names are hashed once in Awake.
 * RevealMarker hides the glow and starts the reveal animation. OnMarkerRevealfinish runs when the
 * reveal state exits, or directly to skip the reveal; it turns the glow back on and sets the
 * already-revealed bool.
 */
using UnityEngine;

public class UIMarkerRevealController : MonoBehaviour
{
	public GameObject GlowEffect;

	private Animator mRevealAnimator;

	private int mMarkerRevealAnimationID;

	private int mMarkerAlreadyRevealedAnimationID;

	private void Awake()
	{
		mRevealAnimator = this.GetComponentWithAssert<Animator>();
		mMarkerRevealAnimationID = Animator.StringToHash("Revealed");
		mMarkerAlreadyRevealedAnimationID = Animator.StringToHash("AlreadyRevealed");
	}

	public void RevealMarker()
	{
		GlowEffect.SetActive(value: false);
		mRevealAnimator.SetBool(mMarkerRevealAnimationID, value: true);
	}

	public void OnMarkerRevealfinish()
	{
		GlowEffect.SetActive(value: true);
		mRevealAnimator.SetBool(mMarkerAlreadyRevealedAnimationID, value: true);
	}
}
