/*
 * Passes when the agent spider's uses-trigger flag equals the blackboard boolean; only equality is
 * tested.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;


#pragma warning disable 0168
#pragma warning disable 0219

[Category("AntiScriptos")]
public class CheckProperty_SpiderDropDownController_UsesTrigger : ConditionTask<SpiderDropDownController>
{
	public CompareMethod comparison;

    public BBParameter<bool> value = new BBParameter<bool>();
    protected override bool OnCheck()
    {
        return agent.UsesTrigger == value.value;
    }
}
