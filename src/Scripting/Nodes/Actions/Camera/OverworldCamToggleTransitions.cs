/*
 * Turns the overworld camera's transitions on or off, passing the graph's context object to either
 * call, and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Overworld Camera Toggle Transitions")]
    [Category("Scriptos/Camera")]
    public class OverworldCamToggleTransitions : ActionTask
    {
        public bool enabled;

        protected override void OnExecute()
        {
            OverworldCamera cam = CameraManager.Instance.CurrentPlayerCamera as OverworldCamera;
            // The camera is looked up on each run. If it is not an OverworldCamera, nothing is
            // toggled and the node just ends.
            if (cam)
            {
                if (enabled)
                {
                    cam.EnableTransitions(ownerSystem.contextObject);
                }
                else
                {
                    cam.DisableTransitions(ownerSystem.contextObject);
                }
            }

            EndAction();
        }
    }
}
