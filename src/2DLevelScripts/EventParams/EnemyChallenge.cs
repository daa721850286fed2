/*
 * Defines the event for the end of an enemy challenge, which carries only a success flag. The
 * check and wait nodes pass the event to their base handler when no flag is set or when the flag
 * comparison holds. The dispatch node fills the flag from the blackboard before its base runs.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

public class EnemyChallengeEnd : EventParams
{
    public bool Success;

    /// <summary>
    /// The parameterless form leaves Success false.
    /// </summary>
    public EnemyChallengeEnd() { }

    public EnemyChallengeEnd(bool success)
    {
        Success = success;
    }
}

[Name("Check Enemy Challenge End")]
[Category("Scriptos/Events/2DLevelEvents/Check")]
public class CheckEnemyChallengeEnd : CheckEventDispatcherEvent<EnemyChallengeEnd>
{
    public CompareMethod SuccessCompare;
    public BBParameter<bool> Success;

    protected override void OnEvent(EnemyChallengeEnd ev)
    {
        // Setting Success to none makes the node react to both outcomes. Otherwise the node's flag
        // is compared with the event's flag using SuccessCompare.
        if (Success.isNone || OperationTools.Compare(Success.value, ev.Success, SuccessCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Wait For Enemy Challenge End")]
[Category("Scriptos/Events/2DLevelEvents/Wait")]
public class WaitForEnemyChallengeEnd : WaitForEventDispatcherEvent<EnemyChallengeEnd>
{
    public CompareMethod SuccessCompare;
    public BBParameter<bool> Success;

    protected override void OnEvent(EnemyChallengeEnd ev)
    {
        if (Success.isNone || OperationTools.Compare(Success.value, ev.Success, SuccessCompare))
        {
            base.OnEvent(ev);
        }
    }
}

[Name("Dispatch Enemy Challenge End")]
[Category("Scriptos/Events/2DLevelEvents/Dispatch")]
public class DispatchEnemyChallengeEnd : DispatchEvent<EnemyChallengeEnd>
{
    public BBParameter<bool> Success;

    protected override void OnExecute()
    {
        EventParams.Success = Success.value;
        base.OnExecute();
    }
}
