/*
 * Marks the current world's strength test as defeated in the save data, the same flag
 * GetWorldStrengthTestDefeated reads back for that world ID.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class SetWorldStrengthTestDefeated : ActionTask
{
    protected override void OnExecute()
    {
        base.OnExecute();

        MonoBehaviourSingleton<SavegameManager>.instance.SetWorldStrengthTestDefeated(DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID);

        EndAction();
    }
}
