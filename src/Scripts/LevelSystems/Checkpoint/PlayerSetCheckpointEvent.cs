/// <summary>
/// Event data holding only the SpawnPoint checkpoint that was set.
/// </summary>
public class PlayerSetCheckpointEvent : EventParams
{
	public SpawnPoint Checkpoint { get; set; }
}
