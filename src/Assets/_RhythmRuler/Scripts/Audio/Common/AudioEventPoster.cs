/*
 * Posts the event named in EventName on this object each time it is enabled.
 */
using UnityEngine;

public class AudioEventPoster : MonoBehaviour
{
    public string EventName = string.Empty;

    public void OnEnable()
    {
        AudioEngine.PostEvent(EventName, gameObject);
    }
}
