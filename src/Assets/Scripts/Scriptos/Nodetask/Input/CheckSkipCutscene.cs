/*
 * Passes only while TestHelpers reports tests running; in normal play OnCheck is always false.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

[Name("Check Skip Cutscene")]
[Category("Scriptos/Input")]
public class CheckSkipCutscene : ConditionTask
{
    public float ButtonHeldTime = 0.5f;

	protected override string info
    {
        get
        {
            return "Skip Cutscene";
        }
    }

    protected override string OnInit()
    {
        return base.OnInit();
    }

    protected override bool OnCheck()
    {
        if (TestHelpers.TestsRunning)
            return true;
        return false;
    }
}
