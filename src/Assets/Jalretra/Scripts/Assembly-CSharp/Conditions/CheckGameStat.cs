/*
 * Asks the game stat manager singleton whether a stat compares to a value in the way the chosen
 * operator requires.
 */
using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Name("Check GameStat")]
[Category("Jalretra")]
public class CheckGameStat : ConditionTask{

	public BBParameter<EGameStats> GameStat;
	public BBParameter<CompareMethod> Operator;
	public BBParameter<int> Value;

	private GameStatCondition condition;

	protected override string info{
		get {return GameStat + OperationTools.GetCompareString(Operator.value) + Value;}
	}

	protected override bool OnCheck(){
		// The one condition field is refilled from the parameters on every check before it is
		// handed to the manager.
		condition.Stat = GameStat.value;
		condition.ComparisonOperator = Operator.value;
		condition.Value = Value.value;
		return DestroyableMonoBehaviourSingleton<GameStatManager>.instance.HasConditionBeenMet(condition);
	}
}
