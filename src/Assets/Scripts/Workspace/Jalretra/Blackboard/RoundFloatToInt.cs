/*
 * Rounds a float to the nearest integer with Mathf.RoundToInt and saves it to a blackboard int;
 * halfway values go to the even number, so 2.5 saves 2.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class RoundFloatToInt : ActionTask {

	protected override string info {
		get {return "RoundToInt "+Value; }}

	[RequiredField]
	public BBParameter<float> Value;

	[BlackboardOnly]
	public BBParameter<int> SaveAs;

	protected override void OnExecute(){
		SaveAs.value = Mathf.RoundToInt(Value.value);
		EndAction();
	}
}
