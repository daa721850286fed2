/*
 * Removes a transform from the ProCamera2D targets over a duration (0 by default) and ends in the
 * same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("ProCamera Remove Target")]
    [Category("Scriptos/Camera")]
    public class ProCameraRemoveTarget : ActionTask
    {
        public BBParameter<Transform> Target;
        public BBParameter<float> Duration = 0f;

        protected override void OnExecute()
        {
            Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.RemoveCameraTarget(Target.value, Duration.value);
            EndAction();
        }
    }
}
