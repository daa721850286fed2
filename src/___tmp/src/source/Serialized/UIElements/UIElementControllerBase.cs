/*
 * Base for UI elements that can replay an optional SimpleTweener animation. Awake records the
 * local transform and switches off both the tweener and this component; PlayAnimation activates
 * the object, puts the recorded transform back and restarts the tweener, so each replay starts
 * from the same pose.
 */
using UnityEngine;

public abstract class UIElementControllerBase : MonoBehaviour
{
	public bool Visible
	{
		get { return gameObject.activeInHierarchy; }
		set { gameObject.SetActive(value); }
	}

	private SimpleTweener mTweener;
	private Vector3 mStartPosition = new Vector3();
	private Quaternion mStartRotation = new Quaternion();
	private Vector3 mStartScale = new Vector3();

	protected virtual void Awake()
	{
		mTweener = GetComponent<SimpleTweener>();
		if (mTweener != null)
		{
			mTweener.enabled = false;
		}
		mStartPosition = transform.localPosition;
		mStartRotation = transform.localRotation;
		mStartScale = transform.localScale;
		enabled = false;
	}

	public void PlayAnimation()
	{
		Visible = true;
		if (mTweener != null)
		{
			transform.localPosition = mStartPosition;
			transform.localRotation = mStartRotation;
			transform.localScale = mStartScale;
			mTweener.DoReset();
			mTweener.enabled = true;
		}
	}
}
