/*
 * Adds a transform as a ProCamera2D target with horizontal and vertical influence, an offset and a
 * blend duration, and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("ProCamera Add Target")]
    [Category("Scriptos/Camera")]
    public class ProCameraAddTarget : ActionTask
    {
        public BBParameter<Transform> Target;
        public BBParameter<float> InfluenceH = 1f;
        public BBParameter<float> InfluenceV = 1f;
        public BBParameter<Vector2> Offset = Vector2.zero;
        public BBParameter<float> Duration = 0f;

        protected override void OnExecute()
        {
            // In this call Duration is passed before Offset, which is not the order of the fields
            // above.
            Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.AddCameraTarget(Target.value, InfluenceH.value, InfluenceV.value, Duration.value, Offset.value);
            EndAction();
        }
    }
}
