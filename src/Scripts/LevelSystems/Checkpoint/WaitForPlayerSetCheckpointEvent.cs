/*
 * NodeCanvas wait task for PlayerSetCheckpointEvent. It completes only when Checkpoint is unbound
 * or equal to the event's checkpoint.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Wait for Player Set Checkpoint Event")]
[Category("Scriptos/Events/Wait")]
public class WaitForPlayerSetCheckpointEvent : WaitForEventDispatcherEvent<PlayerSetCheckpointEvent>
{
	public BBParameter<SpawnPoint> Checkpoint;

	protected override void OnEvent(PlayerSetCheckpointEvent eventParams)
	{
		if (Checkpoint.isNone || Checkpoint.value == eventParams.Checkpoint)
		{
			base.OnEvent(eventParams);
		}
	}
}
