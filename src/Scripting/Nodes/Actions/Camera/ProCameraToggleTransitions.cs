/*
 * Turns ProCamera2D transitions on or off, passing the graph's context object to either call, and
 * ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("ProCamera Toggle Transitions")]
    [Category("Scriptos/Camera")]
    public class ProCameraToggleTransitions : ActionTask
    {
        public bool enabled;

        protected override void OnExecute()
        {
            if (enabled)
            {
                Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.EnableTransitions(ownerSystem.contextObject);
            }
            else
            {
                Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.DisableTransitions(ownerSystem.contextObject);
            }
            EndAction();
        }
    }
}
