/*
 * Fills the level end results panel and counts its numbers up as the sequence reports progress.
 * LevelEndSequenceStartedEvent sets the bee and its name. In 2D scenes it also loads the saved
 * token count and maximum, the collected quill total and the quill multiplier, and shows zero
 * quills. Later events add one token per coin drop, show the raw quill total, and finally show
 * that total times the multiplier, rounded up. These handlers share the cached counts, so the
 * started event must arrive first.
 */
using UnityEngine;

public class LevelEndSequenceResultsController : MonoBehaviour
{
    /// <summary>
    /// Animator bool that is set true on each coin drop. This script never sets it back to false.
    /// </summary>
    private static readonly int mCoinAnimationHash = Animator.StringToHash("increment");

	public TextData BeeNamesTextData;
    public UIBeePrefabController BeePrefabController;
    public UITextController BeeNameText;
    public UITextController CoinCountText;
    public Animator CoinCountTextAnimator;
    public UITextController QuillCountText;
    public UITextController QuillMultiplierText;

    private LocalisationGameUtility mBeesConversationGameUtility;
    /// <summary>
    /// The token and quill fields are filled only for 2D scenes. Other scenes keep zero or the
    /// values from an earlier sequence.
    /// </summary>
    private int mTrowzaTokenCount;
    private int mTrowzaTokenMaximum;
    private int mQuillTotal;
    private float mQuillMultiplier;

    private void Awake ()
    {
        EventDispatcher<LevelEndSequenceStartedEvent>               .Subscribe(OnLevelEndSequenceStarted);
        EventDispatcher<LevelEndSequenceFinishedEvent>              .Subscribe(OnLevelEndSequenceFinished);
        EventDispatcher<LevelEndSequenceCoinDropFinishedEvent>      .Subscribe(OnLevelEndSequenceCoinDropFinishedEvent);
        EventDispatcher<LevelEndSequenceShowQuillTotalEvent>        .Subscribe(OnLevelEndSequenceShowQuillTotalEvent);
        EventDispatcher<LevelEndSequenceShowQuillTotalMultipliedEvent>.Subscribe(OnLevelEndSequenceShowQuillTotalMultipliedEvent);
    }
    
    private void Start ()
    {
		mBeesConversationGameUtility = new LocalisationGameUtility(BeeNamesTextData, shouldUpdateMainPlayerName: false);

        // The object is hidden after the localisation utility is built, and the subscriptions made
        // in Awake stay in place.
        gameObject.SetActive(false);
    }

    private void OnDestroy ()
    {
        EventDispatcher<LevelEndSequenceStartedEvent>               .Unsubscribe(OnLevelEndSequenceStarted);
        EventDispatcher<LevelEndSequenceFinishedEvent>              .Unsubscribe(OnLevelEndSequenceFinished);
        EventDispatcher<LevelEndSequenceCoinDropFinishedEvent>      .Unsubscribe(OnLevelEndSequenceCoinDropFinishedEvent);
        EventDispatcher<LevelEndSequenceShowQuillTotalEvent>        .Unsubscribe(OnLevelEndSequenceShowQuillTotalEvent);
        EventDispatcher<LevelEndSequenceShowQuillTotalMultipliedEvent>.Unsubscribe(OnLevelEndSequenceShowQuillTotalMultipliedEvent);

    }

    private void SetCoinCount (int coinCount, int totalCoins)
    {
        // Text fields that are not assigned are skipped.
        if(!CoinCountText)
            return;

        CoinCountText.Text = string.Format("{0}/{1}", coinCount, totalCoins);
    }

    private void SetQuillCount (int quillCount)
    {
        if (!QuillCountText)
            return;

        QuillCountText.Text = string.Format("{0}", quillCount);
    }

    private void OnLevelEndSequenceStarted (LevelEndSequenceStartedEvent ev)
    {
        var worldInfo = WorldInfo.instance;
        BeeGuardData beeGuardData = null;

        if (worldInfo.IsScene2D)
        {
            var worldID = worldInfo.worldID;
            var levelState = ev.LevelState;
            var preStateIndex = levelState.FirstValidStateIndex();
            var worldData = worldID.worldData;
            var levelData = worldData.levels[preStateIndex];

            // The count starts from the saved value and each coin drop event adds one. For
            // example, a saved 2 of 5 shows 2/5, then 3/5 after one drop.
            mTrowzaTokenCount = SavegameManager.instance.GetLevelTrowzaTokenCount(worldID, levelState);
            mTrowzaTokenMaximum = levelData.trowzaTokenMaximum;
            SetCoinCount(mTrowzaTokenCount, mTrowzaTokenMaximum);

            mQuillTotal = PickupManager.instance.GetAmountCollected(PickupType.Quill);
            mQuillMultiplier = TonicManager.instance.QuillMultiplier;
            // The quill count starts at zero and is filled in only by the later show-total events.
            SetQuillCount(0);

            if (QuillMultiplierText)
            {
                // The multiplier is shown with one decimal place, so 1.5 reads 1.5x and 2 reads
                // 2.0x.
                QuillMultiplierText.Text = string.Format("{0:0.0}x", mQuillMultiplier);
            }

            beeGuardData = ev.DidRescueBee ? levelData.beeGuardData : null;
        }
        else
        {
            beeGuardData = ev.OverworldBeeGuardData;
        }
        
        BeePrefabController.BeeGuardData = beeGuardData;
        // The Unity object check leaves the name empty when no bee is shown.
        BeeNameText.Text = !beeGuardData ? string.Empty : mBeesConversationGameUtility.GetText(beeGuardData.NameIndex, PlayerType.MainPlayer);
    }

    private void OnLevelEndSequenceFinished (LevelEndSequenceFinishedEvent ev)
    {
        BeePrefabController.BeeGuardData = null;
    }

    private void OnLevelEndSequenceCoinDropFinishedEvent (LevelEndSequenceCoinDropFinishedEvent ev)
    {
        mTrowzaTokenCount++;

        SetCoinCount(mTrowzaTokenCount, mTrowzaTokenMaximum);
        CoinCountTextAnimator.SetBool(mCoinAnimationHash, true);

    }

    private void OnLevelEndSequenceShowQuillTotalEvent (LevelEndSequenceShowQuillTotalEvent ev)
    {
        SetQuillCount(mQuillTotal);
    }

    private void OnLevelEndSequenceShowQuillTotalMultipliedEvent (LevelEndSequenceShowQuillTotalMultipliedEvent ev)
    {
        // Rounded up, so a total of 7 with a multiplier of 1.5 gives 10.5 and shows 11.
        var multiplidedQuillCount = Mathf.CeilToInt(mQuillMultiplier * mQuillTotal);

        SetQuillCount(multiplidedQuillCount);
    }
}
