/// <summary>
/// Interaction trigger that counts as pressed when the interactor's player reports opening a door.
/// </summary>
public class Door2DInteractionTrigger : InteractionTrigger
{
    protected override bool IsInteractionPressed()
    {
        return mInteractor.MyPlayerAsk.IsOpeningDoor();
    }
}
