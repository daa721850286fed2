/*
 * Graph action that dispatches LevelEndSequenceChallengeFinishedEvent. It copies the blackboard
 * Success value into the event before the base dispatch runs, and its label reads Failed or
 * Succeeded to match.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Dispatch Challenge Level Finished Event")]
[Category("Scriptos/Level/End Sequence/Dispatch")]
public class DispatchLevelEndSequenceChallengeFinishedEvent : DispatchEvent<LevelEndSequenceChallengeFinishedEvent>
{
    public BBParameter<bool> Success;

    protected override string info
    {
        get { return "Dispatch Challenge Level " + (!Success.value ? "Failed" : "Succeeded"); }
    }

    protected override void OnExecute()
    {
        EventParams.Success = Success.value;
        base.OnExecute();
    }
}
