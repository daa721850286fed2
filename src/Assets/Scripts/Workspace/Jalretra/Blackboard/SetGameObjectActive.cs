/*
 * Activates or deactivates the GameObject held in the GameObject parameter according to Enabled,
 * then ends with success immediately.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("✫ Blackboard")]
public class SetGameObjectActive : ActionTask {

	protected override string info {
		get {return string.Format("Set {0} active {1}", GameObject, Enabled); }}

	[RequiredField]
	public BBParameter<GameObject> GameObject;
	public BBParameter<bool> Enabled;

	protected override void OnExecute(){
		GameObject.value.SetActive(Enabled.value);

		EndAction();
	}
}
