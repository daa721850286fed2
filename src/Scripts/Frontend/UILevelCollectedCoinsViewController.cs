/// <summary>
/// Shows one slot per coin of a level. A slot shows its coin sprite when the token is saved as
/// collected, or when it was picked up in the current run. Otherwise it shows the empty sprite.
/// Pickups stay in mIsCoinPickedUp until ResetPickedUpCoins clears them. They only count when the
/// world being shown is the loaded world. Visibility is kept as a counter, so matching show and
/// hide requests balance out.
/// </summary>
public class UILevelCollectedCoinsViewController : UIViewController, IUIHudTweenLocation
{
	public UIImageController[] CoinSlots;

	public UnityEngine.Sprite[] CoinSprites;

	public UnityEngine.Sprite EmptySlotSprite;

	public UnityEngine.RectTransform[] CoinStartPosRect;

	private int mIsVisibleCounter;

	/// <summary>
	/// One flag per token slot of a level state; it needs at least as many entries as CoinSlots.
	/// </summary>
	private bool[] mIsCoinPickedUp = new bool[TrowzaTokenPickup.MaxTrowzaTokenPickupsPerState];

	protected override void Awake()
	{
		base.Awake();
		// Starts at 1 when the view is visible from the start, so a single SetVisible(false) hides
		// it.
		mIsVisibleCounter = ((!HideOnStart) ? 1 : 0);
	}

	public void SetupCollectedCoins(WorldID worldID, LevelState levelState)
	{
		bool isCurrentWorld = worldID == DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID;
		SavegameManager instance = MonoBehaviourSingleton<SavegameManager>.instance;
		for (int i = 0; i < CoinSlots.Length; i++)
		{
			bool isCollected = instance.GetCollectTrowzaToken(i, worldID, levelState) == Savegame.CollectionStatus.Collected;
			// Pickups belong to the loaded world, so a different world's panel shows only its
			// saved tokens.
			bool isPickedUp = isCurrentWorld && mIsCoinPickedUp[i];
			SetCoinCollected(i, isCollected || isPickedUp);
		}
	}

	private void SetCoinCollected(int identifier, bool isCollected)
	{
		UIImageController coinSlot = CoinSlots[identifier];
		if (isCollected)
		{
			// CoinSprites is indexed by slot, so it needs an entry for every slot in CoinSlots.
			coinSlot.TheSprite = CoinSprites[identifier];
		}
		else
		{
			coinSlot.TheSprite = EmptySlotSprite;
		}
	}

	public void SetCoinPickedUp(int identifier, bool isPickedUp)
	{
		WorldInfo instance = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		bool isCollected = MonoBehaviourSingleton<SavegameManager>.instance.GetCollectTrowzaToken(identifier, instance.worldID, instance.levelState) == Savegame.CollectionStatus.Collected;
		mIsCoinPickedUp[identifier] = isPickedUp;
		SetCoinCollected(identifier, isCollected || isPickedUp);
	}

	public void ResetPickedUpCoins()
	{
		for (int i = 0; i < mIsCoinPickedUp.Length; i++)
		{
			mIsCoinPickedUp[i] = false;
		}
	}

	public void SetVisible(bool shouldShow)
	{
		if (shouldShow)
		{
			// There is no upper limit: each show request must later be matched by a hide request.
			mIsVisibleCounter++;
		}
		else if (mIsVisibleCounter > 0)
		{
			mIsVisibleCounter--;
		}
		// For example, two shows and then one hide leave the counter at 1, so the view stays
		// shown; hides never take it below 0.
		if (mIsVisibleCounter > 0)
		{
			Show(immediate: false);
		}
		else
		{
			Hide(false);
		}
	}

	public UnityEngine.Vector3 GetTweenPosition()
	{
		return GetTweenPosition(0);
	}

	public UnityEngine.Vector3 GetTweenPosition(int index)
	{
		return CoinStartPosRect[index].transform.position;
	}

	public void OnUIAnimEventHudCounterCheckTarget()
	{
	}
}
