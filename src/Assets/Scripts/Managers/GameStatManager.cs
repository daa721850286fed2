using System;
using ParadoxNotion;

public class GameStatManager : DestroyableMonoBehaviourSingleton<GameStatManager>
{
	private static readonly string[] StatNames = Enum.GetNames(typeof(EGameStats));

	private int[] mValues = new int[StatNames.Length];
	private GameStatUpdatedEvent mGameStatUpdatedEvent = new GameStatUpdatedEvent();

	protected override void Awake()
	{
		base.Awake();
		EventDispatcher<SavegameLoadedEvent>.Subscribe(OnSavegameLoaded);
		EventDispatcher<SavegameWillSaveEvent>.Subscribe(OnSavegameWillSave);
	}

	protected override void OnDestroy()
	{
		EventDispatcher<SavegameLoadedEvent>.Unsubscribe(OnSavegameLoaded);
		EventDispatcher<SavegameWillSaveEvent>.Unsubscribe(OnSavegameWillSave);
		base.OnDestroy();
	}

	public int GetCurrentValue(EGameStats stat)
	{
		return mValues[(int)stat];
	}

	public void SetGameStat(EGameStats stat, int value)
	{
		if (mValues[(int)stat] == value)
			return;

		mValues[(int)stat] = value;
		mGameStatUpdatedEvent.mGameStat = stat;
		EventDispatcher<GameStatUpdatedEvent>.Dispatch(mGameStatUpdatedEvent);
	}

	public void IncrementGameStat(EGameStats stat)
	{
		SetGameStat(stat, mValues[(int)stat] + 1);
	}

	public bool HasConditionBeenMet(GameStatCondition condition)
	{
		return OperationTools.Compare(GetCurrentValue(condition.Stat), condition.Value, condition.ComparisonOperator);
	}

	private void OnSavegameLoaded(SavegameLoadedEvent ev)
	{
		Savegame.GameStats gameStats = MonoBehaviourSingleton<SavegameManager>.instance.savegame.gamestats;
		for (int i = 0; i < mValues.Length; i++)
		{
			int index = Array.IndexOf(gameStats.names, StatNames[i]);
			mValues[i] = index >= 0 && index < gameStats.values.Length ? gameStats.values[index] : 0;
		}
	}

	private void OnSavegameWillSave(SavegameWillSaveEvent ev)
	{
		Savegame.GameStats gameStats = MonoBehaviourSingleton<SavegameManager>.instance.savegame.gamestats;
		gameStats.names = (string[])StatNames.Clone();
		gameStats.values = (int[])mValues.Clone();
	}
}
