/*
 * Reads from the save data whether the current world's strength test is defeated, using
 * WorldInfo's worldID, and writes the result into a blackboard bool.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class GetWorldStrengthTestDefeated : ActionTask
{
    [BlackboardOnly]
    public BBParameter<bool> SaveAs;

    protected override void OnExecute()
    {
        base.OnExecute();

        SaveAs.value = MonoBehaviourSingleton<SavegameManager>.instance.GetWorldStrengthTestDefeated(DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID);

        EndAction();
    }
}
