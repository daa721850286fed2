/*
 * NodeCanvas check task for PlayerSetCheckpointEvent. It passes when Checkpoint is unbound or
 * equal to the event's checkpoint.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Check Player Set Checkpoint Event")]
[Category("Scriptos/Events/Check")]
public class CheckPlayerSetCheckpointEvent : CheckEventDispatcherEvent<PlayerSetCheckpointEvent>
{
	public BBParameter<SpawnPoint> Checkpoint;

	protected override void OnEvent(PlayerSetCheckpointEvent eventParams)
	{
		// A bound Checkpoint holding null matches only events whose checkpoint is also null.
		if (Checkpoint.isNone || Checkpoint.value == eventParams.Checkpoint)
		{
			base.OnEvent(eventParams);
		}
	}
}
