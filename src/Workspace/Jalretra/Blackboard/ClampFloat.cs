/*
 * Limits Value to the range Min to Max and saves it to a blackboard float; 12 clamped to 0..10
 * saves 10 and -3 saves 0.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class ClampFloat : ActionTask {

	protected override string info {
		get {return "Clamp "+Value+" "+Min+" "+Max; }}

	[RequiredField]
	public BBParameter<float> Value;
	[RequiredField]
	public BBParameter<float> Min;
	[RequiredField]
	public BBParameter<float> Max;

	[BlackboardOnly]
	public BBParameter<float> SaveAs;

	protected override void OnExecute(){
		SaveAs.value = Mathf.Clamp(Value.value, Min.value, Max.value);
		EndAction();
	}
}
