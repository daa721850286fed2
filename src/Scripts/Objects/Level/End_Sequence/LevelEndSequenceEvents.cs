/*
 * Event payloads for the level end sequence, plus NodeCanvas action tasks that copy their
 * blackboard parameters into the payload and then hand off to DispatchEvent's OnExecute. Payloads
 * with no fields only signal that something happened. One check task listens for the force event
 * and passes it on only when the world's current level state matches its parameter. Each task's
 * info string is the label the graph editor shows for its node.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class LevelEndSequenceStartedEvent : EventParams
{
    public LevelState LevelState;
    public bool DidRescueBee;
    public BeeGuardData OverworldBeeGuardData;

    public LevelEndSequenceStartedEvent()
    {
    }

    /// <summary>
    /// Sets only the level state; DidRescueBee stays false and OverworldBeeGuardData stays null.
    /// </summary>
    public LevelEndSequenceStartedEvent(LevelState levelState)
    {
        LevelState = levelState;
    }
}

[Name("Dispatch Level End Sequence Started")]
[Category("Scriptos/Level/End Sequence/Dispatch")]
public class DispatchLevelEndSequenceStarted : DispatchEvent<LevelEndSequenceStartedEvent>
{
    public BBParameter<LevelState> LevelState;
    public BBParameter<bool> DidRescueBee;
    public BBParameter<BeeGuardData> OverworldBeeGuardData;

    protected override string info
    {
        // With no overworld bee data, the label shows the level state and "Bee" or "No Bee"; with
        // it, only "(OW Bee)".
        get { return OverworldBeeGuardData.isNull ? (name + " (" + LevelState.value + " " + (DidRescueBee.value ? "Bee" : "No Bee") + ")") : (name + " (OW Bee)"); }
    }

    /// <summary>
    /// Fields are copied from the blackboard on every run, before the base call, so whatever it
    /// sends carries current values.
    /// </summary>
    protected override void OnExecute()
    {
        EventParams.LevelState = LevelState.value;
        EventParams.DidRescueBee = DidRescueBee.value;
        EventParams.OverworldBeeGuardData = OverworldBeeGuardData.value;
        base.OnExecute();
    }
}

public class LevelEndSequenceFinishedEvent : EventParams
{
}

/// <summary>
/// Carries no data, so the base task is used unchanged.
/// </summary>
[Name("Dispatch Level End Sequence Finished")]
[Category("Scriptos/Level/End Sequence/Dispatch")]
public class DispatchLevelEndSequenceFinished: DispatchEvent<LevelEndSequenceFinishedEvent>
{
}

#region DispatchLevelEndSequenceStageSplash
public class LevelEndSequenceStageSplashEvent : EventParams
{
    public LevelEndSequenceStage Stage;

    public LevelEndSequenceStageSplashEvent()
    {
    }

    public LevelEndSequenceStageSplashEvent(LevelEndSequenceStage stage)
    {
        Stage = stage;
    }
}

[Name("Dispatch Level End Sequence Stage Splash")]
[Category("Scriptos/Level/End Sequence/Dispatch")]
public class DispatchLevelEndSequenceStageSplash : DispatchEvent<LevelEndSequenceStageSplashEvent>
{
    public BBParameter<LevelEndSequenceStage> Stage;

    protected override string info
    {
        get { return name + ": " + Stage.ToString(); }
    }

    /// <summary>
    /// Stage is read from the blackboard at each execution, not at construction.
    /// </summary>
    protected override void OnExecute()
    {
        EventParams.Stage = Stage.value;
        base.OnExecute();
    }
}
#endregion

#region DispatchLevelEndSequenceStageUpdateStat

public class LevelEndSequenceStageUpdateStatEvent : EventParams
{
    public LevelEndSequenceStage Stage;

    public LevelEndSequenceStageUpdateStatEvent()
    {
    }

    public LevelEndSequenceStageUpdateStatEvent(LevelEndSequenceStage stage)
    {
        Stage = stage;
    }
}

[Name("Dispatch Level End Sequence Stage Update Stat")]
[Category("Scriptos/Level/End Sequence/Dispatch")]
public class DispatchLevelEndSequenceStageUpdateStat : DispatchEvent<LevelEndSequenceStageUpdateStatEvent>
{
    public BBParameter<LevelEndSequenceStage> Stage;

    protected override string info
    {
        get { return name + ": " + Stage.ToString(); }
    }

    /// <summary>
    /// Copies the stage into the payload before the base call.
    /// </summary>
    protected override void OnExecute()
    {
        EventParams.Stage = Stage.value;
        base.OnExecute();
    }
}
#endregion

#region DispatchLevelEndSequenceStageUpdateCounter

public class LevelEndSequenceStageUpdateCounterEvent : EventParams
{
    public LevelEndSequenceStage Stage;
    public int Value;
    public int Total;

    public LevelEndSequenceStageUpdateCounterEvent()
    {
    }

    /// <summary>
    /// Sets only the stage; Value and Total stay 0 until assigned.
    /// </summary>
    public LevelEndSequenceStageUpdateCounterEvent(LevelEndSequenceStage stage)
    {
        Stage = stage;
    }
}

[Name("Dispatch Level End Sequence Stage Update Counter")]
[Category("Scriptos/Level/End Sequence/Dispatch")]
public class DispatchLevelEndSequenceStageUpdateCounter : DispatchEvent<LevelEndSequenceStageUpdateCounterEvent>
{
    public BBParameter<LevelEndSequenceStage> Stage;
    public BBParameter<int> Value;
    public BBParameter<int> Total;

    protected override string info
    {
        get { return name + ": " + Stage.ToString(); }
    }

    /// <summary>
    /// Stage, Value and Total are all taken from the blackboard on each run, before the base call.
    /// </summary>
    protected override void OnExecute()
    {
        EventParams.Stage = Stage.value;
        EventParams.Value = Value.value;
        EventParams.Total = Total.value;
        base.OnExecute();
    }
}
#endregion

#region LevelEndSequenceCoinDropFinished
/// <summary>
/// Signal-only payload, dispatched by the coin drop controller when its drop finishes.
/// </summary>
public class LevelEndSequenceCoinDropFinishedEvent : EventParams
{
}
#endregion

#region LevelEndSequenceShowQuillTotal
/// <summary>
/// Signal-only payload with no fields.
/// </summary>
public class LevelEndSequenceShowQuillTotalEvent : EventParams
{
}
#endregion

#region LevelEndSequenceShowQuillTotalMultipled
/// <summary>
/// Signal-only payload; it carries no fields.
/// </summary>
public class LevelEndSequenceShowQuillTotalMultipliedEvent : EventParams
{
}
#endregion

#region ForceLevelEndSequencEvent
/// <summary>
/// Signal-only payload; the check task below filters it by level state.
/// </summary>
public class ForceLevelEndSequencEvent : EventParams
{
}

[Name("Check Force Level End Sequence Event")]
[Category("Scriptos/Events/Check")]
public class CheckForceLevelEndSequenceEvent : CheckEventDispatcherEvent<ForceLevelEndSequencEvent>
{
    public BBParameter<LevelState> LevelState;

    /// <summary>
    /// Reads WorldInfo's instance directly. The base handling runs only when levelState equals the
    /// task's LevelState value; otherwise the event is ignored.
    /// </summary>
    protected override void OnEvent(ForceLevelEndSequencEvent eventParams)
    {
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.levelState == LevelState.value)
        {
            base.OnEvent(eventParams);
        }
    }
}
#endregion

#region SecretExitTakenEvent
public class SecretExitTakenEvent : EventParams
{
    public LevelSecretExit SecretExit;

    public SecretExitTakenEvent()
    {
    }

    /// <summary>
    /// Stores the exit that was taken; the parameterless form leaves SecretExit at its default.
    /// </summary>
    public SecretExitTakenEvent(LevelSecretExit id)
    {
        SecretExit = id;
    }
}
#endregion
