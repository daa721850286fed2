/*
 * Shows the current Timer's remaining time as MM:SS while visible, rewriting the text only when
 * the minute or second changes.
 */
using UnityEngine;

public class HudTimerController : UIViewController
{
	public UITextController TimerText;

	private Timer mCurrentTimer;
	/// <summary>
	/// Starting at int.MaxValue makes the first UpdateText write the text.
	/// </summary>
	private int mMinutes = int.MaxValue;
	private int mSeconds = int.MaxValue;

	public void SetTimerShown(bool shown)
	{
		if (shown)
			this.Show(false);
		else
			this.Hide(false);
	}

	public void SetTimer(Timer timer)
	{
		this.mCurrentTimer = timer;
		this.mMinutes = int.MaxValue; // force update once re-enabled
		this.mSeconds = int.MaxValue;
	}

	void Update()
	{
		if (this.IsShowing)
			this.UpdateText();
	}

	public void UpdateText()
	{
		float floatTime = this.mCurrentTimer.GetTimeRemaining();

		int minutes = (int) (floatTime / 60);
		// For example, 125.7 seconds remaining gives 2 minutes and 5 seconds, shown as 02:05.
		int seconds = (int) (floatTime % 60);

		if (minutes != this.mMinutes || seconds != this.mSeconds)
		{
			this.mMinutes = minutes;
			this.mSeconds = seconds;

			this.TimerText.Text = string.Format("{0:00}:{1:00}", this.mMinutes, this.mSeconds);
		}
	}
}
