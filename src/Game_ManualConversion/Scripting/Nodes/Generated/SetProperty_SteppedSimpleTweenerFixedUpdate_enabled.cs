/*
 * Graph action that turns the agent's SteppedSimpleTweenerFixedUpdate component on or off from a
 * blackboard bool and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;


namespace NodeCanvas.Tasks.Actions{

	[Category("AntiScriptos")]
	public class SetProperty_SteppedSimpleTweenerFixedUpdate_enabled : ActionTask<SteppedSimpleTweenerFixedUpdate>{
		public BBParameter<bool> value = new BBParameter<bool>();
		protected override void OnExecute(){
			base.OnExecute();
			agent.enabled = value.value;
			EndAction();
		}
	}
}
