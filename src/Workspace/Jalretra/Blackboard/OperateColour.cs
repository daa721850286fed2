/*
 * Combines two colours with the selected ParadoxNotion operation and writes the result to a
 * blackboard Color, ending in the same call; both inputs are required.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class OperateColour : ActionTask {

	protected override string info {
		get {return "Operate "+ValueA+" "+Operation+" "+ValueB; }}

	[RequiredField]
	public BBParameter<Color> ValueA;
	[RequiredField]
	public BBParameter<Color> ValueB;
	public BBParameter<ParadoxNotion.OperationMethod> Operation;

	[BlackboardOnly]
	public BBParameter<Color> SaveAs;

	protected override void OnExecute(){
		SaveAs.value = ParadoxNotion.OperationTools.Operate(ValueA.value, ValueB.value, Operation.value);
		EndAction();
	}
}
