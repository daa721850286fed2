/*
 * Keeps a stack of gravity parameter sets for the player, each set holding gravity, upward and
 * downward vertical speed limits, and upward and downward drag. The getters always read the set at
 * index 0, so whichever set was pushed most recently is the one in force. MyStart must run before
 * any Push, Pop or getter, because the stack is not serialised and is only created there. MyStart
 * puts the editable GravityDynamic set at the bottom, reset to GravityDefault's values.
 * BlendDynamic rewrites GravityDynamic in place, and any set that is pushed stays shared by
 * reference.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PlayerGravitySet
{
    public float DragYUpwards;
    public float DragYDownwards;
    public float Gravity = -85.0f;
    public float LimitYUpwards = 10000.0f; //Y limits - default to crazy high (to replicate an uncapped max velocity)
    public float LimitYDownwards = -10000.0f;
    
    public PlayerGravitySet() { }

    /// <summary>
    /// Copies all five values, so the receiver no longer follows later changes to src.
    /// </summary>
    public void Set(PlayerGravitySet src)
    {
        Gravity = src.Gravity;
        LimitYUpwards = src.LimitYUpwards;
        LimitYDownwards = src.LimitYDownwards;
        DragYUpwards = src.DragYUpwards;
        DragYDownwards = src.DragYDownwards;
    }

    /// <summary>
    /// Each field is mapped from blend in 0..1 onto the range from A's value to B's value, clamped.
    /// For example, A gravity -85, B gravity -45 and blend 0.5 give -65, while a blend of 1.5 gives
    /// -45. OutputSet may be the same object as either input.
    /// </summary>
    static public void Blend(PlayerGravitySet InputSetA, PlayerGravitySet InputSetB, PlayerGravitySet OutputSet, float blend)
    {
        OutputSet.Gravity = MoveMath.MapClamped(blend, 0f, 1f, InputSetA.Gravity, InputSetB.Gravity);
        OutputSet.LimitYUpwards = MoveMath.MapClamped(blend, 0f, 1f, InputSetA.LimitYUpwards, InputSetB.LimitYUpwards);
        OutputSet.LimitYDownwards = MoveMath.MapClamped(blend, 0f, 1f, InputSetA.LimitYDownwards, InputSetB.LimitYDownwards);
        OutputSet.DragYUpwards = MoveMath.MapClamped(blend, 0f, 1f, InputSetA.DragYUpwards, InputSetB.DragYUpwards);
        OutputSet.DragYDownwards = MoveMath.MapClamped(blend, 0f, 1f, InputSetA.DragYDownwards, InputSetB.DragYDownwards);
    }
}

[System.Serializable]
public class PlayerGravitySets
{
    const int sizeWorryLimit = 3;
    [Header("Bounce - General")]
    [SerializeField] public PlayerGravitySet GravityDefault;
    [SerializeField] public PlayerGravitySet NoGravity;
    [Header("Bounce - 2D")]
    [SerializeField] public PlayerGravitySet Gravity2DJump;
    [SerializeField] public PlayerGravitySet Gravity2DFlapFloat;
    [SerializeField] public PlayerGravitySet Gravity2DTwirlJump;
    [SerializeField] public PlayerGravitySet Gravity2DMegaTwirlJump;
    [SerializeField] public PlayerGravitySet Gravity2DGroundPound;
    [SerializeField] public PlayerGravitySet Gravity2DStickyWall;
    [SerializeField] public PlayerGravitySet Gravity2DStickyWallBoosted;
    [SerializeField] public PlayerGravitySet Gravity2DSuperSonar;
    [SerializeField] public PlayerGravitySet Gravity2DSticky;
    [SerializeField] public PlayerGravitySet Gravity2DWaterSurface;
    [Header("Bounce - 3D")]
    [SerializeField] public PlayerGravitySet Gravity3DJump;
    [SerializeField] public PlayerGravitySet Gravity3DGroundPound;
    [SerializeField] public PlayerGravitySet Gravity3DWaterSurface;
    /// <summary>
    /// The only set this class writes to. It is hidden in the inspector because BlendDynamic and
    /// ResetDynamicGravitySet overwrite its values.
    /// </summary>
    [SerializeField, HideInInspector] public PlayerGravitySet GravityDynamic;

    [System.NonSerialized]
    List<PlayerGravitySet> GravityStack;

    public PlayerGravitySets() { }

    public void MyStart()
    {
        GravityStack = new List<PlayerGravitySet>();
        ResetDynamicGravitySet();
        Push(GravityDynamic);
    }

    public void BlendDynamic(PlayerGravitySet InputSetA, PlayerGravitySet InputSetB, float blend)
    {
        PlayerGravitySet.Blend(InputSetA, InputSetB, GravityDynamic, blend);
    }

    /// <summary>
    /// Index 0 is the top of the stack. The set is stored by reference, so later edits to it take
    /// effect while it is on the stack.
    /// </summary>
    public void Push(PlayerGravitySet newGravity)
    {
        GravityStack.Insert(0, newGravity);
    }

    /// <summary>
    /// Removes whatever set is on top, so pushes and pops must be paired in reverse order. Popping
    /// past the bottom entry leaves the stack empty, and the getters then throw.
    /// </summary>
    public void Pop(PlayerGravitySet exectedGravitySetToRemove)
    {
        GravityStack.RemoveAt(0);
    }

    public float GetCurrentGravity()
    {
        return GravityStack[0].Gravity;
    }

    public float GetCurrentLimitYDownwards()
    {
        return GravityStack[0].LimitYDownwards;
    }

    public float GetCurrentLimitYUpwards()
    {
        return GravityStack[0].LimitYUpwards;
    }

    public float GetCurrentDragDownwards()
    {
        return GravityStack[0].DragYDownwards;
    }

    public float GetCurrentDragUpwards()
    {
        return GravityStack[0].DragYUpwards;
    }


    public void ResetDynamicGravitySet()
    {
        // Blending default with itself makes GravityDynamic a copy of GravityDefault's values.
        BlendDynamic(GravityDefault, GravityDefault, 0.0f);
    }
}
