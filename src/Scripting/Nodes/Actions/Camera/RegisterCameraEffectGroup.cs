/*
 * Registers a camera effect group from the blackboard with the effects renderer on the camera
 * manager's camera, and ends in the same frame.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Register Camera Effect Group")]
    [Category("Scriptos/Camera")]
    public class RegisterCameraEffectGroup : ActionTask
    {
        public BBParameter<CameraEffectGroup> CameraEffectGroup;

        protected override string info
        {
            get
            {
                return $"Register {CameraEffectGroup}";
            }
        }

        protected override void OnExecute()
        {
            // The renderer is looked up on each run, and GetComponentWithAssert is used because
            // the camera is expected to carry it.
            var cameraEffects = CameraManager.instance.Camera.GetComponentWithAssert<CameraEffectsRenderer>();
            cameraEffects.RegisterEffectGroup(CameraEffectGroup.value);
            EndAction();
        }
    }
}
