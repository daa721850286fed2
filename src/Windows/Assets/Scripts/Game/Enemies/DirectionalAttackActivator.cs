/*
 * While enabled, re-checks every frame whether the target lies on the AttackDirection side. It
 * then toggles either SpecificAttack's collider or the parent Attacker's attack of AttackType to
 * match.
 */
using UnityEngine;

public class DirectionalAttackActivator : MonoBehaviour
{
	public TargetTracker Target;
	public AttackTypes AttackType;
	public Vector3 AttackDirection = Vector3.forward;
    public Attack SpecificAttack;
    public bool UseLocalSpace = true;

	Attacker mAttacker;

	void Awake()
	{
		mAttacker = this.GetComponentInParentWithAssert<Attacker>();
	}

    public void StopAttack()
    {
        if (SpecificAttack != null)
            SpecificAttack.AttackCollider.enabled = false;
        else
            mAttacker.StopAttack(AttackType);
		// Disabling the component stops Update from switching the attack back on.
		enabled = false;
    }

    public void StartAttack()
    {
		enabled = true;
		// Checked at once, so the attack state is correct on this frame rather than at the next
		// Update.
		CheckAttackState();
    }

	public void Update()
	{
		CheckAttackState();
	}

	void CheckAttackState()
	{
		Transform targetTransform = Target.GetAsTransform();
		Vector3 toTarget = targetTransform.position - transform.position;

		float dot = Vector3.Dot(toTarget, GetAttackDirection());

        // A target exactly perpendicular gives 0 and counts as in front; only a negative value,
        // behind the direction, disables the attack.
        if (dot < 0)
            SetAttackEnabled(false);
        else
            SetAttackEnabled(true);
	}

    Vector3 GetAttackDirection()
    {
        if (UseLocalSpace)
            return transform.rotation * AttackDirection;
        else
            return AttackDirection;
    }
    
    void SetAttackEnabled(bool enableAttack)
    {
        if (SpecificAttack != null)
            SpecificAttack.AttackCollider.enabled = enableAttack;
        else
        {
            if (enableAttack)
                mAttacker.StartAttack(AttackType);
            else
            {
                mAttacker.StopAttack(AttackType);
            }
        }
    }
}
