/// <summary>
/// Event data holding a SpawnPoint checkpoint and an IsResetTo flag.
/// </summary>
public class PlayerResetToCheckpointEvent : EventParams
{
	public SpawnPoint Checkpoint { get; set; }

	public bool IsResetTo { get; set; }
}
