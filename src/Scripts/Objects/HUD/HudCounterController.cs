/*
 * Shows an integer counter that climbs toward a target one step per content update and drops
 * straight to it when the target falls. Visibility is reference-counted: tween controllers and the
 * counter's own updates each take a count through SetVisible, and the view hides when the count
 * returns to zero.
 */
using UnityEngine;

public class HudCounterController : UIViewController, IUIHudTweenLocation
{
    private static readonly string sInfiniteEmoji = "Infinite";

    public UITextController counterText;
    public Animator dynamicAnimator;
    public RectTransform CounterImageRect;

    private int mTargetCounter;
    private int mCounter;
    private int mIsVisibleCounter;
    private bool mIsUpdating;

    protected int CurrentValue { get { return mCounter; } }

    #region Unity Method

    protected override void Awake()
    {
        base.Awake();

        // A view visible from the start begins by holding one count.
        mIsVisibleCounter = HideOnStart ? 0 : 1;
    }

    #endregion

    #region Implementation of IUIHudTweenLocation

    /// <summary>
    /// The count never goes below zero, so extra hide calls are ignored.
    /// </summary>
    public void SetVisible(bool shouldShow)
    {
        if (shouldShow)
        {
            mIsVisibleCounter++;
        }
        else if (mIsVisibleCounter > 0)
        {
            mIsVisibleCounter--;
        }

        if (mIsVisibleCounter > 0)
        {
            Show(false);
        }
        else
        {
            Hide(false);
        }
    }

    public Vector3 GetTweenPosition()
    {
        return CounterImageRect.position;
    }

    /// <summary>
    /// The index is ignored; every slot maps to the counter image.
    /// </summary>
    public Vector3 GetTweenPosition(int index)
    {
        return GetTweenPosition();
    }
    #endregion

    #region Public Methods

    public void AddValueToCounter(int value)
    {
        SetCounter(mTargetCounter + value);
    }

    /// <summary>
    /// When shown and the target changes, the displayed value first jumps to the previous target,
    /// so only the new difference animates. Example: shown 3, target 5, SetCounter(8) shows 5 and
    /// then counts 6, 7, 8. mIsUpdating takes one visibility count per run, released in
    /// OnUIViewUpdateContentIdle. With shouldShow false, the text jumps straight to the value.
    /// </summary>
    public void SetCounter(int value, bool shouldShow = true)
    {
        bool updatedValue = mTargetCounter != value;
        int oldUITargetCounter = mTargetCounter;

        mTargetCounter = value;

        if (shouldShow)
        {
            if (updatedValue)
            {
                if (mCounter != oldUITargetCounter)
                {
                    mCounter = oldUITargetCounter;
                    UpdateText();
                }

                if (!mIsUpdating)
                {
                    mIsUpdating = true;
                    SetVisible(true);
                }

                PlayUpdateAnimation();
            }
        }
        else
        {
            mCounter = mTargetCounter;
            UpdateText();
        }
    }

    /// <summary>
    /// Writes the emoji text without touching the counters, so the next UpdateText overwrites it.
    /// </summary>
    public void SetCounterToInfinite()
    {
        counterText.Text = MonoBehaviourSingleton<TextManager>.instance.GetEmoji(sInfiniteEmoji);
    }

    protected virtual void UpdateText()
    {
        counterText.Text = string.Format("{0}", mCounter);
    }
    #endregion

    #region Vootoo Callbacks
    protected override void OnUIViewUpdateContentIdle()
    {
        base.OnUIViewUpdateContentIdle();

        if (mIsUpdating)
        {
            //Let it hide if nothing is happening and we previously showed it
            SetVisible(false);
            mIsUpdating = false;
        }
    }
    #endregion


    /// <summary>
    /// Rises by one per update but snaps down in a single step.
    /// </summary>
    protected override void OnUIViewUpdateContent()
    {
        base.OnUIViewUpdateContent();

        if (mTargetCounter > mCounter)
        {
            mCounter++;
            UpdateText();
        }
        else if (mTargetCounter < mCounter)
        {
            mCounter = mTargetCounter;
            UpdateText();
        }
    }

    /// <summary>
    /// Replays the update animation while the display is still below the target.
    /// </summary>
    public void OnUIAnimEventHudCounterCheckTarget()
    {
        if (mTargetCounter > mCounter)
        {
            PlayUpdateAnimation();
        }
    }

    public void SetImageAnimatorController(RuntimeAnimatorController animController)
    {
        dynamicAnimator.runtimeAnimatorController = animController;
    }
}
