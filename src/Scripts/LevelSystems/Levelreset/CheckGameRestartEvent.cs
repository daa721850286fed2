/*
 * NodeCanvas check task that fires on any GameRestartEvent, unfiltered.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Check Game Restart Event")]
[Category("Scriptos/Events/Check")]
public class CheckGameRestartEvent : CheckEventDispatcherEvent<GameRestartEvent>
{
}
