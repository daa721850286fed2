/*
 * Rotates the agent so its forward axis points at a world position, ending with success after one
 * look unless repeat keeps it turning every update.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("Transform")]
public class LookAtPosition : ActionTask<Transform> {

	protected override string info {
		get {return "LookAt "+lookPosition; }}

	[RequiredField]
	public BBParameter<Vector3> lookPosition;

	public bool repeat;

	protected override void OnExecute(){
		DoLook();
	}

	protected override void OnUpdate(){
		DoLook();
	}

	void DoLook() {
		agent.LookAt(lookPosition.value);
		if (!repeat){ EndAction(true);}
	}
}
