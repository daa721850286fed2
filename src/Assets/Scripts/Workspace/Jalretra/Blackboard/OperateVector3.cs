/*
 * Combines two Vector3 parameters with the chosen ParadoxNotion operation method, writes the
 * resulting vector to saveAs and ends with success in the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class OperateVector3 : ActionTask {

	protected override string info {
		get {return "Operate "+vectorA+" "+operation+" "+vectorB; }}

	[RequiredField]
	public BBParameter<Vector3> vectorA;
	public BBParameter<Vector3> vectorB;
	public BBParameter<ParadoxNotion.OperationMethod> operation;
	public BBParameter<Vector3> saveAs;

	protected override void OnExecute(){
		saveAs.value = ParadoxNotion.OperationTools.Operate(vectorA.value, vectorB.value, operation.value);
		EndAction();
	}
}
