/*
 * Forwards particle collisions to a ParticleAttack, taken from a parent when none is assigned. For
 * each object it hits that has an AttackableCollider in its children, it performs the attack and
 * then ends it at once.
 */
using UnityEngine;

//Attached to Particle System
public class AttackParticles : MonoBehaviour
{
    public ParticleAttack ParticleAttack;

    private void Start()
    {
        if (ParticleAttack == null)
        {
            ParticleAttack = GetComponentInParent<ParticleAttack>();
        }
    }

    void OnParticleCollision(GameObject other)
    {
        if (ParticleAttack)
        {
            var attackable = other.GetComponentInChildren<AttackableCollider>();
            if (attackable != null)
            {
                ParticleAttack.PerformAttack(attackable);
                ParticleAttack.EndAttack(attackable);
            }
        }
        else
        {
            enabled = false;
        }
    }
}
