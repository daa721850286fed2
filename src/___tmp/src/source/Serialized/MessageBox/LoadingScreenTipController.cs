/*
 * Changes the loading-screen tip, either at once or through the animator's "transition" bool. When
 * animated, the text only changes once something calls OnShowNextTip, which also clears the bool.
 */
using UnityEngine;

public class LoadingScreenTipController : MonoBehaviour
{
	public UITextController TipText;

	private Animator mTipAnimator;
	private string mString;

	private int mHashTransition;
	
	private void Awake()
	{
		mTipAnimator = GetComponent<Animator>();
		mHashTransition = Animator.StringToHash("transition");
	}

	public void TransitionToNextTip(string tipString, bool shouldAnimateTransition)
	{
		mString = tipString;
		if (shouldAnimateTransition && mTipAnimator != null)
		{
			mTipAnimator.SetBool(mHashTransition, true);
		}
		else
		{
			OnShowNextTip();
		}
	}

	public void OnShowNextTip()
	{
		TipText.Text = mString;
		if (mTipAnimator != null)
		{
			mTipAnimator.SetBool(mHashTransition, false);
		}
	}
}
