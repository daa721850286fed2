/*
 * Condition that passes when the SnailController agent's CurrentInstruction equals the
 * SnailInstruction.InstructionType chosen on the blackboard, so each node tests for one
 * instruction type.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_SnailController_CurrentInstruction : ConditionTask<SnailController>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<SnailInstruction.InstructionType> value = new BBParameter<SnailInstruction.InstructionType>();
	
	protected override bool OnCheck()
	{
		return(agent.CurrentInstruction== value.value);
	}
}
