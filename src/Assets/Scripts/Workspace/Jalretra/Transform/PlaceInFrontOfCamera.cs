/*
 * Puts the agent Distance units along the forward axis of the camera held by the CameraManager
 * singleton, shifted by a world-space Offset, then ends.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using ParadoxNotion.Services;

[Category("Transform")]
public class PlaceInFrontOfCamera : ActionTask<Transform>
{
	public BBParameter<float> Distance;
	public BBParameter<Vector3> Offset;

	protected override void OnExecute()
	{
		var cameraTransform = DestroyableMonoBehaviourSingleton<CameraManager>.instance.Camera.transform;
		agent.transform.position = cameraTransform.position + cameraTransform.forward * Distance.value + Offset.value;

		EndAction();
	}
}
