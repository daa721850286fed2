using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

public class CheckBeeRescuedSequenceFinished : ConditionTask
{

    /*
     * We poll this, because we never want an FSM to stand idle waiting for something
     * to ocur. By allocating a frame to polling, we are issuing a bail condition for
     * all scenarios
    */
    protected override bool OnCheck()
    {
		// With no BeeRescuedHandler there is nothing to wait on, so pass at once rather than leave
		// the FSM stuck.
		if (!DestroyableMonoBehaviourSingleton<BeeRescuedHandler>.exists)
			return true;
        return DestroyableMonoBehaviourSingleton<BeeRescuedHandler>.instance.HasSequenceFinished;
    }
}
