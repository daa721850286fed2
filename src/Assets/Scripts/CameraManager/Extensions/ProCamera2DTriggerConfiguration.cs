/*
 * Swaps the camera onto a serialized set of camera settings while the trigger is occupied, and
 * hands control back when it is left. The settings object goes to a
 * ProCamera2DConfigurationTweener found on the camera's object in Start, which receives
 * TransitionDuration with it. Awake marks the settings as an override before any entry can pass
 * them on. On exit the tweener is cleared only if these settings are still the active ones.
 */
using System;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

/// <summary>
/// The inspector clamps the forward focus amount in each direction to between 0.001 and 0.5.
/// </summary>
[Serializable]
public class ForwardFocusConfig
{
    public bool Progressive = true;
    public float SpeedMultiplier = 1f;

    public float TransitionSmoothness = 0.5f;

    [Range(0.001f, 0.5f)]
    public float RightFocus = 0.001f;
    [Range(0.001f, 0.5f)]
    public float LeftFocus = 0.001f;
    [Range(0.001f, 0.5f)]
    public float TopFocus = 0.001f;
    [Range(0.001f, 0.5f)]
    public float BottomFocus = 0.001f;
}

[Serializable]
public class CameraConfiguration
{
    public bool ChangeOffset;
    [Range(-1, 1)]
    public float OffsetX;
    [Range(-1, 1)]
    public float OffsetY;

    public bool ChangePlayerOffset;
    public Vector2 PlayerOffset;

    public bool ChangeCameraFollow;
    public bool FollowX = true;
    public bool FollowY = true;
    public float SmoothnessX = 0.05f;
    public float SmoothnessY = 0.05f;

    public bool ChangeCameraWindow;
    public Rect CameraWindow;
    public bool CameraWindowEnabled = true;

    public bool ChangeForwardFocus;
    public ForwardFocusConfig ForwardFocus;
    public bool ForwardFocusEnabled = true;

    public bool ChangeVerticalSnapping;
    public bool VerticalSnappingEnabled = true;
    public bool VerticalSnappingApplyWhenGrounded = true;
    public float VerticalSnappingStrength;

    public bool IsOverride;
}

public class ProCamera2DTriggerConfiguration : BaseTrigger
{
    public CameraConfiguration Configuration;

    [SerializeField]
    private float TransitionDuration = 1f;

    private ProCamera2DConfigurationTweener mConfigurator;

    protected override void Awake()
    {
        base.Awake();

        // Set unconditionally, so any IsOverride value saved in the inspector is replaced at
        // startup.
        Configuration.IsOverride = true;
    }

    private void Start()
    {
        if (ProCamera2D == null)
        {
            return;
        }

        mConfigurator = ProCamera2D.GetComponent<ProCamera2DConfigurationTweener>();
    }

    protected override void EnteredTrigger()
    {
        base.EnteredTrigger();

        mConfigurator.SetActiveConfiguration(Configuration, TransitionDuration);
    }

    protected override void ExitedTrigger()
    {
        base.ExitedTrigger();

        // A second trigger entered afterwards replaces the active configuration, and this check
        // stops leaving the first trigger from clearing the second trigger's settings.
        if (mConfigurator.IsActiveConfiguration(Configuration))
        {
            mConfigurator.ClearConfiguration(true);
        }
    }
}
