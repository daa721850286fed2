/*
 * Declares overworld events that carry no payload, and for most of them a matching set of check,
 * wait and dispatch nodes. With no fields, the events differ only by type. The nodes therefore add
 * no filtering and no blackboard writes, and take all their behaviour from generic base classes
 * bound to their event through the type argument.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

/// <summary>
/// The explicit parameterless constructor is the only member, so one instance of this type cannot
/// be told apart from another.
/// </summary>
public class ForceBossLevelEntry : EventParams { public ForceBossLevelEntry() { } }

/// <summary>
/// The three nodes below differ only in which base class they close over ForceBossLevelEntry. The
/// Name and Category attributes decide how each one is labelled and grouped in the node picker.
/// </summary>
[Name("Check Force Boss Level Entry")]
[Category("Scriptos/Events/OverworldEvents/Check")]
public class CheckForceBossLevelEntry : CheckEventDispatcherEvent<ForceBossLevelEntry> { }

[Name("Wait For Force Boss Level Entry")]
[Category("Scriptos/Events/OverworldEvents/Wait")]
public class WaitForForceBossLevelEntry : WaitForEventDispatcherEvent<ForceBossLevelEntry> { }

[Name("Dispatch Force Boss Level Entry")]
[Category("Scriptos/Events/OverworldEvents/Dispatch")]
public class DispatchForceBossLevelEntry : DispatchEvent<ForceBossLevelEntry> { }

/// <summary>
/// This follows the same one-line pattern, and its nodes are grouped under the same OverworldEvents
/// category path.
/// </summary>
public class TurnBossLevelTriggerBackOn : EventParams { public TurnBossLevelTriggerBackOn() { } }

[Name("Check Turn Boss Level Trigger Back On")]
[Category("Scriptos/Events/OverworldEvents/Check")]
public class CheckTurnBossLevelTriggerBackOn : CheckEventDispatcherEvent<TurnBossLevelTriggerBackOn> { }

[Name("Wait For Turn Boss Level Trigger Back On")]
[Category("Scriptos/Events/OverworldEvents/Wait")]
public class WaitForTurnBossLevelTriggerBackOn : WaitForEventDispatcherEvent<TurnBossLevelTriggerBackOn> { }

[Name("Dispatch Turn Boss Level Trigger Back On")]
[Category("Scriptos/Events/OverworldEvents/Dispatch")]
public class DispatchTurnBossLevelTriggerBackOn : DispatchEvent<TurnBossLevelTriggerBackOn> { }
    
/// <summary>
/// Rising and Falling are separate types, so nodes built over one are different closed generic
/// types from nodes built over the other, even though neither event carries data.
/// </summary>
public class BossLevelOutroLevel01Rising : EventParams { public BossLevelOutroLevel01Rising() { } }

[Name("Check Boss Level Outro Level 01 Rising")]
[Category("Scriptos/Events/OverworldEvents/Check")]
public class CheckBossLevelOutroLevel01Rising : CheckEventDispatcherEvent<BossLevelOutroLevel01Rising> { }

[Name("Wait For Boss Level Outro Level 01 Rising")]
[Category("Scriptos/Events/OverworldEvents/Wait")]
public class WaitForBossLevelOutroLevel01Rising : WaitForEventDispatcherEvent<BossLevelOutroLevel01Rising> { }

[Name("Dispatch Boss Level Outro Level 01 Rising")]
[Category("Scriptos/Events/OverworldEvents/Dispatch")]
public class DispatchBossLevelOutroLevel01Rising : DispatchEvent<BossLevelOutroLevel01Rising> { }

public class BossLevelOutroLevel01Falling : EventParams { public BossLevelOutroLevel01Falling() { } }

[Name("Check Boss Level Outro Level 01 Falling")]
[Category("Scriptos/Events/OverworldEvents/Check")]
public class CheckBossLevelOutroLevel01Falling : CheckEventDispatcherEvent<BossLevelOutroLevel01Falling> { }

[Name("Wait For Boss Level Outro Level 01 Falling")]
[Category("Scriptos/Events/OverworldEvents/Wait")]
public class WaitForBossLevelOutroLevel01Falling : WaitForEventDispatcherEvent<BossLevelOutroLevel01Falling> { }

[Name("Dispatch Boss Level Outro Level 01 Falling")]
[Category("Scriptos/Events/OverworldEvents/Dispatch")]
public class DispatchBossLevelOutroLevel01Falling : DispatchEvent<BossLevelOutroLevel01Falling> { }

/// <summary>
/// This uses the same pattern: the type argument alone ties each of the three nodes below to this
/// event.
/// </summary>
public class PrizeSandcastleDown : EventParams { public PrizeSandcastleDown() { } }

[Name("Check Prize Sandcastle Down")]
[Category("Scriptos/Events/OverworldEvents/Check")]
public class CheckPrizeSandcastleDown : CheckEventDispatcherEvent<PrizeSandcastleDown> { }

[Name("Wait For Prize Sandcastle Down")]
[Category("Scriptos/Events/OverworldEvents/Wait")]
public class WaitForPrizeSandcastleDown : WaitForEventDispatcherEvent<PrizeSandcastleDown> { }

[Name("Dispatch Prize Sandcastle Down")]
[Category("Scriptos/Events/OverworldEvents/Dispatch")]
public class DispatchPrizeSandcastleDown : DispatchEvent<PrizeSandcastleDown> { }

/// <summary>
/// This is another payload-free event type that follows the same constructor-only shape.
/// </summary>
public class BossLevelOutroLevel02Falling : EventParams { public BossLevelOutroLevel02Falling() { } }
