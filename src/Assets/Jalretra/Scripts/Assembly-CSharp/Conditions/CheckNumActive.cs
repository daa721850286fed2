/*
 * Counts the game objects in the list that are active in the hierarchy and compares that count
 * with a number.
 */
using UnityEngine;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Conditions{
	[Category("GameObject")]
	public class CheckNumActive : ConditionTask{

		[BlackboardOnly]
		public BBParameter<List<GameObject>> ListToCheck;
		public CompareMethod CompareMethod;
		public BBParameter<int> NumToCheck;

		protected override string info{
			get {return "Num Active In " + ListToCheck + OperationTools.GetCompareString(CompareMethod) + NumToCheck;}
		}

		protected override bool OnCheck(){
			if(ListToCheck.value != null){
				var num = 0;
				for(var i = 0; i < ListToCheck.value.Count; i++){
					// Null entries are skipped, so of [active, null, child of an inactive parent]
					// only 1 counts.
					if(ListToCheck.value[i] != null && ListToCheck.value[i].activeInHierarchy){
						num++;
					}
				}
				return OperationTools.Compare(num, NumToCheck.value, CompareMethod);
			}
			// A null list fails whatever the comparison is.
			return false;
		}
	}
}
