/*
 * Passes while the player is inside a ChildTriggerVolume found on the given collider.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Check Player Inside Trigger Volume")]
[Category("Scriptos")]
public class CheckPlayerTriggerVolume : ConditionTask
{
	public BBParameter<Collider> TriggerVolume;

    private ChildTriggerVolume mChildTriggerVolume;

    protected override string info
    {
        get { return "Check Trigger Volume " + TriggerVolume; }
    }

    protected override string OnInit()
    {
        // The component is looked up once, so if it is missing the check stays false until the
        // task is re-initialised.
        mChildTriggerVolume = TriggerVolume.value.GetComponent<ChildTriggerVolume>();
        return null;
    }

    protected override bool OnCheck()
    {
		if (mChildTriggerVolume && mChildTriggerVolume.IsPlayerInside())
			return true;
		return false;
    }
}
