/// <summary>
/// Event data naming the PlayerLogic that is the interactor.
/// </summary>
public class CheckpointPreInteractionStop : EventParams
{
	public PlayerLogic Interactor;
}
