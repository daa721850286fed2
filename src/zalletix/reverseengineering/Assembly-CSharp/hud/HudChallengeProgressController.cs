/*
 * A HUD counter that shows progress as "current/max" next to a challenge icon; Init sets the
 * maximum and icon and resets the count to zero.
 */
using UnityEngine;

public class HudChallengeProgressController : HudCounterController
{
    private int mMaxValue;
    public UIImageController ChallengeIcon;

    public void Init(int maxValue, Sprite sprite)
    {
        mMaxValue = maxValue;

        ChallengeIcon.TheSprite = sprite;

        SetCounter(0, false);
    }

    /// <summary>
    /// Replaces the base text with the current value over the maximum stored by Init.
    /// </summary>
    protected override void UpdateText()
    {
        counterText.Text = string.Format("{0}/{1}", CurrentValue, mMaxValue);
    }
}
