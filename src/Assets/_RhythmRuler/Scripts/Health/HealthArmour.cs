using UnityEngine;

/// <summary> Generic health armour.
/// This cannot restore health because only the health controller will know how
/// much health has been lost. </summary>
public class HealthArmour : MonoBehaviour, IResettable
{
    /// <summary>
    /// Infinite armour protects even at zero armour.
    /// </summary>
    public bool IsProtecting { get { return CurrentArmour > 0 || Infinite; } }

    public bool Invulnerable = false;
    public int MaxArmour = 0;
    public bool Infinite = false;

    public virtual int CurrentArmour { get { return mCurrentArmour; } }
    public ObjectEventDispatcher ObjEventDispatcher { get; private set; }

    private int mCurrentArmour = 0;
    private HealthArmourAlteredEvent mHealthArmourAlteredEvent = new HealthArmourAlteredEvent();

    protected virtual void Awake() { ObjEventDispatcher = GetComponent<ObjectEventDispatcher>(); }

    #region Reset
    protected virtual void Start() { DoReset(); }

    /// <summary> Sets armour back to maximum. </summary>
    public virtual void DoReset() { SetArmourToMax(); }
    #endregion

    /// <summary> Adding more armour. This takes into account the max value. </summary>
    public void AddToArmour(int armourToAdd)
    {
        // Clamped to 0..MaxArmour, so a negative amount cannot take armour below zero here.
        SetCurrentArmour(Mathf.Clamp(CurrentArmour + armourToAdd, 0, MaxArmour));
    }

    /// <summary> Adds to armour ignoring the max value by increasing it first. this is useful for 
    /// negative health when we still want to spawn health pickups (Health bar gets destroyed when armour
    /// is 0 or less from asteroids for example). </summary>
    public void AddToArmourIncreasingMax(int armourToAdd)
    {
        // Example: max 3, current 3, add 2 gives max 5, current 5. A negative amount has no lower
        // clamp and can leave armour below zero.
        MaxArmour = Mathf.Max(MaxArmour, CurrentArmour + armourToAdd);
        SetCurrentArmour(CurrentArmour + armourToAdd);
    }

    /// <summary> Reducing armour. Take overflow for health to deal with. </summary>
    /// <param name="armourToSubtract"> Armour to take from current armour. </param>
    /// <returns> Left over damage that should go to health. </returns>
    public virtual int SubtractFromArmour(int armourToSubtract)
    {
        int armourSubtracted = armourToSubtract;

        if (!Infinite)
        {
            // Invulnerable absorbs all damage and sends none to health. It applies only when
            // armour is not Infinite.
            if (Invulnerable || armourToSubtract == 0)
                return 0;

            // No altered event fires in this case.
            if (CurrentArmour == 0) // If there is no current armour, it will be full damage that goes to health.
                return armourToSubtract;

            // Example: armour 2, damage 5 subtracts 2 and returns 3. A negative amount removes
            // nothing, still fires an unchanged event, and is returned whole.
            armourSubtracted = Mathf.Clamp(armourToSubtract, 0, CurrentArmour);
            SetCurrentArmour(CurrentArmour - armourSubtracted);
        }
        else
        {
            // Infinite armour absorbs everything and keeps its value, but reports previous as
            // current plus damage. For example, 2 with damage 3 reports 5 to 2.
            NotifyArmourAltered(CurrentArmour + armourSubtracted);
        }

        return armourToSubtract - armourSubtracted;
    }

    /// <summary>  Sets amount of armour. Do not make public as this should not
    /// be used externally (can break events to listen for armour instantiation). </summary>
    protected virtual void SetCurrentArmour(int armour)
    {
        // Fires even when the value is unchanged.
        int prev = CurrentArmour;
        mCurrentArmour = armour;
        NotifyArmourAltered(prev);
    }

    public virtual void SetMaxArmour(int newMaxArmour)
    {
        int oldMax = MaxArmour;
        MaxArmour = newMaxArmour;

        // If old max is equal to current armour then it suggests it's fully at armour, including
        // inital upgrades at start -- so update it current armour too if this happens.
        if (CurrentArmour == oldMax)
        {
            // Example: 3/3 with max 5 gives 5/5, and 2/3 with max 1 gives 1/1.
            SetCurrentArmour(MaxArmour);
        }
        else // Otherwise ensure it's clamped to new max value.
        {
            SetCurrentArmour(Mathf.Min(CurrentArmour, MaxArmour));
        }
    }

    public virtual void SetArmourToMax()
    {
        SetCurrentArmour(MaxArmour);
    }

    protected void NotifyArmourAltered(int prev)
    {
        mHealthArmourAlteredEvent.PreviousArmour = prev;
        mHealthArmourAlteredEvent.NewArmour = CurrentArmour;
        // Requires an ObjectEventDispatcher on this same object, fetched in Awake.
        ObjEventDispatcher.Dispatch(mHealthArmourAlteredEvent);
        // Depleted fires on every notify while armour is zero, not only on the transition.
        if (CurrentArmour == 0)
        {
            ObjEventDispatcher.Dispatch<HealthArmourDepletedEvent>();
        }
    }
}
