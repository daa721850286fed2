/*
 * Fills the boss level info panel. For each level in the world's data, PrepareLevelStateInfo sets
 * that state's title, percent complete and attempt count. Once the last boss world has a
 * successful attempt, it also shows the best score. The percentage is averaged over the
 * WorldSetupFinalBoss worlds after the first, mixing full completions, boss encounter completion
 * and furthest progress. State2 counts as unlocked once the savegame has any bee guard, and the
 * world and state are kept so that a TextReloadedEvent received while shown can redo everything.
 */
using System;
using UnityEngine;

public class LevelInfoBossViewController : UIViewController
{
    [Serializable]
    public class LevelStateGroup
    {
        public UITextController StateNameText;
        public UITextController AttemptsCounterText;
        public UITextController PercentCompleteText;
        public UITextController BestScoreText;
        public GameObject       BestScoreGameObject;
    }

    public LevelStateGroup State1Group;
	public LevelStateGroup State2Group;
    public LevelInfoAnimStateController LevelInfoAnimStateController;
	public LocalisedTextObject PercentCompleteTextObject;
	public LocalisedTextObject BestScoreTextObject;
    public LocalisedTextObject ImpossibleTextObject;
    public LocalisedTextObject NotSoImpossibleTextObject;
    public WorldSetup WorldSetupFinalBoss;

    private LocalisationGameUtility mWorldLocalisationGameUtility;
	private LocalisationGameUtility mBossLevelLocalisationGameUtility;
	private WorldID mWorldID;
	private LevelState mCurrentLevelState;

	/// <summary>
	/// The share of one world's credit given for completing its boss encounter. The remaining
	/// share, 1 minus this value, is scaled by the furthest progress reached.
	/// </summary>
	[Range(0f, 1f)]
	public float BossEncounterProgressValue = 0.1f;

	private EventDispatcher<TextReloadedEvent>.EventCallback mTextReloadedEventCallback;

	protected override void Awake()
	{
		base.Awake();

		mTextReloadedEventCallback = OnTextReloadedEvent;
	}

	protected override void Start()
	{
		base.Start();

		// Both utilities are built in Start, so preparing the panel before Start would find them
		// unset.
		mWorldLocalisationGameUtility = new LocalisationGameUtility(ImpossibleTextObject.TextData, shouldUpdateMainPlayerName: false);
		mBossLevelLocalisationGameUtility = new LocalisationGameUtility(PercentCompleteTextObject.TextData, shouldUpdateMainPlayerName: false);
    }

	private void OnDestroy()
	{
		EventDispatcher<TextReloadedEvent>.Unsubscribe(mTextReloadedEventCallback);
	}

	public override void Show(bool immediate = false)
	{
		base.Show(immediate);

		EventDispatcher<TextReloadedEvent>.Subscribe(mTextReloadedEventCallback);
	}

	public override void Hide(bool immediate)
	{
		base.Hide(immediate);

		EventDispatcher<TextReloadedEvent>.Unsubscribe(mTextReloadedEventCallback);
	}

	private LevelStateGroup GetStateGroup(LevelState levelState)
	{
		var stateGroup = levelState == LevelState.State1 ? State1Group : State2Group;
		return stateGroup;
	}

	public void PrepareLevelInfo(WorldID worldID, LevelState currentLevelState)
	{
		mWorldID = worldID;
		mCurrentLevelState = currentLevelState;

		var worldData = mWorldID.worldData;

		for (var i = 0; i < worldData.levels.Length; i++)
		{
			var levelData = worldData.levels[i];
			var levelState = LevelStateExtensions.Values[i + 1]; // Note: + 1 accounts for the skipping of LevelState.NotSetup

			PrepareLevelStateInfo(levelData, levelState);
		}

		var savegameManager = SavegameManager.instance;
		var isState1Unlocked = savegameManager.IsLevelUnlocked(worldID, LevelState.State1);
		// Unlike State1, State2 is unlocked by GetAllBeeGuardCount being above zero rather than by
		// a level unlock flag.
		var isState2Unlocked = savegameManager.GetAllBeeGuardCount() > 0;

		LevelInfoAnimStateController.SetupAnimator(mCurrentLevelState, isState1Unlocked, isState2Unlocked);
	}


	private void PrepareLevelStateInfo(LevelData levelData, LevelState levelState)
	{
		var stateGroup = GetStateGroup(levelState);

		SetStateName(levelState);

		// Percent Complete

		var percentComplete = GetPercentComplete(levelState);
		SetPercentCompleteText(levelState, percentComplete);

		// Attempts to beat final boss (including before getting best time)

		var savegameManager = SavegameManager.instance;
		var totalBossLevelAttempts = savegameManager.GetTotalBossLevelAttempts(levelState);
		stateGroup.AttemptsCounterText.Text = totalBossLevelAttempts.ToString();

		// Best score but only if completed final boss level 

        if(stateGroup.BestScoreGameObject)
        {
            // The final boss is the last entry of WorldSetupFinalBoss.worlds, and its save data is
            // read with that array index.
            var finalBossLevelIndex = WorldSetupFinalBoss.worlds.Length - 1;
		    var finalBossWorldData = WorldSetupFinalBoss.worlds[finalBossLevelIndex];
		    var preStateIndex = levelState.FirstValidStateIndex();
		    var successfulAttempts = savegameManager.GetLevelSuccessfulAttempts(finalBossWorldData.challengeType, finalBossLevelIndex, preStateIndex);
		    var isFinalBossComplete = successfulAttempts > 0;

		    if (isFinalBossComplete)
		    {
			    stateGroup.BestScoreGameObject.SetActive(true);

			    // The best score is the fewest bee guards lost, and it is the same number for both
			    // states.
			    var bestScore = savegameManager.GetFewestBeeGuardsLost();
			    SetBestScoreText(levelState, bestScore);
		    }
            else
            {
                stateGroup.BestScoreGameObject.SetActive(false);
            }
        }
	}

    public void UpdateLevelState(LevelState levelState)
    {
        LevelInfoAnimStateController.UpdateLevelState(levelState);
    }

	private void SetStateName(LevelState levelState)
	{
		var stateGroup = GetStateGroup(levelState);
		LocalisedTextObject levelNameTextObject = null;

		switch (levelState)
		{
			case LevelState.State1:
				var allBeeGuardCount = SavegameManager.instance.GetAllBeeGuardCount();
				var isCompleteBoss = allBeeGuardCount > 0;
				// State1 shows the impossible title until any bee guard exists, then switches to
				// the not-so-impossible title. State2 always uses the impossible title.
				levelNameTextObject = !isCompleteBoss ? ImpossibleTextObject : NotSoImpossibleTextObject;
				break;

			case LevelState.State2:
				levelNameTextObject = ImpossibleTextObject;
				break;
		}

		stateGroup.StateNameText.Text = mWorldLocalisationGameUtility.GetText(levelNameTextObject.LocalisedTextIndex, PlayerType.MainPlayer);
	}

	private void SetPercentCompleteText(LevelState levelState, float percentComplete)
	{
		var stateGroup = GetStateGroup(levelState);
		// The localised text is a format string whose placeholder receives the percentage floored
		// to a whole number, so 66.9 shows as 66.
		stateGroup.PercentCompleteText.Text = string.Format(mBossLevelLocalisationGameUtility.GetText(PercentCompleteTextObject.LocalisedTextIndex, PlayerType.MainPlayer), Mathf.FloorToInt(percentComplete));
	}

	private void SetBestScoreText(LevelState levelState, int score)
	{
		var stateGroup = GetStateGroup(levelState);
		stateGroup.BestScoreText.Text = string.Format(mBossLevelLocalisationGameUtility.GetText(BestScoreTextObject.LocalisedTextIndex, PlayerType.MainPlayer), score);
	}

	/// <summary>
	/// Averages progress over WorldSetupFinalBoss.worlds from index 1. Each world adds one to the
	/// divisor and scores 1 if any attempt succeeded and 0 if it was never attempted. Otherwise it
	/// scores BossEncounterProgressValue if its encounter is done, plus (1 -
	/// BossEncounterProgressValue) times its furthest point fraction. Example with value 0.1 and
	/// three worlds: one completed, one never attempted, and one with its encounter done at
	/// sequence 1 plus 0.5 of 3. That gives (1 + 0 + 0.1 + 0.9 * 0.5) / 3 * 100 ≈ 51.67.
	/// </summary>
	private float GetPercentComplete(LevelState levelState)
	{
		var savegameManager = SavegameManager.instance;

		var totalValue = 0f;
		var totalCount = 0f;

		var worlds = WorldSetupFinalBoss.worlds;
		var startIndex = 1; // Skip first world, isn't a boss
		var preStateIndex = levelState.FirstValidStateIndex();

		for (var i = startIndex; i < worlds.Length; i++)
		{
			var worldData = worlds[i];

			totalCount += 1;

			var totalWorldAttempts = savegameManager.GetLevelAttempts(worldData.challengeType, i, preStateIndex);
			var didAttemptWorld = totalWorldAttempts != 0;

			if (!didAttemptWorld)
				continue;

			var successfulAttempts = savegameManager.GetLevelSuccessfulAttempts(worldData.challengeType, i, preStateIndex);
			var didCompleteWorld = successfulAttempts > 0;

			if (didCompleteWorld)
			{
				totalValue += 1f;
			}
			else
			{
				if(savegameManager.GetBossEncounterCompleted(i, preStateIndex))
				{
					totalValue += BossEncounterProgressValue;
				}
				
				var furthestPointData = savegameManager.GetFurthestPointData(worldData.challengeType, i, preStateIndex);

				// With zero TotalSequences no furthest point progress is added, which also keeps
				// the division defined.
				if (furthestPointData.TotalSequences > 0)
				{
					var progress = (furthestPointData.SequenceIndex + furthestPointData.TimeValue) / furthestPointData.TotalSequences;
					totalValue += (1f - BossEncounterProgressValue) * progress;
				}
			}
		}

		var percentCompleteValue = 100f * totalValue / totalCount;

		return percentCompleteValue;
	}

    private void OnTextReloadedEvent(TextReloadedEvent ev)
    {
        // Rebuilds the panel with the stored world and state after a language reload.
        PrepareLevelInfo(mWorldID, mCurrentLevelState);
    }
}
