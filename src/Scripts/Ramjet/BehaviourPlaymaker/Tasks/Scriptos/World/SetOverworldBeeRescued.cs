/*
 * Marks the given bee guard as rescued in the save data and ends at once; this task starts no save
 * itself.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

public class SetOverworldBeeRescued : ActionTask
{
	public BBParameter<BeeGuardData> BeeGuardData;

	protected override void OnExecute()
	{
		base.OnExecute();

        MonoBehaviourSingleton<SavegameManager>.instance.SetOverworldBeeGuardRescued(BeeGuardData.value);

        EndAction();
    }
}
