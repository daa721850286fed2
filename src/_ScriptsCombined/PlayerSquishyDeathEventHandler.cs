/*
 * Decides whether a squish reported by the child SquishyDeathMonitor kills the player. MyStart
 * wires three dispatcher events: capsule resizes move the monitor's center, squish events kill the
 * player when all guards pass, and control-dimension changes add or remove one disable. Disables
 * are counted, so several sources can suppress the check at once, and the check resumes only after
 * every one has been removed. MyOnDestroy unsubscribes the same handlers and pairs with MyStart.
 */
using UnityEngine;

/// <summary>
/// Centralized place for Squishy death checks
/// </summary>
[System.Serializable]
public class PlayerSquishyDeathEventHandler
{    
    public DevBool IsDebugPrintingDisabledCountAdd;
    public DevBool IsDebugStackPrintingSquishyDeath;

    /// <summary>
    /// In seconds.  How long to ignore squishy death test for
    /// after exiting debug movement.
    /// </summary>
    [Tooltip("How long to ignore the squishy death test for after exiting debug movement")]
    public DevFloat DebugMovementEndedGraceIgnoreDuration = 1f;

    private bool mIs3DControlActive;
    private int mDisabledRegisterCount;
    private SquishyDeathMonitor mSquishyDeathMonitor;
    private ObjectEventDispatcher mObjectEventDispatcher;
    private PlayerAsk mPlayerAsk;

    private PlayerAttackable mPlayerAttackable;

    private CapsuleCollider mCapsuleCollider;
    
    /// <summary>
    /// ctor
    /// </summary>
    public PlayerSquishyDeathEventHandler()
	{
	}

    public void MyStart(
        ObjectEventDispatcher objectEventDispatcher, 
        PlayerAsk playerAsk, 
        CapsuleCollider capsuleCollider,
        PlayerAttackable playerAttackable)
    {
        mObjectEventDispatcher = objectEventDispatcher;
        mPlayerAsk = playerAsk;

        mCapsuleCollider = capsuleCollider;
        mPlayerAttackable = playerAttackable;

        // Looked up once here; the resize and squish handlers rely on it being present.
        mSquishyDeathMonitor = mPlayerAsk.GetComponentInChildrenWithAssert<SquishyDeathMonitor>(false);

        mObjectEventDispatcher.Subscribe<CapsuleControllerResizeEvent>(OnCapsuleControllerResizeEvent);
        mObjectEventDispatcher.Subscribe<SquishyDeathSquishedEvent>(OnSquishyDeathSquishedEvent);
        mObjectEventDispatcher.Subscribe<PlayerSetControlDimensionsEvent>(OnPlayerSetControlDimensionsEvent);
        
        // The counter and the 3D flag start cleared, so the first Control3D event adds exactly one
        // disable.
        mDisabledRegisterCount = 0;
        mIs3DControlActive = false;
    }

    public void MyOnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<SquishyDeathSquishedEvent>(OnSquishyDeathSquishedEvent);
        mObjectEventDispatcher.Unsubscribe<CapsuleControllerResizeEvent>(OnCapsuleControllerResizeEvent);
        mObjectEventDispatcher.Unsubscribe<PlayerSetControlDimensionsEvent>(OnPlayerSetControlDimensionsEvent);
    }

    /// <summary>
    /// Used to temporarily disable squishy death check
    /// </summary>
    public void DisabledCountAdd(int positiveOrNegativeOne)
    {
        // Only exactly 1 increments; any other value, including 0 or 2, decrements.
        if(positiveOrNegativeOne == 1)
        {
            mDisabledRegisterCount++;
        }
        else
        {            
            mDisabledRegisterCount--;
        }

        if (IsDebugPrintingDisabledCountAdd)
        {
        }
    }

    private void OnCapsuleControllerResizeEvent(CapsuleControllerResizeEvent eventParams)
    {
        // Monitor collides with specific objects, and raises events.
        mSquishyDeathMonitor.UpdateCenter(eventParams.Center);
    }

    private void OnSquishyDeathSquishedEvent(SquishyDeathSquishedEvent eventParams)
    {
        // All four guards must pass: no active disables (the count must be exactly zero), not
        // already dead, collider enabled and not invulnerable. A count left at -1 by an unmatched
        // removal also blocks the kill.
        if (mDisabledRegisterCount == 0 &&
            !mPlayerAsk.IsDead() &&
            mCapsuleCollider.enabled &&
            !mPlayerAttackable.IsInvulnerable)
        {
            if (IsDebugStackPrintingSquishyDeath)
            {
            }
            
            mPlayerAsk.KillYourself();
        }
    }

    private void OnPlayerSetControlDimensionsEvent(PlayerSetControlDimensionsEvent eventParams)
    {
        bool wasControl3DActive = false;
        // Any dimension type other than Control3D counts as non-3D.
        switch (eventParams.ControlDimensions)
        {
            case PlayerSetControlDimensionsEvent.DimensionsType.Control3D:
            wasControl3DActive = true;
            break;
        }

        // No op
        if (wasControl3DActive == mIs3DControlActive)
            return;
        
        // Entering 3D control adds one disable and leaving it removes that one. Repeated events
        // for the same dimension return early above, so the count changes by at most one per real
        // switch. For example, the sequence 3D, 3D, 2D gives +1, then no change, then -1.
        if (wasControl3DActive)
        {
            DisabledCountAdd(1);
        }
        else
        {
            DisabledCountAdd(-1);
        }
        mIs3DControlActive = wasControl3DActive;
    }

}
