/*
 * Overwrites the selected Euler angles of the agent's rotation, in local or world space, keeping
 * the other axes at their current values, and ends at once.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("Transform")]
public class SetAxisRotation : ActionTask<Transform>
{
	protected override string info {
		get {return "Set Axis Rotation"; }}

	public bool RotateX;
	public BBParameter<float> XRotation;

	public bool RotateY;
	public BBParameter<float> YRotation;

	public bool RotateZ;
	public BBParameter<float> ZRotation;

	public bool Local;

	protected override void OnExecute()
	{
		Vector3 rotations;

		if (Local)
		{
			// Unity may hand back a different but equivalent set of Euler angles than was last
			// set, so kept axes can show other numbers for the same orientation.
			rotations = agent.localRotation.eulerAngles;
		}
		else
		{
			rotations = agent.rotation.eulerAngles;
		}

		if (RotateX)
		{
			rotations.x = XRotation.value;
		}

		if (RotateY)
		{
			rotations.y = YRotation.value;
		}

		if (RotateZ)
		{
			rotations.z = ZRotation.value;
		}

		if (Local)
		{
			agent.transform.localRotation = Quaternion.Euler(rotations);
		}
		else
		{
			agent.transform.rotation = Quaternion.Euler(rotations);
		}

		EndAction();
	}
}
