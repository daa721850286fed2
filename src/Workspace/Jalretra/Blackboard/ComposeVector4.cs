/*
 * Builds a Vector4 from four float parameters in x, y, z, w order and stores it in a blackboard
 * variable, ending with success straight away.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
[Description("Create a new Vector out of 4 floats and save it to the blackboard")]
public class ComposeVector4 : ActionTask {

	protected override string info {
		get {return "New Vector as " + SaveAs; }}

	public BBParameter<float> X, Y, Z, W;

	[BlackboardOnly]
	public BBParameter<Vector4> SaveAs;

	protected override void OnExecute(){
		SaveAs.value = new Vector4(X.value, Y.value, Z.value, W.value);
		EndAction();
	}
}
