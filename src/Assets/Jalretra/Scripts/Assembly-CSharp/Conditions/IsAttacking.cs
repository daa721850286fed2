/*
 * Passes while the Attacker found in the agent's children reports that it is attacking.
 */
using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Conditions{
	[Name("Is Attacking?")]
	[Category("Combat")]
	public class IsAttacking : ConditionTask{

		private Attacker mAttacker;

		protected override string OnInit(){
			// Looked up once at init, so an Attacker added later is not seen.
			mAttacker = agent.GetComponentInChildren<Attacker>();
			return null;
		}

		protected override string info{
			get {return "Is Attacking?";}
		}

		protected override bool OnCheck(){
			return mAttacker.IsAttacking;
		}
	}
}
