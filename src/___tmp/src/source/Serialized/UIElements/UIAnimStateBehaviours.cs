/*
 * Animator state behaviours that report a UI element's animation states to the IUIAnimEventHandler
 * on the animator's object. They are shared between animators, so one instance serves every
 * animator using the controller; each state entry looks the handler up again from the animator
 * entering it. Hidden, Shown and UpdateIdle forward their entry, and Updating clears the "update"
 * trigger and reports its exit.
 */
using UnityEngine;

[SharedBetweenAnimators]
public abstract class UIAnimStateBehaviourBase : StateMachineBehaviour
{
	protected IUIAnimEventHandler mUIAnimEventHandler;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		// Because the instance is shared, this field holds whichever animator entered a state last
		// and is only valid for use right away within the same call.
		mUIAnimEventHandler = animator.GetComponent<IUIAnimEventHandler>();
	}
}

[SharedBetweenAnimators]
public class UIAnimStateHiddenBehaviour : UIAnimStateBehaviourBase
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);

		mUIAnimEventHandler.OnUIAnimEventStateHidden();
	}
}

[SharedBetweenAnimators]
public class UIAnimStateShownBehaviour : UIAnimStateBehaviourBase
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);

		mUIAnimEventHandler.OnUIAnimEventStateShown();
	}
}

[SharedBetweenAnimators]
public class UIAnimStateUpdateIdleBehaviour : UIAnimStateBehaviourBase
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);

		mUIAnimEventHandler.OnUIAnimEventStateUpdateIdle();
	}
}

[SharedBetweenAnimators]
public class UIAnimStateUpdatingBehaviour : UIAnimStateBehaviourBase
{
	private static readonly int mUpdateAnimHash = Animator.StringToHash("update");

	public override void OnStateEnter(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
        base.OnStateEnter(animator, animatorStateInfo, layerIndex);

		// Clearing the trigger on entry means a request made before this state was entered does
		// not start a second update straight afterwards.
		animator.ResetTrigger(mUpdateAnimHash);
	}

    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
        base.OnStateExit(animator, animatorStateInfo, layerIndex);

		// The handler is looked up again here because the shared field may have been overwritten
		// by another animator entering a state.
		animator.GetComponent<IUIAnimEventHandler>().OnUIAnimEventStateUpdatingExit();
	}
}
