/*
 * NodeCanvas wait task for PlayerResetToCheckpointEvent. It completes only when Checkpoint is
 * unbound or equal to the event's checkpoint.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Wait for Player Reset To Checkpoint Event")]
[Category("Scriptos/Events/Wait")]
public class WaitForPlayerResetToCheckpointEvent : WaitForEventDispatcherEvent<PlayerResetToCheckpointEvent>
{
	public BBParameter<SpawnPoint> Checkpoint;

	protected override void OnEvent(PlayerResetToCheckpointEvent eventParams)
	{
		if (Checkpoint.isNone || Checkpoint.value == eventParams.Checkpoint)
		{
			base.OnEvent(eventParams);
		}
	}
}
