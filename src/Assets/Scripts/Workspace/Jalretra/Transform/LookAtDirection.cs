/*
 * Turns the agent to face along a direction vector, once or on every update while repeat is set.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("Transform")]
public class LookAtDirection : ActionTask<Transform> {

	protected override string info {
		get {return "LookAt "+lookDirection; }}

	[RequiredField]
	public BBParameter<Vector3> lookDirection;

	public bool repeat;

	private RigidbodyMover mRigidbodyMover;

	protected override string OnInit()
	{
		// When the agent has a RigidbodyMover the turn is handed to it; otherwise the Transform is
		// rotated directly.
		mRigidbodyMover = agent.GetComponent<RigidbodyMover>();

		return base.OnInit();
	}

	protected override void OnExecute(){
		DoLook();
	}

	protected override void OnUpdate(){
		DoLook();
	}

	void DoLook() {
		if (mRigidbodyMover)
		{
			Quaternion targetRotation = Quaternion.LookRotation(lookDirection.value);
			// The value passed is the change from the agent's current rotation to the target one,
			// not the target rotation itself.
			mRigidbodyMover.AddToRotation(Quaternion.Inverse(agent.rotation) * targetRotation);
		}
		else
		{
			// LookAt takes a point, so the direction is added to the agent's position.
			agent.LookAt(agent.position + lookDirection.value);
		}
		
		if (!repeat){ EndAction(true);}
	}
}
