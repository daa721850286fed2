/*
 * Shows unlocked achievements one at a time from a queue whose front entry is the one on screen,
 * with the title localised from the achievement setup's text. Each time the view finishes showing
 * or finishes a content update, it plays an update animation if more than one entry is queued and
 * otherwise hides. Hiding clears the queue.
 */
using UnityEngine;
using System.Collections.Generic;

public class HudAchievementController : UIViewController
{
	public UIImageController AchievementIcon;
	public UITextController AchievementTitle;

	public AchievementSetup AchievementSetup;

	private LocalisationGameUtility mLocalisationGameUtility;

	private List<EAchievements> queue = new List<EAchievements>(3);

	protected override void Start()
	{
		base.Start();

		this.mLocalisationGameUtility = new LocalisationGameUtility(this.AchievementSetup.text, false);
	}

	public void ShowAchievement(EAchievements achievement)
	{
		queue.Add(achievement);

		// Only the first queued achievement is filled in here; later ones reach the screen through
		// the update-content step.
		if(queue.Count == 1 && !IsVisible)
		{
			SetAchievementDetail(achievement);
		}

		Show(false);
	}

	private void SetAchievementDetail(EAchievements achievement)
	{
		AchievementSetup.Setup setup = this.AchievementSetup.data[(int)achievement];
		AchievementIcon.TheSprite = setup.IconUnlocked;
		AchievementTitle.Text = mLocalisationGameUtility.GetText(setup.NameIndex, PlayerType.MainPlayer);
	}

	private void CheckAchievementQueue()
	{
		if(queue.Count > 1)
		{
			PlayUpdateAnimation();
		}
		else
		{
			Hide(false);
		}
	}
	
	protected override void OnUIViewShown()
	{
		base.OnUIViewShown();
		CheckAchievementQueue();
	}

	protected override void OnUIViewHidden()
	{
		base.OnUIViewHidden();
		queue.Clear();
	}

	protected override void OnUIViewUpdateContent()
	{
		base.OnUIViewUpdateContent();

		queue.RemoveAt(0);
		SetAchievementDetail(queue[0]);
	}
	
	protected override void OnUIViewUpdateContentEnd()
	{
		base.OnUIViewUpdateContentEnd();
		
		CheckAchievementQueue();
	}
}
