/*
 * Combines two float parameters with the chosen ParadoxNotion operation method and stores the
 * result in saveAs, finishing within the execution call itself.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class OperateFloat : ActionTask {

	protected override string info {
		get {return "Operate "+valueA+" "+operation+" "+valueB; }}

	[RequiredField]
	public BBParameter<float> valueA;
	public BBParameter<float> valueB;
	public BBParameter<ParadoxNotion.OperationMethod> operation;
	public BBParameter<float> saveAs;

	protected override void OnExecute(){
		saveAs.value = ParadoxNotion.OperationTools.Operate(valueA.value, valueB.value, operation.value);
		EndAction();
	}
}
