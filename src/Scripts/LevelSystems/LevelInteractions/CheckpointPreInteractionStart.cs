/// <summary>
/// Event data naming the PlayerLogic that is the interactor.
/// </summary>
public class CheckpointPreInteractionStart : EventParams
{
	public PlayerLogic Interactor;
}
