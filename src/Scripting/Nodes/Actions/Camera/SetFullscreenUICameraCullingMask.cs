/*
 * Sets or clears a culling mask override on the camera manager from a bool field and ends in the
 * same frame. The label shows which of the two it does.
 */
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Actions
{
    [Category("Scriptos/Camera")]
    public class SetFullscreenUICameraCullingMask : ActionTask
    {
        public bool Enabled;

        protected override string info
        {
            get
            {
                return name + (!Enabled ? " Disabled" : " Enabled");
            }
        }

        protected override void OnExecute()
        {
            if (Enabled)
            {
                // The UI and Player layer masks are combined with a bitwise OR into one mask, so
                // both layers are kept by the override.
                CameraManager.instance.SetCullingMaskOverride(Layers.LayerUI.Mask | Layers.LayerPlayer.Mask);
            }
            else
            {
                CameraManager.instance.ClearCullingMaskOverride();
            }
            EndAction();
        }
    }
}
