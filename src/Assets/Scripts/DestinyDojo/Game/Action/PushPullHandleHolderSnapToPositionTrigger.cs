using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Tracks which holders occupy this snap position. It allows a snap only for a lone occupier or an
/// empty trigger, and optionally only at chosen yaw angles.
/// </summary>
public class PushPullHandleHolderSnapToPositionTrigger : MonoBehaviour
{
    public enum SnapModes
    {
        Default,
        SpecificRotation
    }

    public SnapModes SnapMode;

    // Only used with the specific rotation snap mode
    public bool Rotation0Degrees;
    public bool Rotation90Degrees;
    public bool Rotation180Degrees;
    public bool Rotation270Degrees;

    private class Occupier
    {
        public PushPullHandleHolder PushPullHandleHolder;
        public OnDisableNotifier OnDisableNotifier;
    }

    // Because accumulating floating point errors, the current rotations (e.g. 90.01f) rarely match (e.g. 90). So this value is used for in-exact compare
    private const float mFloatingPointAccuracy = 0.1f;
    /// <summary>
    /// Initial size of both the occupier pool and the occupier list.
    /// </summary>
    private const int mMaxOccupiersCapacity = 5;

    private ObjectPool<Occupier> mOccupiersPool = new ObjectPool<Occupier>(mMaxOccupiersCapacity);
    private List<Occupier> mOccupiers = new List<Occupier>(mMaxOccupiersCapacity);
    private Action<OnDisableNotifier> mOnOccupierDisabled;

    void Awake()
    {
        // Cached once so subscribing and unsubscribing do not create a new delegate on each call.
        mOnOccupierDisabled = OnOccupierDisabled;
    }

    /// <summary>
    /// True when the trigger is empty or held only by this holder, and the mode's rotation rule
    /// passes.
    /// </summary>
    public bool CanSnapToPosition(PushPullHandleHolder pushPullHandleHolder)
    {
        // If there are more then one occupiers on this snap to position trigger or one occupier but it is a different occupier
        // then this player can't snap to this position
        if ((mOccupiers.Count > 1) || (mOccupiers.Count == 1 && mOccupiers[0].PushPullHandleHolder != pushPullHandleHolder))
            return false;

        switch (SnapMode)
        {
            case SnapModes.Default:
                {
                    return true;
                }
            case SnapModes.SpecificRotation:
                {
                    // A yaw just below 0 comes out near 360 after clamping, which is why the 0
                    // degree check also accepts 360.
                    float yRot = MoveMath.DegClamp0To360(pushPullHandleHolder.transform.eulerAngles.y);

                    // Check if one of the required specific rotations is set
                    if (Rotation0Degrees && (WithinFloatingPointRange(yRot, 0) || WithinFloatingPointRange(yRot, 360)))
                        return true;

                    if (Rotation90Degrees && WithinFloatingPointRange(yRot, 90))
                        return true;

                    if (Rotation180Degrees && WithinFloatingPointRange(yRot, 180))
                        return true;

                    if (Rotation270Degrees && WithinFloatingPointRange(yRot, 270))
                        return true;

                    // No enabled angle matched. With all four flags off, SpecificRotation never
                    // allows a snap.
                    break;
                }
            default:
                {
                    return true;
                }
        }
        return false;
    }

    public void AddOccupier(PushPullHandleHolder pushPullHandleHolder)
    {
        // Does the occupier already exist?
        for (int i = 0; i < mOccupiers.Count; i++)
        {
            // Occupier already exists?
            if (mOccupiers[i].PushPullHandleHolder == pushPullHandleHolder)
                return;
        }

        // Let's add the occupier to the list
        Occupier newHolder = mOccupiersPool.GetFromPool();

        newHolder.PushPullHandleHolder = pushPullHandleHolder;
        // Every occupier must carry an OnDisableNotifier. Disabling it removes the occupier
        // through OnOccupierDisabled.
        newHolder.OnDisableNotifier = pushPullHandleHolder.GetComponentWithAssert<OnDisableNotifier>();
        newHolder.OnDisableNotifier.Subscribe(mOnOccupierDisabled);

        mOccupiers.Add(newHolder);
    }

    public void RemoveOccupier(PushPullHandleHolder pushPullHandleHolder)
    {
        for (int i = 0; i < mOccupiers.Count; i++)
        {
            if (mOccupiers[i].PushPullHandleHolder == pushPullHandleHolder)
            {
                RemoveOccupier(i);
                return;
            }
        }
    }

    private void OnOccupierDisabled(OnDisableNotifier occupier)
    {
        for (int i = 0; i < mOccupiers.Count; i++)
        {
            if (mOccupiers[i].OnDisableNotifier == occupier)
            {
                RemoveOccupier(i);
                return;
            }
        }
    }

    private void RemoveOccupier(int index)
    {
        Occupier occupier = mOccupiers[index];
        // Unsubscribed before the entry goes back to the pool, so a reused entry holds no callback
        // into this trigger.
        occupier.OnDisableNotifier.Unsubscribe(mOnOccupierDisabled);
        mOccupiersPool.ReturnToPool(occupier, true);
        mOccupiers.Remove(occupier);
    }

    private bool WithinFloatingPointRange(float value, float target)
    {
        // Both bounds are strict. With 0.1 accuracy, 89.95 matches 90 but 90.1 does not.
        return (value > (target - mFloatingPointAccuracy)) && (value < (target + mFloatingPointAccuracy));
    }
}
