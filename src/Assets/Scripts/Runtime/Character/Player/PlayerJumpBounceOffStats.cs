/*
 * Holds the jump settings for a bounce-off as an asset, with three jump stat sets and the flags
 * that choose among them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "JumpBounceOffStats", menuName = "Player/PlayerJumpBounceOffStats")]
public class PlayerJumpBounceOffStats : ScriptableObject
{
    [Tooltip("The default jump stats")]
    [SerializeField]
    private PlayerJumpStatsSets.PlayerJumpStats JumpStats;

    [Tooltip("The 'boosted movement' settings are used when the player jumps at the max boosted speed.")]
    [SerializeField]
    private PlayerJumpStatsSets.PlayerJumpStats JumpStatsBoostedMovement;

    [Tooltip("The 'button held' (aka 'SkillThrust') is a one time additional velocity 'thrust' as a result of pressing the button just before or just after the bounce off begins.")]
    [SerializeField]
    private PlayerJumpStatsSets.PlayerJumpStats JumpStatsButtonHeld;

    public StatusEffectData OnJumpFromStatusEffect;

    public bool AllowInput = true;

    public bool AlwaysDoSpinningBounceOff = true;

    [Tooltip("Allows the 'Button Held' aka 'SkillThrust' to be disabled (this is a one time additional velocity 'thrust' as a result of pressing the button just before or just after the bounce off begins).")]
    public bool IsButtonHeldSkillThrustEnabled = true;

    public float MinVelocityForXZPositionCorrection = 3.0f;
    public float XZVelocityReduction = 0.8f;
    public float MaxVelocityForXZVelocityReduction = 3.0f;

    /// <summary>
    /// A held button takes precedence over boosted movement when the skill thrust is enabled. For
    /// example, (true, true) returns JumpStatsButtonHeld, but returns JumpStatsBoostedMovement if
    /// the thrust is disabled.
    /// </summary>
    public PlayerJumpStatsSets.PlayerJumpStats GetJumpStats(bool buttonHeld, bool boostedMovement)
    {
        if (buttonHeld && IsButtonHeldSkillThrustEnabled)
            return JumpStatsButtonHeld;

        return boostedMovement ? JumpStatsBoostedMovement : JumpStats;
    }
}
