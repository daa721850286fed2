/*
 * Asset describing one overworld area: its localised text, ambience event, music state and the
 * paywall identifiers that gate it. IsAreaUnlocked and PaywallsUnlockedCount ask the
 * SavegameManager singleton about each listed paywall. EnterOverworldArea dispatches an entrance
 * event naming this area, then starts the area's ambience and music.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "OverworldArea")]
public class OverworldAreaData : ScriptableObject
{
    public LocalisedTextObject TextObject;
    public AK.Wwise.Event OverworldAreaAmbience;
    public AK.Wwise.State OverworldAreaMusic;
    public bool IsAlwaysUnlocked;
    /// <summary>
    /// An empty list leaves the area locked unless IsAlwaysUnlocked is set.
    /// </summary>
    public int[] PaywallIdentifiers = new int[] { };

    /// <summary>
    /// A single event instance is reused on every entry.
    /// </summary>
    private OverworldAreaEntranceEvent mOverworldAreaEntranceEvent = new OverworldAreaEntranceEvent();

    public bool IsAreaUnlocked
    {
        get
        {
            if (IsAlwaysUnlocked)
            {
                return true;
            }

            SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
            // Any one unlocked paywall is enough. For example, ids {3, 7} with only 7 unlocked
            // gives true.
            for (int i = 0; i < PaywallIdentifiers.Length; ++i)
            {
                if (savegameManager.IsPaywallUnlocked(PaywallIdentifiers[i]))
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Counts unlocked paywalls regardless of IsAlwaysUnlocked. With ids {3, 7} and only 7
    /// unlocked, the count is 1.
    /// </summary>
    public int PaywallsUnlockedCount
    {
        get
        {
            int result = 0;

            SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
            for (int i = 0; i < PaywallIdentifiers.Length; ++i)
            {
                if (savegameManager.IsPaywallUnlocked(PaywallIdentifiers[i]))
                {
                    ++result;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Plain membership test on the identifier array; it does not consult the savegame.
    /// </summary>
    public bool HasPaywall(int paywallIdentifier)
    {
        for (int i = 0; i < PaywallIdentifiers.Length; ++i)
        {
            if (paywallIdentifier == PaywallIdentifiers[i])
            {
                return true;
            }
        }

        return false;
    }

    public void EnterOverworldArea()
    {
        // The event is dispatched before the audio changes, so listeners run first.
        mOverworldAreaEntranceEvent.OverworldArea = this;
        EventDispatcher<OverworldAreaEntranceEvent>.Dispatch(mOverworldAreaEntranceEvent);

        // The ambience event is posted on the game object of the CameraManager's camera, so that
        // object is the Wwise emitter.
        OverworldAreaAmbience.Post(DestroyableMonoBehaviourSingleton<CameraManager>.instance.Camera.gameObject);
        OverworldAreaMusic.SetValue();
    }
}
