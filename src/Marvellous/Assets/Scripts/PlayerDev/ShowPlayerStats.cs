/*
 * Inspector-facing settings for a player stats display: a text colour toggle, two row layout
 * numbers and a DevBool per stats section, each section starting switched off. The class has
 * fields only and runs no code of its own.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class ShowPlayerStats : MonoBehaviour
{
    public DevBool IsLightTextColour;
    public float PrintRowSpacing = 12;
    public float PrintRowStart = 10;

    /// <summary>
    /// Each Space attribute adds a 10-pixel inspector gap, separating the header toggle and then
    /// the section toggles.
    /// </summary>
    [Space(10)]           public DevBool IsHeaderShown = false;
    [Space(10)]           public DevBool IsPlayerStateShown = false;
    public DevBool IsPlayerGroundAndPositionShown = false;
    public DevBool IsPlayerMotionShown = false;
    public DevBool IsPlayerRigidbodyShown = false;
    public DevBool IsPlayerJumpShown = false;
    public DevBool IsPlayerLerpSettingsShown = false;
    public DevBool IsPlayerGravitySettingsShown = false;
    public DevBool IsPlayerSpeedSettingsShown = false;
    public DevBool IsPlayerRotationShown = false;
    public DevBool IsPlayerAnimatorShown = false;
    public DevBool IsPlayerControllerInputShown = false;
    public DevBool IsPlayerAttacksShown = false;
    public DevBool IsPlayerAttacksActiveDrawn = false;
    public DevBool IsPlayerAttacksInactiveDrawn = false;
    public DevBool IsPlayerAttackableCollidersShown = false;
    public DevBool IsLastPlayerAttackedShown = false;
    public DevBool IsPlayer3DPushPullShown = false;
    public DevBool IsWaterDepthShown = false;
}
