/*
 * On state enter, writes a random float in [MinValue, MaxValue], both ends included, to the named
 * float parameter.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class SetRandomAnimationVariable : StateMachineBehaviour
{
	[AnimatorParameter( AnimatorControllerParameterType.Float )]
	public string ParameterName;

	public float MinValue;
	public float MaxValue;

    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
		animator.SetFloat(ParameterName, Random.Range(MinValue, MaxValue));
	}
}
