/// <summary>
/// Event data referencing the LevelCheckpointInteractionTrigger involved.
/// </summary>
public class EnterCheckpointInteractionTrigger : EventParams
{
	public LevelCheckpointInteractionTrigger InteractionTrigger;
}
