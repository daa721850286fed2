using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A stack of lerp sets where the top entry is the current one, plus a table that can swap a set
/// for an override.
/// </summary>
[System.Serializable]
public class PlayerLerpSets
{
    #region Inspect / reporting


    public DevBool IsPushPopLoggingEnabled;
    const int sizeWorryLimit = 3;
    #endregion
    #region Lerps    

    
    public PlayerLerpSet DefaultLerpSet;

    /// <summary>
    /// This may be easier to apply in a per platform basis, rather than to the queue system,
    /// since this can allow you to set the speeds relative to different things .. e.g. rope swings.
    /// </summary>
    public MoveLerp LerpVerticalMotion2DUnderwater, LerpVerticalMotion2DNetting;
    #endregion
    #region 2DSwimUnderwaterRotation

    /// <summary>For when currently underwater; generally no delay as better for speed when user input direction changes.</summary>
    [Header("Bounce --- 2D SwimUnderwater ROTATION ---")]
    public RotateLerpV2 RotateLerpV2SwimUnderwaterYaw;
    /// <summary>For when currently underwater; generally no delay as better for speed when user input direction changes.</summary>
    public RotateLerpV2 RotateLerpV2SwimUnderwaterPitch;
    [Tooltip("Used for the underwater boost.")]
    public RotateLerpV2 RotateLerpV2SwimUnderwaterBoostPitch;    
    #endregion
    #region Non multi current    

    
    /// <summary>
    /// Pairs an original lerp set with the lerp set that overrides it.
    /// </summary>
    private struct LerpSetOverride {
        public PlayerLerpSet Original;
        public PlayerLerpSet Override;
    }
    /// <summary>
    /// Initialized to the size of the number of overrides expected in a level at any time (commonly just a few).
    /// </summary>
    private List<LerpSetOverride> mOverrides = new List<LerpSetOverride>(5);
    /// <summary>Current accumulator of PlayerLerpSets.</summary>
    private List<PlayerLerpSet> LerpStack;
    /// <summary>Current accumulator of particular types as specified by the logic every frame.</summary>
    private PlayerLerpSet.LerpTypes CurrentLerpType;
    /// <summary>Current vertical lerp; for when water needs a different type.</summary>
    private MoveLerp CurrentLerpVertical;
    #endregion

    #region Start
    
    /// <summary>Init current lerps</summary>
    public void MyStart ()
    {
        // The vertical lerp starts as the underwater one until something sets another.
        SetCurrentMoveLerpVerticalDefault();

        LerpStack = new List<PlayerLerpSet>();
        CurrentLerpType = PlayerLerpSet.LerpTypes.Decel;

        // The default set sits at the bottom so the stack always has a top. MyStart must run
        // before any Push, Pop or Get, or LerpStack is null.
        Push(DefaultLerpSet);
    }


    #endregion
    #region Stack push / pop (stack cube box height indicator)

    
    public void Push(PlayerLerpSet newLerp)
    {		
		LerpStack.Add(newLerp);
        if (IsPushPopLoggingEnabled)
        {
        }
    }
    public void Pop(PlayerLerpSet exectedLerpPairToRemove)
    {
        // 1. Usually with most things, we create it, perform the method, and then nuke it at the end (expected removal).
        if (IsPushPopLoggingEnabled)
        {
        }

        // The argument is not checked. The top entry is always removed, so pops must mirror pushes
        // in reverse order. Popping the default set leaves the stack empty, and GetLerpStackTop
        // then throws.
        LerpStack.RemoveAt(LerpStack.Count - 1);
    }
    #endregion
    #region Overrides

    
    /// <summary>
    /// Setup an override for a lerp in the stack; when that lerp is enabled (but it could be of any type depending on
    /// which specific one was found), the override will be exclusively substituted for the original.
    /// </summary>
    public void AddOverride (PlayerLerpSet original, PlayerLerpSet overrideLerpSet)
    {
        // 1. If exists update
        var existing = FindOverrideForLerpSet(original);
        // Each original keeps at most one override: an existing one is removed before the new one
        // is added.
        if (existing != null)
        {
            // I.e. remove this override if it already exists
            RemoveOverride(original);
        }

        mOverrides.Add(new LerpSetOverride()
        {
            Original = original,
            Override = overrideLerpSet
        });
    }
    /// <summary>
    /// Remove the definition, and implicitly the override (it doesn't have to be on immediately 'above' layer).
    /// </summary>
    public void RemoveOverride (PlayerLerpSet original)
    {
        for (int i = 0; i < mOverrides.Count; i++)
        {
            if (mOverrides[i].Original == original)
            {
                mOverrides.RemoveAt(i);
                // Stopping at the first match relies on AddOverride keeping one entry per
                // original.
                break;
            }
        }
    }
    #endregion
    #region Current


    private PlayerLerpSet GetLerpStackTop()
    {
        return LerpStack[LerpStack.Count - 1];
    }
    public PlayerLerpSet GetCurrentLerpSet()
    {
        var current = GetLerpStackTop();
        var existing = FindOverrideForLerpSet(current);
        // Only the top of the stack is checked for an override, and the override is not itself
        // looked up again, so overrides do not chain.
        return existing == null ? current : existing.Value.Override;
    }

    /// <summary>
    /// Null means the set has no override.
    /// </summary>
    private LerpSetOverride? FindOverrideForLerpSet(PlayerLerpSet lerpSet)
    {
        for (int i = 0; i < mOverrides.Count; i++)
        {
            var mover = mOverrides[i];
            if (mover.Original == lerpSet)
                return mover;
        }
        return null;
    }
    public RotateLerp GetCurrentLerpRotate()
    {
        // The current lerp type picks which lerp of the current set is used.
        return GetCurrentLerpSet().GetRotateLerp(CurrentLerpType);
    }
    #endregion
    #region Current lerp types

    
    public void SetCurrentLerpType(PlayerLerpSet.LerpTypes lerpType)
    {
        CurrentLerpType = lerpType;
    }
    public PlayerLerpSet.LerpTypes GetCurrentLerpType()
    {
        return CurrentLerpType;
    }
    public MoveLerp GetCurrentMoveLerpVertical()
    {
        return CurrentLerpVertical;
    }
    public void SetCurrentMoveLerpVertical (MoveLerp moveLerp)
    {
        CurrentLerpVertical = moveLerp;
    }
    public void SetCurrentMoveLerpVerticalDefault()
    {
        SetCurrentMoveLerpVertical(LerpVerticalMotion2DUnderwater);
    }
    #endregion
}
