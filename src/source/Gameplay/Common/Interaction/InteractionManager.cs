using System.Collections.Generic;

public class InteractionManager : MonoBehaviourSingleton<InteractionManager>
{
    public static InteractionManager Instance
    {
        get { return instance; }
    }

    public bool MidConversation { get; set; }

    public List<PlayerInteraction> Interactions
    {
        get { return mInteractions; }
    }

    private List<PlayerInteraction> mInteractions = new List<PlayerInteraction>();

    public bool TestForSuccessfulInteraction()
    {
        PlayerInteraction best = null;
        foreach (PlayerInteraction interaction in mInteractions)
        {
            if (best == null || interaction.Priority > best.Priority)
            {
                best = interaction;
            }
        }

        mInteractions.Clear();

        if (best == null)
        {
            return false;
        }

        best.SuccessfulInteraction();
        return true;
    }
}
