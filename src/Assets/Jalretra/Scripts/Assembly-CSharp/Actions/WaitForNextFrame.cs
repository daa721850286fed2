/*
 * Ends an action on its second update, counting updates from zero again on each execute.
 */
using UnityEngine;
using ParadoxNotion;
using ParadoxNotion.Design;
using NodeCanvas.Framework;

namespace NodeCanvas.Tasks.Actions{
    [Category("✫ Utility")]
    public class WaitForNextFrame : ActionTask
    {
        private int mFrameCount;

        protected override void OnExecute(){
            mFrameCount = 0;
        }

        protected override void OnUpdate(){
            mFrameCount++;
            // The first update counts 1 and the second counts 2, which ends the action.
            if(mFrameCount > 1){
                EndAction();
            }
        }
    }
}
