/*
 * Tracks whether the player is inside this trigger and hands each change to CallEventDispatch,
 * which subclasses override to refresh a HUD counter and announce the state. Enters and exits by
 * objects without the player tag are ignored, and nothing happens while the game is paused.
 */
using UnityEngine;

public class HUDElementInfoTrigger : MonoBehaviour
{
    private bool mIsDisplayingInfo;

    #region Collision Detection
    private void OnTriggerEnter(Collider other)
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (other.CompareTag(Tags.TagPlayer))
        {
            DisplayInfo(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (other.CompareTag(Tags.TagPlayer))
        {
            DisplayInfo(false);
        }
    }

    /// <summary>
    /// Disabling while the player is inside reports the player as leaving, unless the game is
    /// paused or the HUD is already gone.
    /// </summary>
    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (!DestroyableMonoBehaviourSingleton<HudController>.exists)
        {
            // Since the HUD was destroyed no counters need to be updated as a result of unloading.
            return;
        }

        DisplayInfo(false);
    }

    /// <summary>
    /// Dispatches only on a real change, so repeated enters or exits send nothing extra.
    /// </summary>
    private void DisplayInfo(bool display)
    {
        if (display != mIsDisplayingInfo)
        {
            mIsDisplayingInfo = display;
            CallEventDispatch(display);
        }
    }
    #endregion

    protected virtual void CallEventDispatch(bool display)
    {

    }
}
