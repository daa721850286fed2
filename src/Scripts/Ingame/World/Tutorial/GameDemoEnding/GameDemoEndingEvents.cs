/*
 * Defines the game demo ending show and hidden events, with graph nodes to dispatch each and one
 * to check for the hidden event, all in the same editor category.
 */
using ParadoxNotion.Design;
using UnityEngine;

public class GameDemoEndingShowEvent : EventParams
{
}

[Category("Scriptos/World/Game Demo/Dispatch")]
[Name("Dispatch Game Demo Ending Show")]
public class DispatchGameDemoEndingShowEvent : DispatchEvent<GameDemoEndingShowEvent>
{
}

public class GameDemoEndingHiddenEvent : EventParams
{
}

[Category("Scriptos/World/Game Demo/Dispatch")]
[Name("Dispatch Game Demo Ending Hidden")]
public class DispatchGameDemoEndingHiddenEvent : DispatchEvent<GameDemoEndingHiddenEvent>
{
}

[Category("Scriptos/World/Game Demo/Dispatch")]
[Name("Check Game Demo Ending Hidden")]
public class CheckGameDemoEndingHiddenEvent : CheckEventDispatcherEvent<GameDemoEndingHiddenEvent>
{
}
