/*
 * Tweens a ProCamera2D setup between camera configurations: offset, player target offset, follow
 * axes and smoothness, camera window, forward focus and vertical snapping. Start snapshots the
 * current settings as the default configuration, so the components must hold their base values by
 * then. SetActiveConfiguration and ClearConfiguration each stop every running coroutine before
 * starting a new Transition, so at most one tween runs, and a new one starts from wherever the
 * previous one left off. Enable flags and other toggles switch on the first step of a transition;
 * numeric values are interpolated from a snapshot taken at that moment.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ProCamera2DCameraWindow))]
[RequireComponent(typeof(ProCamera2DForwardFocus))]
[RequireComponent(typeof(ProCamera2DVerticalSnapping))]
public class ProCamera2DConfigurationTweener : BasePC2D
{
    [SerializeField]
    private float                            DefaultTransitionDuration = 1.0f;

    private ProCamera2DCameraWindow          mCameraWindow;
    private ProCamera2DForwardFocus          mForwardFocus;
    private ProCamera2DVerticalSnapping      mVerticalSnapping;

    /// <summary>
    /// The default is built in Start; the active configuration is null whenever the default applies
    /// or is being restored.
    /// </summary>
    private CameraConfiguration              mDefaultConfiguration = null;
    private CameraConfiguration              mActiveConfiguration  = null;

    protected override void OnEnable()
    {
        base.OnEnable();

        // If the tweener is enabled during pause, the active configuration stays in place;
        // otherwise a re-enabled tweener drops it and snaps back to the default without a tween.
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        if (mActiveConfiguration != null)
            ClearConfiguration(false);
    }

    void Start()
    {
        mCameraWindow     = GetComponent<ProCamera2DCameraWindow>();
        mForwardFocus     = GetComponent<ProCamera2DForwardFocus>();
        mVerticalSnapping = GetComponent<ProCamera2DVerticalSnapping>();

        mDefaultConfiguration = GetDefaultConfiguration();
    }

    CameraConfiguration GetDefaultConfiguration()
    {
        CameraConfiguration config = new CameraConfiguration();

        config.OffsetX         = this.ProCamera2D.OffsetX;
        config.OffsetY         = this.ProCamera2D.OffsetY;

        CameraTarget ct        = GetPlayerTarget();
        config.PlayerOffset    = ct.TargetOffset;

        config.FollowX         = this.ProCamera2D.FollowHorizontal;
        config.FollowY         = this.ProCamera2D.FollowVertical;
        config.SmoothnessX     = this.ProCamera2D.HorizontalFollowSmoothness;
        config.SmoothnessY     = this.ProCamera2D.VerticalFollowSmoothness;

        // Every Change flag is set, so restoring the default touches every settings group in
        // Transition.
        config.ChangeCameraFollow           = true;
        config.ChangeCameraWindow           = true;
        config.ChangeOffset                 = true;
        config.ChangePlayerOffset           = true;
        config.ChangeVerticalSnapping       = true;
        config.ChangeForwardFocus           = true;

        config.CameraWindowEnabled          = mCameraWindow.enabled;
        config.ForwardFocusEnabled          = mForwardFocus.enabled;
        config.VerticalSnappingEnabled      = mVerticalSnapping.enabled;

        config.CameraWindow                 = mCameraWindow.CameraWindowRect;
        config.ForwardFocus                 = GetForwardFocusConfig(mForwardFocus);
        config.VerticalSnappingApplyWhenGrounded = mVerticalSnapping.ApplyWhenGrounded;
        config.VerticalSnappingStrength     = mVerticalSnapping.SnapStrength;

        return config;
    }

    public void SetActiveConfiguration(CameraConfiguration config,float transition_duration)
    {
        mActiveConfiguration = config;
        StopAllCoroutines();
        StartCoroutine(Transition(mActiveConfiguration, transition_duration));
    }

    public bool IsActiveConfiguration(CameraConfiguration config)
    {
        return mActiveConfiguration == config;
    }

    public bool CanChangeCurrentConfiguration()
    {
        // A configuration marked IsOverride blocks other callers, such as the state configurator,
        // until it is cleared.
        return mActiveConfiguration == null || !mActiveConfiguration.IsOverride;
    }

    public void ClearConfiguration(bool transition = true)
    {
        // This is cleared before the tween starts, so IsActiveConfiguration reports false for the
        // old configuration right away.
        mActiveConfiguration = null;

        StopAllCoroutines();
        
        if (transition)
        {
            StartCoroutine(Transition(mDefaultConfiguration, DefaultTransitionDuration));
        }
        else
        {
            SetConfiguration(mDefaultConfiguration);
        }
    }

    IEnumerator Transition(CameraConfiguration config,float duration)
    {
        ProCamera2D pc2D                     = this.ProCamera2D;

        // Starting values are read before any toggle changes, so the tween continues from the
        // current state, even partway through an interrupted transition.
        Rect initialCamWindow                = mCameraWindow.CameraWindowRect;
        ForwardFocusConfig initialForwardFocus = GetForwardFocusConfig(mForwardFocus);
        Vector2 initialOffset                = new Vector2(pc2D.OffsetX, pc2D.OffsetY);
        Vector2 targetOffset                 = new Vector2(config.OffsetX, config.OffsetY);

        CameraTarget playerTarget            = GetPlayerTarget();
        // A missing player target gives a zero start offset and skips the player offset step
        // below.
        Vector2 initialPlayerOffset          = playerTarget == null ? Vector2.zero : playerTarget.TargetOffset;
        Vector2 followSmoothness             = new Vector2(pc2D.HorizontalFollowSmoothness, pc2D.VerticalFollowSmoothness);
        Vector2 targetSmoothness             = new Vector2(config.SmoothnessX, config.SmoothnessY);
        float initialVSnapStrength           = mVerticalSnapping.SnapStrength;
        
        if (config.ChangeCameraFollow)
        {
            pc2D.FollowHorizontal      = config.FollowX;
            pc2D.FollowVertical        = config.FollowY;
        }

        if (config.ChangeCameraWindow)
        {
            mCameraWindow.enabled = config.CameraWindowEnabled;
        }

        if (config.ChangeForwardFocus)
        {
            mForwardFocus.enabled = config.ForwardFocusEnabled;
            // This runs after initialForwardFocus was captured, so when forward focus is
            // interpolated, the first step overwrites these values from the unclamped snapshot;
            // they persist only when the configuration disables forward focus.
            if (mForwardFocus.TopFocus <= 0) mForwardFocus.TopFocus = 0.001f;
            if (mForwardFocus.BottomFocus <= 0) mForwardFocus.BottomFocus = 0.001f;
            if (mForwardFocus.LeftFocus <= 0) mForwardFocus.LeftFocus = 0.001f;
            if (mForwardFocus.RightFocus <= 0) mForwardFocus.RightFocus = 0.001f;
               
        }

        if (config.ChangeVerticalSnapping)
        {
            mVerticalSnapping.enabled = config.VerticalSnappingEnabled;
            mVerticalSnapping.ApplyWhenGrounded = config.VerticalSnappingApplyWhenGrounded;
        }

        float t            = 0.0f;
        var pauseController = Singleton<PauseController>.instance;

        // Example: a 0.5 s duration at a 0.016 s delta adds 0.032 per unpaused frame and reaches 1
        // after about 32 frames. The clamp makes the last step land exactly on the targets. A zero
        // duration with a positive delta gives an infinite step, which clamps to 1 at once.
        while (t < 1.0f)
        {
            // While the game is paused, t stays put but the loop keeps yielding, so the tween
            // resumes where it stopped.
            if (!pauseController.IsPaused)
            {
                t += pc2D.DeltaTime/duration;
                if (t > 1.0f)
                    t = 1.0f;

                if (config.ChangeOffset)
                    InterpolateCameraOffset(initialOffset, targetOffset, t);

                if (playerTarget != null && config.ChangePlayerOffset)
                    playerTarget.TargetOffset = Vector3.Lerp(initialPlayerOffset, config.PlayerOffset, t);

                if (config.ChangeCameraFollow)
                    InterpolateCameraFollow(followSmoothness, targetSmoothness, t);

                // A window or focus that the configuration disables is not interpolated, and its
                // values stay as they were.
                if (config.ChangeCameraWindow && config.CameraWindowEnabled)
                    InterpolateCameraWindow(initialCamWindow, config.CameraWindow, t);

                if (config.ChangeForwardFocus && config.ForwardFocusEnabled)
                    InterpolateForwardFocus(initialForwardFocus, config.ForwardFocus, t);

                if (config.ChangeVerticalSnapping && config.VerticalSnappingEnabled)
                    mVerticalSnapping.SnapStrength = Mathf.Lerp(initialVSnapStrength, config.VerticalSnappingStrength, t);

            }

            // The loop uses ProCamera2D's yield instruction and DeltaTime, which keeps each step
            // on the camera's own update.
            yield return pc2D.GetYield();
        }
    }

    void InterpolateCameraOffset(Vector2 from,Vector2 to,float t)
    {
        Vector2 newOff          = Vector2.Lerp(from, to, t);
        this.ProCamera2D.OffsetX = newOff.x;
        this.ProCamera2D.OffsetY = newOff.y;
    }

    void InterpolateCameraFollow(Vector2 from, Vector2 to, float t)
    {
        Vector2 newSmooth                        = Vector2.Lerp(from, to, t);
        this.ProCamera2D.HorizontalFollowSmoothness = newSmooth.x;
        this.ProCamera2D.VerticalFollowSmoothness   = newSmooth.y;
    }

    /// <summary>
    /// Each of x, y, width and height is interpolated on its own, so a window going from (0,0,1,1)
    /// to (1,1,3,3) at t = 0.5 becomes (0.5,0.5,2,2).
    /// </summary>
    void InterpolateCameraWindow(Rect from,Rect to,float t)
    {
        float x = Mathf.Lerp(from.x, to.x, t);
        float y = Mathf.Lerp(from.y, to.y, t);
        float width = Mathf.Lerp(from.width, to.width, t);
        float height = Mathf.Lerp(from.height, to.height, t);

        mCameraWindow.CameraWindowRect.Set(x, y, width, height);
    }

    void InterpolateForwardFocus(ForwardFocusConfig from, ForwardFocusConfig to, float t)
    {
        mForwardFocus.BottomFocus   = Mathf.Lerp(from.BottomFocus, to.BottomFocus, t);
        mForwardFocus.TopFocus      = Mathf.Lerp(from.TopFocus, to.TopFocus, t);
        mForwardFocus.LeftFocus     = Mathf.Lerp(from.LeftFocus, to.LeftFocus, t);
        mForwardFocus.RightFocus    = Mathf.Lerp(from.RightFocus, to.RightFocus, t);
        mForwardFocus.TransitionSmoothness = Mathf.Lerp(from.TransitionSmoothness, to.TransitionSmoothness, t);
        mForwardFocus.SpeedMultiplier = Mathf.Lerp(from.SpeedMultiplier, to.SpeedMultiplier, t);

        // Progressive is a bool, so it switches only on the final step.
        if (t >= 1.0f)
        {
            mForwardFocus.Progressive = to.Progressive;
        }
    }

    /// <summary>
    /// Applies a configuration instantly. Unlike Transition, it ignores the Change flags, and it
    /// leaves player offset, follow smoothness, and the forward focus smoothness, speed multiplier
    /// and Progressive as they are.
    /// </summary>
    void SetConfiguration(CameraConfiguration cc)
    {
        this.ProCamera2D.OffsetX           = cc.OffsetX;
        this.ProCamera2D.OffsetY           = cc.OffsetY;

        this.ProCamera2D.FollowHorizontal  = cc.FollowX;
        this.ProCamera2D.FollowVertical    = cc.FollowY;

        mCameraWindow.enabled    = cc.CameraWindowEnabled;
        mForwardFocus.enabled    = cc.ForwardFocusEnabled;
        mVerticalSnapping.enabled = cc.VerticalSnappingEnabled;

        mCameraWindow.CameraWindowRect = cc.CameraWindow;
        mForwardFocus.TopFocus         = cc.ForwardFocus.TopFocus;
        mForwardFocus.BottomFocus      = cc.ForwardFocus.BottomFocus;
        mForwardFocus.LeftFocus        = cc.ForwardFocus.LeftFocus;
        mForwardFocus.RightFocus       = cc.ForwardFocus.RightFocus;

        mVerticalSnapping.ApplyWhenGrounded = cc.VerticalSnappingApplyWhenGrounded;
        mVerticalSnapping.SnapStrength      = cc.VerticalSnappingStrength;
    }

    /// <summary>
    /// Copies the forward focus values into a new ForwardFocusConfig, so later edits to the
    /// component do not change the snapshot.
    /// </summary>
    ForwardFocusConfig GetForwardFocusConfig(ProCamera2DForwardFocus ffocus)
    {
        return new ForwardFocusConfig {
            BottomFocus = ffocus.BottomFocus,
            TopFocus    = ffocus.TopFocus,
            LeftFocus   = ffocus.LeftFocus,
            RightFocus  = ffocus.RightFocus,
            TransitionSmoothness = ffocus.TransitionSmoothness,
            SpeedMultiplier = ffocus.SpeedMultiplier,
            Progressive = ffocus.Progressive
        };
    }

    /// <summary>
    /// Looks up player 0's transform among ProCamera2D's targets; the result can be null when the
    /// player is not a target, and Transition allows for that case.
    /// </summary>
    CameraTarget GetPlayerTarget()
    {
        return this.ProCamera2D.GetCameraTarget(DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).transform);
    }
}
