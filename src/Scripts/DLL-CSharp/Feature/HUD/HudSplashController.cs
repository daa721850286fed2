/*
 * Shows a title and subtitle banner while achievements are paused. The countdown runs only once
 * the view has shown; when it ends, Update hides the view and disables itself, and hiding resumes
 * achievements.
 */
using UnityEngine;

public class HudSplashController : UIViewController
{
	[Tooltip("Time to remain fully displayed (does not include show/hide transition time)"), Range(0, 10)]
	public float DisplayTime = 2.0f;

	public UITextController TitleText;
	public UITextController SubtitleText;

	private float mDisplayTimer;

	private void Update()
	{
		// With the timer already at zero or below, the view hides on the first Update.
		if (this.mDisplayTimer <= 0.0f || MoveMath.CountdownToZero(ref this.mDisplayTimer))
		{
			this.Hide(false);
			this.enabled = false;
		}
	}

	public void ShowSplash(string title, string subtitle)
	{
		if (SystemManager.Stats != null)
		{
			SystemManager.Stats.PauseAchievements();
		}

		this.TitleText.Text = title;
		this.SubtitleText.Text = subtitle;

		this.mDisplayTimer = this.DisplayTime;

		this.Show(false);
	}

	protected override void OnUIViewShown()
	{
		base.OnUIViewShown();
		this.enabled = true;
	}
	
	protected override void OnUIViewHidden()
	{
		base.OnUIViewHidden();

		if (SystemManager.Stats != null)
		{
			SystemManager.Stats.ResumeAchievements();
		}
	}
}
