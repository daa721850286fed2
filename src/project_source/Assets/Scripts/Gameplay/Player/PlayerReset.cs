/*
 * Resets the player's object through ObjectReset on a level reset and just before a checkpoint
 * warp, dispatching PrePlayerResetEvent first. On each unpaused enable after the first, it also
 * resets the resettable components when no WorldInfo exists, when WorldInfo asks for a player
 * reset, or when the hub world has been left since the last such reset.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(ObjectReset))]
public class PlayerReset : MonoBehaviour
{
    private ObjectReset mObjectReset;
    private bool mInitialEnableDone;
    private bool mRequiresReset;
    private PrePlayerResetEvent mPreResetEvent = new PrePlayerResetEvent();

    private void Awake()
    {
        mObjectReset = ComponentExtensions.GetComponentWithAssert<ObjectReset>(this);
        EventDispatcher<LevelResetEvent>.Subscribe(OnLevelReset);
        EventDispatcher<PrePlayerResetToCheckpointEvent>.Subscribe(OnResetToCheckpoint);
        EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(OnSceneTransitionExitedHubWorld);
    }

    private void OnDestroy()
    {
        EventDispatcher<LevelResetEvent>.Unsubscribe(OnLevelReset);
        EventDispatcher<PrePlayerResetToCheckpointEvent>.Unsubscribe(OnResetToCheckpoint);
        EventDispatcher<SceneTransitionExitedHubWorld>.Unsubscribe(OnSceneTransitionExitedHubWorld);
    }

    private void OnEnable()
    {
        if (!mInitialEnableDone)
        {
            // We do not want to reset the player after the first enable that occurs on this component.
            mInitialEnableDone = true;
            return;
        }

        if (Singleton<PauseController>.instance.IsPaused)
        {
            // A paused enable returns early, so a pending mRequiresReset stays set for the next
            // enable.
            return;
        }

        // If the game is starting or we're required to reset, reset any resettable components.
        bool gameStarting = !WorldInfo.exists || WorldInfo.instance.ResetPlayer;
        if (gameStarting || mRequiresReset)
        {
            // Skipped while ObjectReset is already resetting; the flag is still cleared below.
            if (!mObjectReset.IsPerformingReset)
            {
                mObjectReset.DoResetOnResettableComponents();
            }
            mRequiresReset = false;
        }
    }

    private void OnLevelReset(LevelResetEvent eventParams)
    {
        ResetGameObject();
    }

    private void OnResetToCheckpoint(PrePlayerResetToCheckpointEvent eventParams)
    {
        ResetGameObject();
    }

    private void ResetGameObject()
    {
        // Listeners see the pre-reset event before any component is reset.
        EventDispatcher<PrePlayerResetEvent>.Dispatch(mPreResetEvent);
        mObjectReset.ResetGameObject();
    }

    private void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorld eventParams)
    {
        // Only records the need; the reset happens on the next unpaused enable.
        mRequiresReset = true;
    }
}
