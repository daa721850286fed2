using UnityEngine;

/// <summary>
/// Each lerp holds a move lerp  and a rotate lerp.
/// Different lerps may be used at different stages of gameplay.
/// 
/// This is an extension of the list of lerps that has the implementation for choosing the relevant lerp in more specific
/// situations.
/// </summary>
[CreateAssetMenu(fileName = "PlayerLerpSet", menuName = "Player/PlayerLerpSet")]
public class PlayerLerpSet : ScriptableObject
{
    #region Types


    /// <summary>
    /// These are chosen each frame by PlayerLerpSetCalculator from current and target velocity.
    /// </summary>
    public enum LerpTypes
    {
        /// <summary>Null - i.e. movement which doesn't have any acceleration or deceleration.</summary>
        None,
        /// <summary>Used physical deceleration, i.e. no input, with velocity.</summary>
        Decel,         
        /// <summary>Decel but has a clamped max speed in the decel factor - and possibly does an overlap on the acceleration if it exceeds that speed (usually for rope locking).</summary>
        DecelToMaxSpeed, 
        /// <summary>Any move away from zero, or a direction swap.</summary>
        Accel        
    }

    [System.Serializable]
    public class PlayerLerp
    {        
        public MoveLerp Move;        
        public RotateLerp Rotate;
    }
    #endregion

    #region Behaviour settings

    public const LerpTypes LerpTypeDefault = LerpTypes.Decel;

    public PlayerLerp Decel;

    [Tooltip("If false, uses the 'Decel' lerp.")]
    public bool UseCustomDecelToMaxSpeed = false;
    public PlayerLerp DecelToMaxSpeed;

    public PlayerLerp Accel;
    #endregion
    #region Lerp from types

    /// <summary>
    /// None and any unlisted value fall back to Decel, so a result is always one of the three
    /// assigned lerps.
    /// </summary>
    private PlayerLerp GetPlayerLerpFromLerpType(LerpTypes lerpType)
    {
        switch (lerpType)
        {
            case LerpTypes.None: break;

            case LerpTypes.Decel: return Decel;
            // The DecelToMaxSpeed lerp is used only when the flag is set; otherwise it is ignored.
            case LerpTypes.DecelToMaxSpeed: return UseCustomDecelToMaxSpeed ? DecelToMaxSpeed : Decel;
            case LerpTypes.Accel: return Accel; 
        }
        return Decel;
    }
    /// <summary>
    /// From an overriden or default list of lerps.
    /// </summary>
    public MoveLerp GetMoveLerp(LerpTypes lerpType)
    {
        PlayerLerp lerp = GetPlayerLerpFromLerpType(lerpType);
        // This throws if the chosen PlayerLerp field was never assigned.
        return lerp.Move;
    }
    /// <summary>
    /// From an overriden or default list of lerps.
    /// </summary>
    public RotateLerp GetRotateLerp(LerpTypes lerpType)
    {
        PlayerLerp lerp = GetPlayerLerpFromLerpType(lerpType);
        return lerp.Rotate;
    }
    #endregion
}
