/// <summary>
/// Fills one save slot preview: playtime as hours and minutes, plus coins, bee guards and tonics
/// against their maxima, and then shows the content. A null preview blanks every text and hides the
/// content.
/// </summary>
public class UISavegamePreviewViewController : UIViewController
{
	public UITextController Time;

	public UITextController CoinCount;

	public UITextController BeeguardCount;

	public UITextController TonicCount;

	private ObjectToggle mPreviewContentToggle;

	protected override void Awake()
	{
		base.Awake();
		mPreviewContentToggle = this.GetComponentWithAssert<ObjectToggle>();
	}

	public void SetSavegamePreview(Profile.SavegamePreview savegamePreview)
	{
		if (savegamePreview != null)
		{
			CollectiblesInfo collectiblesTotals = MonoBehaviourSingleton<SavegameManager>.instance.collectiblesTotals;
			// Playtime is counted in seconds. For example, 7385 s gives 123 minutes and 2 hours,
			// displayed as "02:03"; 100 or more hours shows every digit.
			int minutes = savegamePreview.playtime / 60;
			int hours = minutes / 60;
			Time.Text = string.Format("{0:00}:{1:00}", hours, minutes % 60);
			// Coins are zero-padded to three digits, so 7 coins displays as "007/" followed by the
			// maximum.
			CoinCount.Text = $"{savegamePreview.totalCoinsCollected:000}/{collectiblesTotals.TrowzaTokenMaximum}";
			BeeguardCount.Text = $"{savegamePreview.beeGuardsRescued:00}/{collectiblesTotals.BeeGuardMaximum}";
			TonicCount.Text = $"{savegamePreview.tonicsUnlocked:00}/{savegamePreview.tonicMaximum}";
			mPreviewContentToggle.TurnObjectOn(true);
		}
		else
		{
			Time.Text = string.Empty;
			CoinCount.Text = string.Empty;
			BeeguardCount.Text = string.Empty;
			TonicCount.Text = string.Empty;
			mPreviewContentToggle.TurnObjectOn(false);
		}
	}
}
