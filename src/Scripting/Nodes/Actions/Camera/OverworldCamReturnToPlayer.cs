/*
 * Sends the overworld camera back to the player, either immediately or not depending on a
 * blackboard bool, and ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Overworld Camera Return To Player")]
    [Category("Scriptos/Camera")]
    public class OverworldCamReturnToPlayer : ActionTask
    {
        public BBParameter<bool> Immediate;
        
        private OverworldCamera mCam;

        protected override string info
        {
            get
            {
                return "Cam Return To Player";
            }
        }

        protected override string OnInit()
        {
            base.OnInit();
            // Cached once at init with an as cast, so a camera that replaces the current player
            // camera later is not seen, and a non-overworld camera gives null.
            mCam = CameraManager.Instance.CurrentPlayerCamera as OverworldCamera;
            return null;
        }

        protected override void OnExecute()
        {
            mCam.ReturnToPlayer(Immediate.value);
            EndAction();
        }
    }
}
