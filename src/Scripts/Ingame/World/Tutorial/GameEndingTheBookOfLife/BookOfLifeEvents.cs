/*
 * Declares parameterless show and hide events for the game ending stats, each with a graph node
 * that dispatches it.
 */
using ParadoxNotion.Design;
using UnityEngine;

public class GameEndingStatsShowEvent : EventParams
{
}

[Category("Scriptos/World/Game Ending/Dispatch")]
[Name("Dispatch Game Ending Stats Show")]
public class DispatchGameEndingStatsShowEvent : DispatchEvent<GameEndingStatsShowEvent>
{
}

public class GameEndingStatsHideEvent : EventParams
{
}

[Category("Scriptos/World/Game Ending/Dispatch")]
[Name("Dispatch Game Ending Stats Hide")]
public class DispatchGameEndingStatsHideEvent : DispatchEvent<GameEndingStatsHideEvent>
{
}
