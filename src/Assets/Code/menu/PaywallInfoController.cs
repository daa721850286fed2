using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class controls the Paywall Info UI bottom, which is all the information seen when prompting
/// a player to unlock a level they want to play. This does not have the contained functionality for the
/// button interaction with the Paywall itself.
/// </summary>

public class PaywallInfoController : UIViewController
{
    public UITextController PaywallCoinCost;
    public UITextController PlayerCoinCount;
    public int TrowzerTrailerIndex;
    public GameObject PaywallCostInfo;
    public GameObject TrowzerTrailerInfo;
    /// <summary>
    /// Helpers are known only if they raised OverworldTrowzerEnabledEvent while this controller was
    /// alive. Paywalls without a helper here leave the UI unchanged.
    /// </summary>
    private List<PaywallUnlockHelper> mPaywallUnlockHelpers;

    protected override void Awake()
    {
        base.Awake();

        mPaywallUnlockHelpers = new List<PaywallUnlockHelper>();

        // Subscribing in Awake lets helpers register while the view is hidden. OnDestroy removes
        // the subscription.
        EventDispatcher<OverworldTrowzerEnabledEvent>.Subscribe(OnOverworldTrowzerEnabledEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<OverworldTrowzerEnabledEvent>.Unsubscribe(OnOverworldTrowzerEnabledEvent);
    }

    /// <summary>
    /// Sets the paywall info, namely the coin cost.
    /// </summary>
    /// <param name="paywallIndex">Paywall index of the current Paywall.</param>
    public void SetPaywallInfo(int paywallIndex)
    {
        SetPaywallCoinCount(paywallIndex);

        PlayerCoinCount.Text = SavegameManager.instance.GetAllTrowzaTokenCount().ToString();
    }

    /// <summary>
    /// Sets the paywall coin count, and shows the Trowzer Trailer info instead of the cost info for the Trowzer Trailer.
    /// </summary>
    /// <param name="paywallIndex">Paywall index of the current Paywall.</param>
    private void SetPaywallCoinCount(int paywallIndex)
    {
        // If no helper matches paywallIndex, the cost text and the two panels keep whatever they
        // showed last.
        for (int i = 0; i < mPaywallUnlockHelpers.Count; ++i)
        {
            if (mPaywallUnlockHelpers[i].Identifier == paywallIndex)
            {
                // Exactly one panel is active: the trailer info for TrowzerTrailerIndex, the cost
                // info for every other paywall.
                PaywallCostInfo.SetActive(paywallIndex != TrowzerTrailerIndex);
                TrowzerTrailerInfo.SetActive(paywallIndex == TrowzerTrailerIndex);
                PaywallCoinCost.Text = mPaywallUnlockHelpers[i].PaywallUnlockCost.ToString();
                break;
            }
        }
    }

    private void OnOverworldTrowzerEnabledEvent(OverworldTrowzerEnabledEvent ev)
    {
        // The Contains check keeps the list free of duplicates when a helper raises the event more
        // than once.
        if (!mPaywallUnlockHelpers.Contains(ev.PaywallUnlockHelper))
        {
            mPaywallUnlockHelpers.Add(ev.PaywallUnlockHelper);
        }
    }
}
