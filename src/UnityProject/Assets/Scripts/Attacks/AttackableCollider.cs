using UnityEngine;

// The AttackableCollider holds a reference to its owning Attackable.
// Relevant attacks should call AttackableCollider.OnAttacked which will call Attackable.OnAttacked.
// AttackableCollider will be used if the Attackable needs to have multiple handled collisions (for example a player with a hitbox and value box).
public class AttackableCollider : MonoBehaviour
{
    /// <summary>
    /// Disabled in Awake when neither assigned nor found on a parent.
    /// </summary>
    public Attackable Owner;

    private Collider mCollider;
    
    public void Awake()
    {
        mCollider = GetComponent<Collider>();

        if (Owner == null)
        {
            Owner = GetComponentInParent<Attackable>();

            if (Owner == null)
            {
                enabled = false;
            }
        }
    }

    public void OnAttacked(Attack.AttackHitInfo attackHitInfo)
    {
        Owner.OnAttacked(attackHitInfo);
    }

    public void OnAttackedEnd(Attack.AttackHitInfo attackHitInfo)
    {
        Owner.OnAttackedEnd(attackHitInfo);
    }

    public Collider GetCollider()
    {
        // Cached in Awake; null if this object has no Collider.
        return mCollider;
    }
}
