/*
 * Writes the negation of one boolean parameter into a blackboard variable and ends with success in
 * the same call.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class InvertBoolean : ActionTask {

	protected override string info {
		get {return string.Format("Invert {0}, save as {1}", Value, SaveAs); }}

	[RequiredField]
	public BBParameter<bool> Value;

	[BlackboardOnly]
	public BBParameter<bool> SaveAs;

	protected override void OnExecute(){
		SaveAs.value = !Value.value;
		EndAction();
	}
}
