/*
 * Builds the info panel for a challenge world, showing its localised name, a challenge
 * description, and a bee guard icon. A prison overlay covers the bee until the world has a
 * successful attempt. PrepareLevelInfo reads everything from the world's first level and stores
 * the WorldID. A text-reload event, subscribed only while the panel is shown, uses that stored ID
 * to rebuild the same content in the new language. The localisation helpers are created in Start,
 * so PrepareLevelInfo must not run before Start.
 */
using System;
using UnityEngine;

public class LevelInfoChallengeViewController : UIViewController
{
    // Properties

    public TextData WorldText;
    public TextData ChallengeText;

    public UITextController LevelName;
    public UITextController ChallengeTypeText;
    public UIImageController BeeImage;
    public UIImageController BeePrisonImage;

    public LocalisedTextObject TimedChallengeText;

    private LocalisationGameUtility mWorldLocalisationGameUtility;
    private LocalisationGameUtility mChallengeLocalisationGameUtility;

    private EventDispatcher<TextReloadedEvent>.EventCallback mTextReloadedEventCallback;

    private WorldID mWorldID;

    protected override void Awake()
    {
        base.Awake();

        // One callback instance is kept so that Show, Hide and OnDestroy all pass the same
        // delegate to the dispatcher.
        mTextReloadedEventCallback = new EventDispatcher<TextReloadedEvent>.EventCallback(OnTextReloadedEvent);
    }

    protected override void Start()
    {
        base.Start();

        mWorldLocalisationGameUtility = new LocalisationGameUtility(WorldText);
        mChallengeLocalisationGameUtility = new LocalisationGameUtility(ChallengeText);
    }

    void OnDestroy()
    {
        // Covers destruction while the panel is still shown, when Hide has not removed the
        // subscription.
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

    public void PrepareLevelInfo(WorldID worldID)
    {
        mWorldID = worldID;

        WorldData worldData = mWorldID.worldData;
        // Only the first level of the world is read here and in SetChallengeTypeText. Unity's null
        // check on beeGuardData selects between the bee branch and the hidden branch.
        BeeGuardData beeGuardData = worldData.levels[0].beeGuardData;

        SetLevelName(worldData);
        SetChallengeTypeText(worldData);

        if (beeGuardData)
        {
            BeeImage.Visible = true;
            BeeImage.TheSprite = beeGuardData.Icon;
            // The prison shows until the State1 count for this world goes above zero: 0 attempts
            // shows the prison, 1 or more hides it.
            bool successfulAttempts = MonoBehaviourSingleton<SavegameManager>.instance.GetLevelSuccessfulAttempts(mWorldID, LevelState.State1) > 0;
            BeePrisonImage.Visible = !successfulAttempts;
        }
        else
        {
            BeeImage.Visible = false;
            BeePrisonImage.Visible = false;
        }
    }

    void SetLevelName(WorldData worldData)
    {
        LevelName.Text = mWorldLocalisationGameUtility.GetText(worldData.nameIndex);
    }

    void SetChallengeTypeText(WorldData worldData)
    {
        LevelData levelData = worldData.levels[0];

        // The challenge text table is indexed by the enum's integer value, except for timed escape
        // puzzles.
        switch (worldData.challengeType)
        {
            case WorldData.ChallengeType.Collection:
                // The localised entry is used as a format string, with quillMaximum as argument
                // {0}.
                ChallengeTypeText.Text = string.Format(mChallengeLocalisationGameUtility.GetText((int)worldData.challengeType), levelData.quillMaximum);
                break;

            case WorldData.ChallengeType.EscapePuzzle:
                if (levelData.isTimed)
                {
                    // TimedChallengeText's index is looked up in the ChallengeText table, so it
                    // must point into that table.
                    ChallengeTypeText.Text = mChallengeLocalisationGameUtility.GetText(TimedChallengeText.LocalisedTextIndex);
                }
                else
                {
                    ChallengeTypeText.Text = mChallengeLocalisationGameUtility.GetText((int)worldData.challengeType);
                }
                break;

            default:
                ChallengeTypeText.Text = mChallengeLocalisationGameUtility.GetText((int)worldData.challengeType);
                break;
        }
    }

    // Event callback

    void OnTextReloadedEvent(TextReloadedEvent ev)
    {
        // Rebuilds every text field from the reloaded strings for the last world prepared.
        PrepareLevelInfo(mWorldID);
    }
}
