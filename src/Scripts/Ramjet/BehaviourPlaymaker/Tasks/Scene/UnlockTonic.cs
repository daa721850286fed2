/*
 * Unlocks the chosen tonic through TonicManager; it saves by default because ShouldSave starts as
 * true.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;

[Name("Unlock Tonic")]
public class UnlockTonic : ActionTask
{
	public BBParameter<Tonic> Tonic;
	public BBParameter<bool> ShouldSave = true;

	protected override void OnExecute()
	{
		DestroyableMonoBehaviourSingleton<TonicManager>.instance.UnlockTonic(Tonic.value, ShouldSave.value);
		EndAction();
	}
}
