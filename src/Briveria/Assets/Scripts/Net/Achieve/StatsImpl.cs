/*
 * Base for a platform stats and achievements backend. Subclasses set achievements, stats and rich
 * presence, and may override the default no-op download, store, pause, update and shutdown hooks.
 */
using System.Collections;

public abstract class StatsImpl
{
	public virtual IEnumerator DownloadStatsAndAchievements()
	{
		return null;
	}

	public virtual IEnumerator StoreStatsAndAchievements()
	{
		return null;
	}

	public abstract bool ResetStatsAndAchievements();

	public abstract bool SetAchievement(EAchievements achievment);

	public abstract bool SetStat(EStats stat, int value);

	public abstract bool SetPresence(ERichPresence richPresence);

	public virtual bool PauseAchievements()
	{
		return true;
	}

	public virtual bool ResumeAchievements()
	{
		return true;
	}

	public virtual void Update()
	{
	}

	public virtual void Shutdown()
	{
	}

	protected void CheckAllAchievements()
	{
		SystemManager instance = SystemManager.instance;
		Profile profile = ((!(instance != null)) ? null : instance.profile);
		if (profile == null)
		{
			return;
		}
		for (int i = 0; i < profile.achievements.Length; i++)
		{
			// These three values are excluded from the check.
			switch ((EAchievements)i)
			{
			case EAchievements.Invalid:
			case EAchievements.ACHIEVEMENT_ALL:
			case EAchievements.Count:
				continue;
			}
			if (!profile.achievements[i].unlocked)
			{
				// Any other locked achievement ends the check, so ACHIEVEMENT_ALL is set only when
				// all the rest are unlocked.
				return;
			}
		}
		SetAchievement(EAchievements.ACHIEVEMENT_ALL);
	}
}
