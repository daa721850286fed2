/*
 * Component for one paywall, keyed by Identifier, whose unlock state lives in the SavegameManager
 * singleton. Writing true to IsPaywallUnlocked records the unlock with its cost and achievement
 * and then refreshes the HUD token counter. UnlockAchievement hands the achievement to the
 * savegame separately. When enabled outside a pause, it announces itself through
 * OverworldTrowzerEnabledEvent.
 */
using UnityEngine;

public class PaywallUnlockHelper : MonoBehaviour
{
    [SerializeField]
    private int mUnlockCost;

    [SerializeField]
    public OverworldAreaData mOverworldAreaData;
    public EAchievements PaywallAchievement;
    public int Identifier;

    /// <summary>
    /// A single event instance is reused on every dispatch.
    /// </summary>
    private OverworldTrowzerEnabledEvent mOverworldTrowzerEnabledEvent = new OverworldTrowzerEnabledEvent();

    public int PaywallUnlockCost { get { return mUnlockCost; } }
    public OverworldAreaData OverworldAreaData { get { return mOverworldAreaData; } }

    public bool IsPaywallUnlocked
    {
        get { return MonoBehaviourSingleton<SavegameManager>.instance.IsPaywallUnlocked(Identifier); }
        // Only true has an effect; assigning false changes nothing in the save.
        set
        {
            if (value)
            {
                // The unlock is saved first, then the HUD counter is refreshed so it reflects the
                // saved state.
                MonoBehaviourSingleton<SavegameManager>.instance.SetPaywallLocked(Identifier, PaywallUnlockCost, false, false, PaywallAchievement);
                DestroyableMonoBehaviourSingleton<HudController>.instance.UpdateTrowzaTokenCounter(true);
            }
        }
    }

    void OnEnable()
    {
        // Enabling while paused does not announce the paywall.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mOverworldTrowzerEnabledEvent.PaywallUnlockHelper = this;
        EventDispatcher<OverworldTrowzerEnabledEvent>.Dispatch(mOverworldTrowzerEnabledEvent);
    }

    public void UnlockAchievement()
    {
        MonoBehaviourSingleton<SavegameManager>.instance.SetTrowzerWallAchievements(PaywallAchievement);
    }
}
