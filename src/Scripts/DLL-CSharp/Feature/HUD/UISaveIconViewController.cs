public class UISaveIconViewController : UIViewController
{
	private int mIsVisibleCounter;

	protected override void Awake()
	{
		base.Awake();

		mIsVisibleCounter = HideOnStart ? 0 : 1;
	}

	public void SetVisible(bool shouldShow)
	{
		if (shouldShow)
		{
			mIsVisibleCounter++;
		}
		else if (mIsVisibleCounter > 0)
		{
			mIsVisibleCounter--;
		}

		if (mIsVisibleCounter > 0)
		{
			Show(false);
		}
		else
		{
			Hide(false);
		}
	}
}
