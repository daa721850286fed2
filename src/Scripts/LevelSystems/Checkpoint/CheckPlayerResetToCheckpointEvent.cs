/*
 * NodeCanvas check task for PlayerResetToCheckpointEvent, optionally filtered to one checkpoint,
 * that can also store the event's checkpoint.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Check Player Reset To Checkpoint Event")]
[Category("Scriptos/Events/Check")]
public class CheckPlayerResetToCheckpointEvent : CheckEventDispatcherEvent<PlayerResetToCheckpointEvent>
{
	public BBParameter<SpawnPoint> Checkpoint;

	public BBParameter<SpawnPoint> StoreLoadedCheckpoint;

	protected override void OnEvent(PlayerResetToCheckpointEvent eventParams)
	{
		// The checkpoint is stored before filtering, so it is recorded even when the filter then
		// rejects the event.
		if (!StoreLoadedCheckpoint.isNone)
		{
			StoreLoadedCheckpoint.value = eventParams.Checkpoint;
		}
		// The task passes when Checkpoint is unbound, bound to null, or equal to the event's
		// checkpoint.
		if (Checkpoint.isNone || Checkpoint.isNull || Checkpoint.value == eventParams.Checkpoint)
		{
			base.OnEvent(eventParams);
		}
	}
}
