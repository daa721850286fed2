/*
 * Shows the area title from text data as the level splash, or shows WorldInfo's world name when no
 * text data is assigned; nothing is shown if there is no HUD.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Show Level Splash")]
[Category("Scriptos/UI")]
public class ShowLevelSplash : ActionTask
{

	public BBParameter<TextData> AreaTitle;

	protected override string info
	{
		get
		{
			return "Show Area Title: " + AreaTitle;
		}
	}

	protected override void OnExecute()
	{
		if (DestroyableMonoBehaviourSingleton<HudController>.instance)
		{
			// Unity's bool conversion treats an unassigned or destroyed TextData as false, which
			// selects the world-name fallback.
			if (AreaTitle.value)
			{
				LocalisationGameUtility SubTitleLocaliser = new LocalisationGameUtility(AreaTitle.value);
				DestroyableMonoBehaviourSingleton<HudController>.instance.ShowLevelSplash(SubTitleLocaliser.GetText(0));
			}
			else
			{
				DestroyableMonoBehaviourSingleton<WorldInfo>.instance.ShowWorldName();
			}
		}
		EndAction();
	}
}
