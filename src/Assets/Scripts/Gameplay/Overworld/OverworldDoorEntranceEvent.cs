/*
 * Event with no data for entering an overworld door, plus a NodeCanvas action that dispatches it.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class OverworldDoorEntranceEvent : EventParams { }

[Name("Dispatch Upon Entering a door in the Overworld")]
[Category("Scriptos/Events/OverworldEvents/Dispatch")]
public class DispatchOverworldDoorEvent : DispatchEvent<OverworldDoorEntranceEvent> { }
