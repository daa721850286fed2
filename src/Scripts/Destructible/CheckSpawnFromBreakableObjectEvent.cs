/*
 * Defines an empty event type and a NodeCanvas check task that fires on it unfiltered.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class SpawnFromBreakableObjectEvent : EventParams
{
}

[Name("Check Spawn From Breakable Object")]
[Category("Scriptos/Event Dispatcher")]
public class CheckSpawnFromBreakableObjectEvent : CheckEventDispatcherEvent<SpawnFromBreakableObjectEvent>
{
}
