/*
 * Restores the attached object to the start state kept by its ObjectStateCache each time the
 * player leaves a 2D level or the hub world, and both events lead to the same reset.
 */
using UnityEngine;

/// <summary>
/// Gives the ability to reset the state of the attached gameobject when the player exits the 2d world.
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(ObjectStateCache))]
public class ResetToStartStateOnExitWorld : MonoBehaviour
{
    private ObjectStateCache mObjectStateCache;

    private void Awake()
    {
        mObjectStateCache = this.GetComponentWithAssert<ObjectStateCache>();

        EventDispatcher<SceneTransitionExited2DLevel>.Subscribe(OnSceneTransitionExited2DLevel);
        EventDispatcher<SceneTransitionExitedHubWorld>.Subscribe(OnSceneTransitionExitedHubWorld);
    }

    private void OnDestroy()
    {
        // Unsubscribing here pairs with the subscriptions made in Awake, so neither static
        // dispatcher keeps calling into a destroyed component.
        EventDispatcher<SceneTransitionExited2DLevel>.Unsubscribe(OnSceneTransitionExited2DLevel);
        EventDispatcher<SceneTransitionExitedHubWorld>.Unsubscribe(OnSceneTransitionExitedHubWorld);
    }

    protected virtual void OnSceneTransitionExited2DLevel(SceneTransitionExited2DLevel ev)
    {
        mObjectStateCache.ResetToStartState();
    }

    protected virtual void OnSceneTransitionExitedHubWorld(SceneTransitionExitedHubWorld ev)
    {
        mObjectStateCache.ResetToStartState();
    }
}
