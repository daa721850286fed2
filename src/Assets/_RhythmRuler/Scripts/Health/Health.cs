/*
 * Keeps an integer health value clamped to 0..MaxHealth and reports each real change through the
 * object's ObjectEventDispatcher. Every write goes through the private CurrentHealth setter. The
 * setter does nothing while Invulnerable; otherwise it sends HealthAlteredEvent and, on reaching
 * zero, HealthDepletedEvent. SubtractHealth lets each HealthArmour on the same object absorb
 * damage first, in GetComponents order. Start calls DoReset to fill health.
 */
using UnityEngine;

/// <summary> Non-shared health. </summary>
[DisallowMultipleComponent]
public class Health : MonoBehaviour, IResettable
{
    public DevBool Invulnerable = false;
    public int MaxHealth = 6;

    public int CurrentHealth
    {
        get
        {
            return mHealth;
        }
        private set
        {
            if (Invulnerable)
                return; // Don't alter health if the game object is invulnerable.
            int prev = mHealth;
            mHealth = Mathf.Clamp(value, 0, MaxHealth);
            // No event is sent when the clamp leaves the value unchanged: at health 2, subtracting
            // 5 clamps to 0 and sends 2→0 and then depleted, while killing again at 0 sends
            // nothing.
            if (mObjectEventDispatcher && prev != mHealth)
            {
                // One event object is overwritten per change, so a listener that keeps it will see
                // later values.
                mHealthAlteredEvent.PreviousHealth = prev;
                mHealthAlteredEvent.NewHealth = mHealth;
                mObjectEventDispatcher.Dispatch(mHealthAlteredEvent);

                if (mHealth == 0)
                {
                    mObjectEventDispatcher.Dispatch<HealthDepletedEvent>();
                }
            }
        }
    }

    private int mHealth;
    private HealthArmour[] mHealthArmour;
    private ObjectEventDispatcher mObjectEventDispatcher;
    private HealthAlteredEvent mHealthAlteredEvent = new HealthAlteredEvent();

    private void Start()
    {
        DoReset();
    }

    private void Awake()
    {
        mObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();

        mHealthArmour = GetComponents<HealthArmour>();
    }

    #region IResettable Interface
    public void DoReset()
    {
        SetHealthToMax();
    }
    #endregion

    public void AddHealth(int healthToAdd)
    {
        CurrentHealth += healthToAdd;
    }

    public void SubtractHealth(int healthToSubtract)
    {
        //  Allow armour to take damage first.
        for (int i = 0; i < mHealthArmour.Length; ++i)
        {
            // Each armour returns the damage it could not absorb, and that remainder is passed on
            // to the next armour.
            healthToSubtract = mHealthArmour[i].SubtractFromArmour(healthToSubtract);
        }
        if (healthToSubtract == 0)
            return;

        CurrentHealth -= healthToSubtract;
    }

    public void SetHealth(int newHealth)
    {
        CurrentHealth = newHealth;
    }

    public void SetMaxHealth(int newMaxHealth)
    {
        // Measured before MaxHealth changes: at 6/6, a new max of 8 refills health to 8; at 4/6, a
        // new max of 3 clamps it to 3.
        bool wasFull = CurrentHealth == MaxHealth;
        MaxHealth = newMaxHealth;
        if (wasFull)
        {
            CurrentHealth = newMaxHealth;
        }
        CurrentHealth = Mathf.Min(CurrentHealth, MaxHealth);
    }

    public void SetHealthToMax()
    {
        CurrentHealth = MaxHealth;
    }

    public void Kill()
    {
        CurrentHealth = 0;
    }

    public bool IsDead()
    {
        return CurrentHealth == 0;
    }
}
