/*
 * Shows the quill multiplier as text such as "1.5x" when a 2D scene's TonicManager reports a
 * multiplier other than 1; otherwise it hides and empties the text. It refreshes on level start
 * and when the tonic menu is cancelled. Awake subscribes both handlers and OnDestroy unsubscribes
 * them.
 */
using UnityEngine;

public class HudQuillCounterMultiplierController : MonoBehaviour
{
    private UITextController mMultiplierText;

    #region Unity Event Methods
    private void Awake()
    {
        mMultiplierText = this.GetComponentWithAssert<UITextController>();

        EventDispatcher<StartLevelEvent>.Subscribe(OnStartLevelEvent);
		EventDispatcher<CancelTonicMenuContainerEvent>.Subscribe(OnCancelTonicMenuContainerEvent);

    }

    private void OnDestroy()
    {
        EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);
		EventDispatcher<CancelTonicMenuContainerEvent>.Unsubscribe(OnCancelTonicMenuContainerEvent);
   }
    #endregion

    #region Private Methods

    void OnStartLevelEvent(StartLevelEvent ev)
    {
        UpdateMultiplier();
    }

    void OnCancelTonicMenuContainerEvent(CancelTonicMenuContainerEvent ev)
    {
        UpdateMultiplier();
    }

    void UpdateMultiplier()
    {
        // Without WorldInfo, or outside a 2D scene, the multiplier is hidden and TonicManager is
        // never read.
        if (!DestroyableMonoBehaviourSingleton<WorldInfo>.exists || !DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
        {
            HideMultiplier();
            return;
        }

        float multiplier = DestroyableMonoBehaviourSingleton<TonicManager>.instance.QuillMultiplier;

        // Exact comparison: only a value of exactly 1 hides the text.
        if (multiplier != 1f)
        {
            ShowMultiplier(multiplier);
        }
        else
        {
            HideMultiplier();
        }
    }

    void ShowMultiplier(float multiplier)
    {
        // One decimal place, so a multiplier of 2 shows as "2.0x".
        mMultiplierText.Text = string.Format("{0:0.0}x", multiplier);
        mMultiplierText.Visible = true;
    }

    void HideMultiplier()
    {
        mMultiplierText.Text = string.Empty;
        mMultiplierText.Visible = false;
    }
    #endregion
}
