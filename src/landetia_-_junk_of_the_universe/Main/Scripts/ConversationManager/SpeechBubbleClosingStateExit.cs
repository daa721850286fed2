/*
 * When an animator state carrying this behaviour exits, it tells the SpeechBubbleController on the
 * same object that it has closed, which ends the wait in Close.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class SpeechBubbleClosingStateExit : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo animatorStateInfo, int layerIndex)
    {
        base.OnStateExit(animator, animatorStateInfo, layerIndex);

        SpeechBubbleController bubble = animator.GetComponentWithAssert<SpeechBubbleController>();
        bubble.SetClosed();
    }
}
