/*
 * Shows or hides its own GameObject each time the hub is entered, visible only when a save manager
 * exists and at least one bee guard has been rescued.
 */
using UnityEngine;

/// <summary>
/// Shows the boss level entrance switch once at least one bee has been rescued.
/// </summary>
public class EnableBossLevelEntranceSwitch : MonoBehaviour
{
    #region Unity Methods
    private void Awake()
    {
        // Subscribing in Awake and unsubscribing only in OnDestroy keeps the listener alive while
        // inactive, so the object can reactivate itself.
        EventDispatcher<SceneTransitionEnteredHubWorld>.Subscribe(OnSceneTransitionEnteredHubWorld);
    }

    private void OnDestroy()
    {
        EventDispatcher<SceneTransitionEnteredHubWorld>.Unsubscribe(OnSceneTransitionEnteredHubWorld);
    }
    #endregion

    #region Event Listeners
    private void OnSceneTransitionEnteredHubWorld(SceneTransitionEnteredHubWorld ev)
    {
        UpdateSwitch();
    }
    #endregion

    #region Private Methods
    private void UpdateSwitch()
    {
        // The exists check runs first so no instance is requested when no save manager is present.
        gameObject.SetActive(MonoBehaviourSingleton<SavegameManager>.exists && MonoBehaviourSingleton<SavegameManager>.instance.GetAllBeeGuardCount() > 0);
    }
    #endregion
}
