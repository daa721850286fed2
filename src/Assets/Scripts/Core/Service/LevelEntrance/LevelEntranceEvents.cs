/*
 * Event payload types for the level-entrance prompt, info panel and entry flow, plus two
 * NodeCanvas actions. Those actions copy a blackboard LevelEntrance into a state-changed or
 * unlocked event and dispatch it.
 */
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class LevelEntranceInfoActivated : EventParams
{
    public WorldID WorldID;
    /// <summary>
    /// The constructor sets both fields, while the parameterless constructor leaves them at
    /// defaults for later assignment.
    /// </summary>
    public LevelState LevelState { get; set; }

    public LevelEntranceInfoActivated() {}

    public LevelEntranceInfoActivated(WorldID worldId, LevelState levelState)
    {
        WorldID = worldId;
        LevelState = levelState;
    }
}

public class LevelEntranceInfoDeactivated : EventParams
{
}

public class LevelEntrancePromptActivated : EventParams
{
}

public class LevelEntrancePromptUpdated : EventParams
{
    public float Progress;

    public LevelEntrancePromptUpdated() {}

    /// <summary>
    /// This constructor takes an int, so only whole values pass through it.
    /// LevelEntranceInteractionTrigger instead assigns Progress directly as a fraction of its hold
    /// time.
    /// </summary>
    public LevelEntrancePromptUpdated(int progress)
    {
        Progress = progress;
    }
}

public class LevelEntranceEnteringLevelStart : EventParams
{
}

public class LevelEntranceEnteringLevelStopped : EventParams
{
}

public class LevelEntranceEnteringLevelComplete : EventParams
{
}

public class LevelEntrancePromptDeactivated : EventParams
{
}

public class EnterLevelEntranceEvent : EventParams
{
    /// <summary>
    /// EnterLevelEntrance dispatches this with a cached instance that always references the
    /// entrance that created it.
    /// </summary>
    public LevelEntrance LevelEntrance;
}

// ------------------------------------------------
// Level Entrance State Changed

public class LevelEntranceStateChangedEvent : EventParams
{
    public LevelEntrance LevelEntrance;
}

/// <summary>
/// The name and category place the action in the NodeCanvas task browser.
/// </summary>
[Name("Dispatch Level Entrance State Changed Event")]
[Category("Scriptos/Event Dispatcher")]
public class DispatchLevelEntranceStateChangedEvent : DispatchEvent<LevelEntranceStateChangedEvent> 
{
    /// <summary>
    /// Bound to a blackboard variable rather than a literal value.
    /// </summary>
    [BlackboardOnly]
    public BBParameter<LevelEntrance> LevelEntrance;

    protected override string info { get { return "Dispatch " + LevelEntrance.ToString() + " Level State Changed"; } }

    /// <summary>
    /// The blackboard value is copied into the shared EventParams before the base class dispatches
    /// it. LevelEntranceFlagController ignores state-changed events that name another entrance.
    /// </summary>
    protected override void OnExecute() {
        EventParams.LevelEntrance = LevelEntrance.value;
        base.OnExecute();
    }
}

// ------------------------------------------------
// Level Entrance Unlocked

public class LevelEntranceUnlockedEvent : EventParams
{
    public LevelEntrance LevelEntrance;
}

[Name("Dispatch Level Entrance Unlocked Event")]
[Category("Scriptos/Event Dispatcher")]
public class DispatchLevelEntranceUnlockedEvent : DispatchEvent<LevelEntranceUnlockedEvent> 
{
    [BlackboardOnly]
    public BBParameter<LevelEntrance> LevelEntrance;

    protected override string info { get { return "Dispatch " + LevelEntrance.ToString() + " Unlocked"; } }

    protected override void OnExecute() {
        // For unlocked events, the flag controller compares only world data, not the entrance
        // reference.
        EventParams.LevelEntrance = LevelEntrance.value;
        base.OnExecute();
    }
}
