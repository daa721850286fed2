/*
 * Graph action that tells the agent's shoot attack to stop and ends in the same frame; the editor
 * label adds the agent's description.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;


namespace NodeCanvas.Tasks.Actions{

	[Category("Boss")]
	[Name("Boss Shoot : Stop Attack")]
	public class ExecuteFunction_BossShootAttack_StopAttack : ActionTask<BossShootAttack>{
		protected override string info{
			get{
				return base.info + " : " + agentInfo;
			}
		}
		protected override void OnExecute(){
			base.OnExecute();
			agent.StopAttack();
			EndAction();
		}
	}
}
