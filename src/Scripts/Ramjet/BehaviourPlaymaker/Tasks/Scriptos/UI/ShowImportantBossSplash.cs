/*
 * Shows the boss splash with two localised lines, entries 0 and 1 of the title text data, when a
 * HUD exists; otherwise the action just ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Show Boss Splash")]
[Category("Scriptos/UI")]
public class ShowBossSplash : ActionTask
{

	public BBParameter<TextData> BossTitle;

	protected override string info
	{
		get
		{
			return "Show Boss Title: " + BossTitle;
		}
	}

	protected override void OnExecute()
	{
		// The test uses Unity's object-to-bool conversion on the instance, not the exists flag
		// that the challenge splash checks.
		if (DestroyableMonoBehaviourSingleton<HudController>.instance)
		{
			LocalisationGameUtility TitleLocaliser = new LocalisationGameUtility(BossTitle.value);
			DestroyableMonoBehaviourSingleton<HudController>.instance.ShowBossSplash(TitleLocaliser.GetText(0), TitleLocaliser.GetText(1));
		}
		EndAction();
	}
}
