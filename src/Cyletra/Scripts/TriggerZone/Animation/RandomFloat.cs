/*
 * On entering a state, writes a random float into the named animator parameter.
 */
using UnityEngine;

[SharedBetweenAnimators]
public class RandomFloat : StateMachineBehaviour
{
	public float MinFloatValue = 0.1f;
	public float MaxFloatValue = 1f;

	public string VariableName = "CycleOffset";

    public override void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex )
    {
    	// Float Random.Range includes both ends, so the value lies in [MinFloatValue,
    	// MaxFloatValue].
    	float aRandomFloatValue = UnityEngine.Random.Range( MinFloatValue, MaxFloatValue );
    	animator.SetFloat(VariableName, aRandomFloatValue);
	}    
}
