/*
 * Posts a Wwise event on this object whenever a GameRestartEvent is dispatched. Subscribing and
 * unsubscribing are skipped while paused, and OnDestroy always unsubscribes so a disable skipped
 * during pause leaves no callback behind.
 */
using UnityEngine;

public class AkEventOnGameRestart : MonoBehaviour
{
    public AK.Wwise.Event Event;

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<GameRestartEvent>.Subscribe(OnGameRestartEvent);
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        EventDispatcher<GameRestartEvent>.Unsubscribe(OnGameRestartEvent);
    }

    private void OnDestroy()
    {
        EventDispatcher<GameRestartEvent>.Unsubscribe(OnGameRestartEvent);
    }

    private void OnGameRestartEvent(GameRestartEvent eventParams)
    {
        Event.Post(gameObject);
    }
}
