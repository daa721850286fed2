/*
 * Writes the pixel size of the CameraManager's camera into two blackboard ints and ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Get Main Camera Resolution")]
[Category("Core/Graphics")]
public class GetMainCameraResolution : ActionTask
{
	[BlackboardOnly]
	public BBParameter<int> WidthSaveAs;

	[BlackboardOnly]
	public BBParameter<int> HeightSaveAs;

	protected override void OnExecute()
	{
		base.OnExecute();

		Camera mainCamera = CameraManager.instance.Camera;

		// pixelWidth and pixelHeight give the camera's pixel rect, so a partial viewport reports
		// less than the full screen.
		WidthSaveAs.value = mainCamera.pixelWidth;
		HeightSaveAs.value = mainCamera.pixelHeight;

		EndAction();
	}
}
