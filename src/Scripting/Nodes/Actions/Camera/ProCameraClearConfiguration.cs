/*
 * Clears the active ProCamera2D configuration through its configuration tweener and ends in the
 * same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("ProCamera Clear Configuration")]
    [Category("Scriptos/Camera")]
    public class ProCameraClearConfiguration : ActionTask
    {
        private ProCamera2DConfigurationTweener mConfigurationTweener;
        
        protected override string OnInit()
        {
            // Fetched once from the ProCamera2D singleton's GameObject, so each run reuses the
            // same tweener.
            mConfigurationTweener = Com.LuisPedroFonseca.ProCamera2D.ProCamera2D.Instance.GetComponent<ProCamera2DConfigurationTweener>();
            return null;
        }

        protected override void OnExecute()
        {
            mConfigurationTweener.ClearConfiguration(true);
            EndAction();
        }
    }
}
