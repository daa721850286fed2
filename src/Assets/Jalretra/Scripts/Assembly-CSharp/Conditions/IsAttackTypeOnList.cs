/*
 * Passes when the chosen attack type appears in a user-supplied list of attack types; an empty
 * list always fails.
 */
using UnityEngine;
using System.Collections.Generic;
using ParadoxNotion.Design;
using NodeCanvas.Framework;


	[Category ("Combat")]
	[Description ("Checks an attack type versus a list of attack types. Both of parameters provided by the user")]
	public class IsAttackTypeOnList : ConditionTask{
	public BBParameter<List <AttackTypes> > AttacksToCheckAgainst = new List<AttackTypes>();
	public BBParameter <AttackTypes> AttackType;

		protected override string info{
			get {
				if (AttacksToCheckAgainst.value.Count > 0)
				{
					int fNumOfAttacksToCheckAgainst =AttacksToCheckAgainst.value.Count;
					string fInfo = AttackType+ " is: \n"; 
					// Every entry but the last gets " or" and a line break, so [A, B] reads "X is:
					// ", "A or", "B" across three lines.
					for (int i=0;i<fNumOfAttacksToCheckAgainst-1;i++){
						fInfo = fInfo+AttacksToCheckAgainst.value[i].ToString()+" or\n";
					}
					fInfo = fInfo+AttacksToCheckAgainst.value[fNumOfAttacksToCheckAgainst-1];
					return fInfo;
				}
				return "ERROR: No attacks on\n the list to check\n against! Always 'FALSE'"; 
			}
		}
	
	protected override bool OnCheck(){
		
		// A linear scan that stops at the first match.
		for (int i=0;i<AttacksToCheckAgainst.value.Count;i++){
			if(AttacksToCheckAgainst.value[i] == AttackType.value)
				return true;
		}
		return false;
	}
}
