/*
 * Copies a Vector4 into a blackboard Color through Unity's implicit conversion, mapping x, y, z
 * and w to r, g, b and a.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class Vector4ToColour : ActionTask {

	protected override string info {
		get {return string.Format("Convert {0} to {1}", Value, SaveAs); }}

	[RequiredField]
	public BBParameter<Vector4> Value;

	[BlackboardOnly]
	public BBParameter<Color> SaveAs;

	protected override void OnExecute(){
		SaveAs.value = Value.value;
		EndAction();
	}
}
