/*
 * NodeCanvas wait task that completes on any LevelResetEvent, unfiltered.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Wait For Level Reset Event")]
[Category("Scriptos/Events/Check")]
public class WaitForLevelResetEvent : WaitForEventDispatcherEvent<LevelResetEvent>
{
}
