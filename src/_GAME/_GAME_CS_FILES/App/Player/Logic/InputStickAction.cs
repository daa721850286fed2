/*
 * Reports whether the move stick's angle lies inside a degree sector, as a held flag and a
 * one-frame entered flag; InputButton ORs these into its own press and hold.
 */
using Rewired;
using System;
using UnityEngine;

/// <summary>
/// Describes what to do when a stick is moved into a certain area
/// </summary>
[Serializable]
public class InputStickAction 
{
    public bool IsInRangeHeld    { get; private set; }
    public bool IsInRangeEntered { get; private set; }

    [ActionIdProperty(typeof(RewiredConsts.Action))]
    public int RewiredAction;
    
    [Range(0, 360)]
    public float FromAngle;
    
    [Range(0, 360)]
    public float ToAngle;

    public void Update(InputStickXZ stick, bool isEnabled)
    {
        if (!isEnabled)
        {
            IsInRangeHeld    = false;
            IsInRangeEntered = false;
            return;
        }

        // Whatever entered last frame counts as held now, which limits IsInRangeEntered to a
        // single frame.
        IsInRangeHeld = IsInRangeHeld || IsInRangeEntered;

        var inRangeNow = false;

        // Work out whether the stick is in range for this action
        var stickAngle = stick.LastStickAngleSigned.AngleDeg;

        // Maps signed angles onto 0..360, so -90 becomes 270.
        var stickAngleFlatSigned = 
            stickAngle >= 0
                ? stickAngle
                : stickAngle + 360;

        // FromAngle above ToAngle means the sector wraps through 0: with 300 and 60, both 350 and
        // 10 are in range. Both bounds are exclusive.
        if (FromAngle > ToAngle) 
        {
            inRangeNow = (stickAngleFlatSigned > FromAngle || stickAngleFlatSigned < ToAngle);
        }
        else 
        {
            inRangeNow = (stickAngleFlatSigned > FromAngle && stickAngleFlatSigned < ToAngle);
        }

        inRangeNow = inRangeNow && stick.LastStickAngleSigned.isUpToDate;

        if (!inRangeNow)
        {
            IsInRangeHeld = false;
        }

        // True only when in range and not yet held, which is the first frame inside the sector.
        IsInRangeEntered = inRangeNow ^ IsInRangeHeld;
        
    }
}
