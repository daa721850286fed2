/*
 * Fills the 2D level info panel for one world. PrepareLevelInfo walks every level in the world's
 * data and pairs level i with the LevelState at position i + 1 of LevelStateExtensions.Values. For
 * each pair, PrepareLevelStateInfo writes the level's name, bee rescue state and collected coins
 * into State1Group or State2Group. It then sets the world name and passes the savegame unlock
 * flags to LevelInfoAnimStateController, which picks the panel animation. The world and current
 * state are kept so that a TextReloadedEvent, which arrives only while the panel is shown, can
 * rerun the whole preparation with the new text.
 */
using System;
using UnityEngine;

public class LevelInfo2dViewController : UIViewController
{
    /// <summary>
    /// One set of widgets per level state. GetStateGroup returns State1Group for LevelState.State1
    /// and State2Group for any other state.
    /// </summary>
    [Serializable]
    public class LevelStateGroup
    {
        public UITextController                 StateNameText;
        public UILevelCollectedCoinsViewController LevelCollectedCoinsViewController;
        public UIBeePrefabController            BeePrefabController;
        public GameObject                       BeeRescued;
        public GameObject                       BeeLocked;
        
    }

	public TextData WorldText;
	public UITextController LevelName;
    public LevelStateGroup State1Group;
    public LevelStateGroup State2Group;
    public LevelInfoAnimStateController LevelInfoAnimStateController;
    
	/// <summary>
	/// Created in Start from WorldText, so Start must run before PrepareLevelInfo can set any
	/// names.
	/// </summary>
	private LocalisationGameUtility mWorldConversationGameUtility;
    private WorldID mWorldID;
    private LevelState mCurrentLevelState;

    /// <summary>
    /// Cached once in Awake so that Subscribe and every Unsubscribe are given the same delegate
    /// instance.
    /// </summary>
    private EventDispatcher<TextReloadedEvent>.EventCallback mTextReloadedEventCallback;

    protected override void Awake()
    {
        base.Awake();

        mTextReloadedEventCallback = OnTextReloadedEvent;
    }

    protected override void Start ()
    {
        base.Start();
        
		mWorldConversationGameUtility = new LocalisationGameUtility(WorldText, shouldUpdateMainPlayerName: false);
    }

    private void OnDestroy()
    {
        // Unsubscribing here as well covers a panel that is destroyed while it is still shown.
        EventDispatcher<TextReloadedEvent>.Unsubscribe(mTextReloadedEventCallback);
    }

    public override void Show (bool immediate = false)
    {
        base.Show(immediate);

        // Subscribed only while visible, so a text reload refreshes the panel only when it is on
        // screen.
        EventDispatcher<TextReloadedEvent>.Subscribe(mTextReloadedEventCallback);
    }

    public override void Hide (bool immediate)
    {
        base.Hide(immediate);

        EventDispatcher<TextReloadedEvent>.Unsubscribe(mTextReloadedEventCallback);
    }

    private LevelStateGroup GetStateGroup(LevelState levelState)
    {
        var stateGroup = levelState == LevelState.State1 ? State1Group : State2Group;
        return stateGroup;
    }

    public void PrepareLevelInfo (WorldID worldID, LevelState currentLevelState)
    {
        mWorldID = worldID;
        mCurrentLevelState = currentLevelState;

        var worldData = mWorldID.worldData;

        for (var i = 0; i < worldData.levels.Length; i++)
        {
            var levelData   = worldData.levels[i];
            var levelState  = LevelStateExtensions.Values[i + 1]; // Note: + 1 accounts for the skipping of LevelState.NotSetup
                
            PrepareLevelStateInfo(levelData, levelState);
        }

        SetLevelName(worldData);

        var savegameManager     = SavegameManager.instance;
        var isState1Unlocked    = savegameManager.IsLevelUnlocked(mWorldID, LevelState.State1);
        var isState2Unlocked    = savegameManager.IsLevelUnlocked(mWorldID, LevelState.State2);

        LevelInfoAnimStateController.SetupAnimator(mCurrentLevelState, isState1Unlocked, isState2Unlocked);
    }


    private void PrepareLevelStateInfo(LevelData levelData, LevelState levelState)
    {
        var preStateIndex           = levelState.FirstValidStateIndex();
        
        var savegame                = SavegameManager.instance.savegame;
        var world2DSaveData         = savegame.Worlds2D[mWorldID.worldIndex];
        // Save data for the level is read at the index returned by FirstValidStateIndex for the
        // state being prepared.
        var level2DSaveData         = world2DSaveData.Levels[preStateIndex];
        
        var stateGroup              = GetStateGroup(levelState);

        SetStateName(levelData, levelState);

        var beeGuardData = levelData.beeGuardData;

        // A level with no bee guard data leaves its bee widgets unchanged.
        if (beeGuardData != null)
        {

            // A bee counts as rescued once the level has at least one successful attempt. With
            // zero successes the locked graphic shows and the bee prefab gets no data.
            var isAnyBeeRescued = level2DSaveData.CommonData.SuccessfulAttempts > 0;
            
            stateGroup.BeeRescued.SetActive(isAnyBeeRescued);
            stateGroup.BeeLocked.SetActive(!isAnyBeeRescued);
            stateGroup.BeePrefabController.BeeGuardData = !isAnyBeeRescued ? null : beeGuardData;
        }
        

        stateGroup.LevelCollectedCoinsViewController.SetupCollectedCoins(mWorldID, levelState);
    }

    private void SetLevelName(WorldData worldData)
	{
		LevelName.Text = mWorldConversationGameUtility.GetText(worldData.nameIndex, PlayerType.MainPlayer);
	}

    private void SetStateName(LevelData levelData, LevelState levelState)
    {
        var stateGroup          = GetStateGroup(levelState);
		stateGroup.StateNameText.Text = mWorldConversationGameUtility.GetText(levelData.nameIndex, PlayerType.MainPlayer);
    }
    
    public void UpdateLevelState(LevelState levelState)
    {
        LevelInfoAnimStateController.UpdateLevelState(levelState);        
    }

    private void OnTextReloadedEvent(TextReloadedEvent ev)
    {
        // Rebuilds every text with the stored world and state after a language reload.
        PrepareLevelInfo(mWorldID, mCurrentLevelState);
    }
}
