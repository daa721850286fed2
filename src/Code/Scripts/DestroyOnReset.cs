/*
 * Immediately destroys its object through the required Destroy component on any of three global
 * events: a level reset, a player reset to checkpoint, or an exit from a 2D level scene
 * transition. Subscriptions last from Awake to OnDestroy rather than following enable/disable, so
 * the object is removed even when the component or its object is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(Destroy))]
public class DestroyOnReset : MonoBehaviour
{
    private Destroy mDestroy;

    /// <summary>
    /// The callbacks are stored in fields so that OnDestroy unsubscribes the same delegate
    /// instances that Awake subscribed.
    /// </summary>
    private EventDispatcher<LevelResetEvent>.EventCallback mLevelResetEventCallback;

    private EventDispatcher<PlayerResetToCheckpointEvent>.EventCallback mPlayerResetToCheckpointEventCallback;

    private EventDispatcher<SceneTransitionExited2DLevel>.EventCallback mSceneTransitionExit2DLevel;

    private void Awake()
    {
        // RequireComponent guarantees that Destroy is present on the object.
        mDestroy = this.GetComponentWithAssert<Destroy>();
        mLevelResetEventCallback = OnLevelResetEvent;
        mPlayerResetToCheckpointEventCallback = OnPlayerResetToCheckpointEvent;
        mSceneTransitionExit2DLevel = OnSceneTransitionExit2DLevel;
        EventDispatcher<LevelResetEvent>.Subscribe(mLevelResetEventCallback);
        EventDispatcher<PlayerResetToCheckpointEvent>.Subscribe(mPlayerResetToCheckpointEventCallback);
        EventDispatcher<SceneTransitionExited2DLevel>.Subscribe(mSceneTransitionExit2DLevel);
    }

    private void OnDestroy()
    {
        EventDispatcher<LevelResetEvent>.Unsubscribe(mLevelResetEventCallback);
        EventDispatcher<PlayerResetToCheckpointEvent>.Unsubscribe(mPlayerResetToCheckpointEventCallback);
        EventDispatcher<SceneTransitionExited2DLevel>.Unsubscribe(mSceneTransitionExit2DLevel);
    }

    private void OnLevelResetEvent(LevelResetEvent eventParams)
    {
        // All three handlers ignore their event data and do the same thing.
        mDestroy.DestroyObjectImmediate();
    }

    private void OnPlayerResetToCheckpointEvent(PlayerResetToCheckpointEvent eventParams)
    {
        mDestroy.DestroyObjectImmediate();
    }

    private void OnSceneTransitionExit2DLevel(SceneTransitionExited2DLevel eventParams)
    {
        mDestroy.DestroyObjectImmediate();
    }
}
