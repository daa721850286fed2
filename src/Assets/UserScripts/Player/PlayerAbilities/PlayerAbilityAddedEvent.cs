/// <summary>
/// Event params dispatched by PlayerAbilities after an ability is added, carrying its ID.
/// </summary>
public class PlayerAbilityAddedEvent : EventParams
{
	public PlayerAbilityID AbilityID;
}
