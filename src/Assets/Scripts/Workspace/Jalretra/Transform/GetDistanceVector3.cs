/*
 * Measures the straight-line distance from the agent Transform's position to a world point and
 * saves it to a blackboard float; an agent at the origin and a target at (3, 4, 0) save 5.
 */
using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

[Category("Transform")]
public class GetDistanceVector3 : ActionTask<Transform> {

	[RequiredField]
	public BBParameter<Vector3> target;

	[BlackboardOnly]
	public BBParameter<float> saveAs;

	protected override string info {
		get {return string.Format("Get Distance to {0}", target.ToString()); }}

	protected override void OnExecute()
	{
		saveAs.value = Vector3.Distance(agent.position, target.value);
		EndAction();
	}

}
