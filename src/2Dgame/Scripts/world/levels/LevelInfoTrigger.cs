/*
 * Announces when the player enters or leaves a level entrance's trigger volume. Entering
 * dispatches LevelEntranceInfoActivated with the entrance's world and current state. Leaving, the
 * player object being disabled, or this object being destroyed dispatches
 * LevelEntranceInfoDeactivated. Enter and exit are ignored while the game is paused.
 */
using UnityEngine;

public class LevelInfoTrigger : MonoBehaviour
{
    public LevelEntrance LevelEntrance;

    private System.Action<OnDisableNotifier>    mOnDisableNotifierCallback;
    private OnDisableNotifier                   mOnDisableNotifier;

    /// <summary>
    /// Reused for every dispatch. Its world is set once in Awake, and its state is refreshed on
    /// each entry.
    /// </summary>
    private LevelEntranceInfoActivated          mLevelEntranceInteractionActivated = new LevelEntranceInfoActivated();

    private void Awake ()
    {
        mLevelEntranceInteractionActivated.WorldID = LevelEntrance.WorldID;

        mOnDisableNotifierCallback = new System.Action<OnDisableNotifier>(OnPlayerDisabled);
    }

    private void OnDestroy ()
    {
        TriggerExited();
    }

    private void OnTriggerEnter (Collider other)
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (other.CompareTag(Tags.TagPlayer))
        {
            mOnDisableNotifier = other.GetComponentWithAssert<OnDisableNotifier>();
            // Watching the player's disable notifier lets a player that vanishes inside the volume
            // still end the interaction.
            mOnDisableNotifier.Subscribe(mOnDisableNotifierCallback);

            mLevelEntranceInteractionActivated.LevelState = LevelEntrance.State;
            EventDispatcher<LevelEntranceInfoActivated>.Dispatch(mLevelEntranceInteractionActivated);
        }
    }

    private void OnTriggerExit (Collider other)
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (other.CompareTag(Tags.TagPlayer))
        {
            TriggerExited();
        }
    }

    private void OnPlayerDisabled (OnDisableNotifier onDisableNotifier)
    {
        TriggerExited();
    }

    private void TriggerExited()
    {
        // The stored notifier marks an active entry, so deactivation is sent at most once per
        // entry and never without one.
        if (mOnDisableNotifier)
        {
            mOnDisableNotifier.Unsubscribe(mOnDisableNotifierCallback);
            mOnDisableNotifier = null;

            EventDispatcher<LevelEntranceInfoDeactivated>.Dispatch();
        }
    }
}
