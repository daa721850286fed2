/*
 * Rotates a bridge between its rest pose and a wind-tilted pose while wind is present. The tilted
 * pose is the starting local Euler angles plus BridgeRotationFromWind. Wind entering starts a
 * tween toward the tilted pose, and wind leaving or being disabled starts one back. Update then
 * slerps between the two poses on unscaled time until the tween ends.
 */
using UnityEngine;

public class BridgeWindTrigger : MonoBehaviour, ITriggeredByWind
{
	private enum TweenDirection
	{
		None,
		TweeningUp,
		TweeningDown
	}

	public Transform BridgeBody;

	public TweenParams WindRotateEnterTweenParam;

	public TweenParams WindRotateExitTweenParams;

	public Vector3 BridgeRotationFromWind;

	private TweenFloat mWindRotationTween;

	private Vector3 mBridgeStartRotation;

	private Vector3 mBridgeEndRotation;

	private TweenDirection mTweenDirection;

	private float mTweenValue = 1f;

	private void Awake()
	{
		mBridgeStartRotation = BridgeBody.localEulerAngles;
		mBridgeEndRotation = mBridgeStartRotation + BridgeRotationFromWind;
		// mTweenValue starts at 1, so the first tween runs from 0 to 1.
		mWindRotationTween = new TweenFloat(1f - mTweenValue, 1f, WindRotateEnterTweenParam);
	}

	public void OnWindEnterTrigger(Transform windTransform)
	{
		// Each new tween starts at 1 minus the current progress, and the slerp endpoints are
		// swapped. This keeps the pose continuous. For example, if the upward tween stopped at
		// 0.3, the bridge is 30% tilted; the exit tween then starts at 0.7 from the tilted pose,
		// which is the same 30% tilt.
		mWindRotationTween.ChangeTweenParameters(1f - mTweenValue, 1f, WindRotateEnterTweenParam);
		mTweenDirection = TweenDirection.TweeningUp;
	}

	public void OnWindExitTrigger(Transform windTransform)
	{
		OnWindExit();
	}

	public void OnWindDisabled(OnDisableNotifier onDisableNotifier)
	{
		OnWindExit();
	}

	private void OnWindExit()
	{
		mWindRotationTween.ChangeTweenParameters(1f - mTweenValue, 1f, WindRotateExitTweenParams);
		mTweenDirection = TweenDirection.TweeningDown;
	}

	private void Update()
	{
		if (mTweenDirection == TweenDirection.TweeningUp)
		{
			mTweenValue = mWindRotationTween.TweenValue(UnityEngine.Time.unscaledDeltaTime);
			BridgeBody.localRotation = Quaternion.Slerp(Quaternion.Euler(mBridgeStartRotation), Quaternion.Euler(mBridgeEndRotation), mTweenValue);
			if (!mWindRotationTween.IsTweening())
			{
				mTweenDirection = TweenDirection.None;
			}
		}
		else if (mTweenDirection == TweenDirection.TweeningDown)
		{
			mTweenValue = mWindRotationTween.TweenValue(UnityEngine.Time.unscaledDeltaTime);
			BridgeBody.localRotation = Quaternion.Slerp(Quaternion.Euler(mBridgeEndRotation), Quaternion.Euler(mBridgeStartRotation), mTweenValue);
			if (!mWindRotationTween.IsTweening())
			{
				mTweenDirection = TweenDirection.None;
			}
		}
	}
}
