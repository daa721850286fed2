using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

///<summary>Snap To Position and wait until the snap is done</summary>
[Category("GarriRo")]
public class PushPullHandleHolderRotatingPlatformTrigger_SnapToPosition : ActionTask<PushPullHandleHolderRotatingPlatformTrigger>{

		protected override void OnExecute(){
			base.OnExecute();

			// There is no EndAction here, so the task keeps running until the snap finishes.
			agent. SnapToPosition();

		}

		protected override void OnUpdate(){
			base.OnUpdate();

			// Polled every frame, so the action ends one frame later at the earliest. If the snap
			// never finishes, this action never ends.
			if (!agent.IsSnappingToPosition())
			{
				EndAction();
			}
		}
}
