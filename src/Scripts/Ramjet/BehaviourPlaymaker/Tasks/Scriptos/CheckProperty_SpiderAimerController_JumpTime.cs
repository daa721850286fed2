/*
 * Compares the SpiderAimerController agent's JumpTime with the blackboard float using the chosen
 * comparison, passing 0.05 to OperationTools.Compare as the float margin.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion;

[Category("AntiScriptos")]
public class CheckProperty_SpiderAimerController_JumpTime : ConditionTask<SpiderAimerController>
{
	public CompareMethod comparison = new CompareMethod();
	public BBParameter<System.Single> value = new BBParameter<System.Single>();
	
	protected override bool OnCheck()
	{
		return(OperationTools.Compare(agent.JumpTime, value.value, comparison, 0.05f));
	}
}
