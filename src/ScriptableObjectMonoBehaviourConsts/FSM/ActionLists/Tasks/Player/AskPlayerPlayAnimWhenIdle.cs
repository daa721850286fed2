/*
 * NodeCanvas action that waits until the player's state machine is in its 2D or 3D idle state,
 * then cross-fades the player's current animator into a named state and ends. The state name is
 * hashed once at init.
 */
using UnityEngine;

using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Category ("Scriptos/Player")]
public class AskPlayerPlayAnimWhenIdle : PlayerActionTask
{
	public BBParameter<string> AnimStateName;
	public BBParameter<float> BlendTime;

	bool mReadyToPlayAnim = false;
	int mAnimHash;

	protected override string OnInit()
	{
		mAnimHash = Animator.StringToHash(AnimStateName.value);
		return base.OnInit();
	}

	protected override void OnUpdate()
	{
		base.OnUpdate();

		// The flag was set on an earlier update, so the cross-fade runs one update after idle is
		// seen, and the state is not checked again.
		if (mReadyToPlayAnim)
		{
			mPlayerLogic.MyPlayerXFModels.GetAnimatorCurrent().CrossFadeInFixedTime(mAnimHash, BlendTime.value);
			mReadyToPlayAnim = false;
			EndAction();
		}
		else
		{
			mReadyToPlayAnim = (mPlayerLogic.StateLogic.GetState() == mPlayerLogic.States.State2DIdle) || (mPlayerLogic.StateLogic.GetState() == mPlayerLogic.States.State3DIdle);
		}
	}
}
