/// <summary>
/// Event params dispatched by PlayerAbilities after an ability is removed, carrying its ID.
/// </summary>
public class PlayerAbilityRemovedEvent : EventParams
{
	public PlayerAbilityID AbilityID;
}
