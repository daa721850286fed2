/*
 * Posts a Wwise event on this object when a SceneLoaderBeginTasksEvent is dispatched. Enabling or
 * disabling while paused leaves the subscription unchanged; OnDestroy unsubscribes regardless, so
 * an object destroyed after a paused disable does not stay registered.
 */
using UnityEngine;

public class AkEventOnSceneLoaderBegin : MonoBehaviour
{
    public AK.Wwise.Event Event;

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<SceneLoaderBeginTasksEvent>.Subscribe(OnSceneLoaderBeginLoadingEvent);
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<SceneLoaderBeginTasksEvent>.Unsubscribe(OnSceneLoaderBeginLoadingEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<SceneLoaderBeginTasksEvent>.Unsubscribe(OnSceneLoaderBeginLoadingEvent);
    }

    private void OnSceneLoaderBeginLoadingEvent(SceneLoaderBeginTasksEvent eventParams)
    {
        Event.Post(gameObject);
    }
}
