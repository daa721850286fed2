/// <summary>
/// Ends the interaction at once when the manager's success test fails after the base start has run.
/// </summary>
public class FSMInteractionController : InteractionController
{
    public override void StartInteraction(PlayerLogic interactor)
    {
        // Intercept any creature target, signage etc. interactions that occur on top of the targetted interaction.
        InteractionManager.Instance.Interactions.Clear();

        base.StartInteraction(interactor);

        // Attempt to interact
        if(InteractionManager.Instance.TestForSuccessfulInteraction() == false)
        {
            // interaction failed, end here
            EndInteraction();
        }
    }
}
