/*
 * On Awake, copies the parent StateToggled's ValidLevelStates into the sibling Blackboard's
 * "LevelState" variable, but only when exactly one valid state is set.
 */
using UnityEngine;
using NodeCanvas.Framework;

public class SetEndTargetLevelState : MonoBehaviour
{
	// Unity Methods -------------------------------------------------------------------------------

	void Awake()
	{
		StateToggled stateToggled = this.GetComponentInParentWithAssert<StateToggled>(); 
		if( stateToggled.ValidLevelStates.NumValidStates() != 1 )
		{ 
			return;
		} 

		Blackboard blackBoard = this.GetComponentWithAssert<Blackboard>(); 

		var variableLevelState = blackBoard.GetVariable<LevelState>( "LevelState" ); 
		var value = stateToggled.ValidLevelStates;

		variableLevelState.SetValue( value ); 
	}
}
