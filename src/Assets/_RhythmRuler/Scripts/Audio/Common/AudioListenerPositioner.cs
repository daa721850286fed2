/*
 * Registers with the listener singleton while enabled, so the listener follows this object's
 * position. Enable and disable are ignored while paused, which leaves registration unchanged
 * across a pause. Destruction always unregisters if the singleton still exists.
 */
using UnityEngine;

public class AudioListenerPositioner : MonoBehaviour
{
    public DevBool      IsDrawingListenerPositionEnabled = false;

    private void OnEnable()
    {
        if (PauseController.instance.IsPaused)
        {
            return;
        }
        AudioListenerSingleton.instance.RegisterPositioner(this);
    }

    private void OnDisable()
    {
        if (PauseController.instance.IsPaused)
        {
            return;
        }
        if (AudioListenerSingleton.exists)
        {
            AudioListenerSingleton.instance.UnregisterPositioner(this);
        }
    }

    private void OnDestroy()
    {
        if (AudioListenerSingleton.exists)
        {
            AudioListenerSingleton.instance.UnregisterPositioner(this);
        }
    }
}
