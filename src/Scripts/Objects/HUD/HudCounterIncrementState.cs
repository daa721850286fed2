/*
 * Animator state behaviour, shared between animators, whose state-enter hook runs no code.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class HudCounterIncrementState : StateMachineBehaviour
{
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
