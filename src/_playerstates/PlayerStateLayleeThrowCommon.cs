/// <summary>
/// Each update throws the detached Laylee when the player has Laylee, has the configured ability,
/// the detached Laylee is not already active, and the throw button was just pressed. Each failed
/// check returns early.
/// </summary>
[System.Serializable]
public class PlayerStateLayleeThrowCommon
{
    public PlayerAbilityID PlayerAbilityID;

    public void StateUpdate(PlayerState currentState)
    {
        if (!currentState.logic.MyPlayerAsk.PlayerHasLaylee())
        {
            return;
        }

        if (!currentState.logic.MyPlayerAbilities.HasAbility(PlayerAbilityID))
        {
            return;
        }

        if (currentState.logic.MyPlayerLayleeHandler.DetachedLaylee.gameObject.activeInHierarchy)
        {
            return;
        }

        if (currentState.inputStore.LayleeThrow.isPressedDown)
        {
            currentState.logic.MyPlayerLayleeHandler.DetachedLaylee.ThrowLaylee();
        }
    }
}
