/// <summary>
/// This class controls the player's information from the Pause menu, specifically with collection counts.
/// </summary>

using UnityEngine;

/// <summary>
/// Fills in the pause menu's player name and three collection counts against their maxima.
/// FullyComplete is shown only when all three counts exactly equal their maxima.
/// </summary>
public class PlayerInfoController : UIViewController
{
    public UITextController Name;
    public UITextController BeeCount;
    public UITextController CoinCount;
    public UITextController TonicsCount;
    public LocalisedTextObject PlayerNameTextObject;
    public GameObject FullyComplete;

    private int mTotalBeeCount;
    private int mTotaleTrowzerCount;
    private int mTotalTonicsCount;
    private LocalisationGameUtility mPlayerNameGameUtility;

    protected override void Start()
    {
        base.Start();

        // The bee and token maxima are cached once here. The tonic maximum is re-read on every
        // Show.
        mTotalBeeCount = SavegameManager.instance.collectiblesTotals.BeeGuardMaximum;
        mTotaleTrowzerCount = SavegameManager.instance.collectiblesTotals.TrowzaTokenMaximum;

        mPlayerNameGameUtility = new LocalisationGameUtility(PlayerNameTextObject.TextData, false);
    }

    public override void Show(bool immediate = false)
    {
        base.Show(immediate);

        mTotalTonicsCount = SavegameManager.instance.collectiblesTotals.TonicsMaximum;
    }

    /// <summary>
    /// Sets the player info relating to their item counts obtained.
    /// </summary>
    public void SetPlayerInfo()
    {
        Name.Text = mPlayerNameGameUtility.GetText(PlayerNameTextObject.LocalisedTextIndex, PlayerType.MainPlayer);

        SavegameManager savegameManager = SavegameManager.instance;
        int allBeeCount = savegameManager.GetAllBeeGuardCount();
        // Despite the name, this holds the Trowzer token total, which is shown in CoinCount and
        // compared with the token maximum.
        int playerBeeCount = savegameManager.GetTotalTrowzerTokensCollected();

        // "00" pads to two digits, so 7 of 50 reads "07/50". Larger numbers print in full.
        BeeCount.Text = string.Format("{0:00}/{1:00}", allBeeCount, mTotalBeeCount);
        // Three-digit padding, so 42 of 100 reads "042/100".
        CoinCount.Text = string.Format("{0:000}/{1:000}", playerBeeCount, mTotaleTrowzerCount);

        int tonicCounts = savegameManager.GetAllUnlockedTonicsCount();
        TonicsCount.Text = string.Format("{0:00}/{1:00}", tonicCounts, mTotalTonicsCount);

        // Requires exact equality for all three counts, so any shortfall keeps FullyComplete
        // hidden.
        bool fullyCollected = allBeeCount == mTotalBeeCount && playerBeeCount == mTotaleTrowzerCount && tonicCounts == mTotalTonicsCount;
        FullyComplete.SetActive(fullyCollected);
    }
}
