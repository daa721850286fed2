/*
 * When the animator leaves the state this behaviour is attached to, it tells the animator's
 * UIMarkerRevealController that the reveal has finished. It keeps no state, so a single instance
 * can serve every animator.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class UIMarkerRevealStateExit : StateMachineBehaviour
{
	public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
	{
		base.OnStateExit(animator, animatorStateInfo, layerIndex);
		UIMarkerRevealController componentWithAssert = animator.GetComponentWithAssert<UIMarkerRevealController>();
		componentWithAssert.OnMarkerRevealfinish();
	}
}
