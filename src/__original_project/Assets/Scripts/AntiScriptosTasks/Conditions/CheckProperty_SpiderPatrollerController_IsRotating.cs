/*
 * Passes when the agent patroller's is-rotating flag equals the blackboard boolean; only equality
 * is tested.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;


#pragma warning disable 0168
#pragma warning disable 0219

[Category("AntiScriptos")]
public class CheckProperty_SpiderPatrollerController_IsRotating : ConditionTask<SpiderPatrollerController>
{
	public CompareMethod comparison;

    public BBParameter<bool> value = new BBParameter<bool>();
    protected override bool OnCheck()
    {
        return agent.IsRotating == value.value;
    }
}
