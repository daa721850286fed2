/// <summary>
/// Event data referencing the LevelCheckpointInteractionTrigger involved.
/// </summary>
public class ExitCheckpointInteractionTrigger : EventParams
{
	public LevelCheckpointInteractionTrigger InteractionTrigger;
}
