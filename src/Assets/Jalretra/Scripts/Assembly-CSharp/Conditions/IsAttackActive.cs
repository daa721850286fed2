using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;


namespace NodeCanvas.Tasks.Conditions{
	[Name("Is Attack Active?")]
	[Category("Combat")]
	public class IsAttackActive : ConditionTask<Attacker>{

		public BBParameter<AttackTypes> AttackType;

		protected override string info{
			get {return "Is" + AttackType + " Active?";}
		}

		//Called when the task is enabled and should check for its condition
		protected override bool OnCheck(){
			// Read fresh from the agent's Attacker on every check for the chosen attack type.
			return agent.IsAttackActive(AttackType.value);
		}
	}
}
