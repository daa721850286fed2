/// <summary>
/// Event data holding a SpawnPoint checkpoint and an IsResetTo flag.
/// </summary>
public class PostPlayerResetToCheckpointEvent : EventParams
{
	public SpawnPoint Checkpoint { get; set; }

	public bool IsResetTo { get; set; }
}
