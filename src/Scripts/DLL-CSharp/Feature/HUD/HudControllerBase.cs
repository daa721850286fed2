/*
 * Singleton base for HUD controllers with achievement, timer and save-icon widgets. Pause and
 * Unpause are empty hooks, and ShowAchievement is skipped when no achievement controller is set.
 */
using UnityEngine;

public abstract class HudControllerBase<T> : DestroyableMonoBehaviourSingleton<T> where T : HudControllerBase<T>
{
	public HudAchievementController achievementController;
	public HudTimerController timerController;
	public UISaveIconViewController savegameIconController;

	public virtual void Pause()
	{
	}

	public virtual void Unpause()
	{
	}

	public void ShowAchievement(EAchievements achievement)
	{
		if (this.achievementController != null)
		{
			this.achievementController.ShowAchievement(achievement);
		}
	}

	public void SetGenericTimerShown(bool shown)
	{
		this.timerController.SetTimerShown(shown);
	}

	public void SetGenericTimer(Timer timer)
	{
		this.timerController.SetTimer(timer);
	}
}
