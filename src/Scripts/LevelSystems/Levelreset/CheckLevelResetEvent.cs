/*
 * NodeCanvas check task that fires on any LevelResetEvent, unfiltered.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Check Level Reset Event")]
[Category("Scriptos/Events/Check")]
public class CheckLevelResetEvent : CheckEventDispatcherEvent<LevelResetEvent>
{
}
