/*
 * Grows a sphere trigger from zero to its authored radius over ExpansionTime seconds, hitting each
 * attackable collider it touches at most once, then stops the attack and calls the Destroy
 * component. Awake captures the collider's radius and shrinks the collider to zero. StartAttack
 * marks the explosion active and can spawn a pooled effect, Update widens the trigger until it
 * reaches full size, and OnTriggerEnter applies the hits. The hit list, radius and position are
 * cleared on teardown, so a reused object starts again from zero.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> Deals damage in a radius. </summary>
[RequireComponent(typeof(Destroy))]
public class ExplosionAttack : Attack
{
    [Tooltip("Time it takes for the explosion to reach its full range.")]
    public float ExpansionTime = 1f;
    [Tooltip("This is used to determine the radius of the explosion.")]
    private SphereCollider Range;
    public GameObject Explosionffect;

    /// <summary>
    /// Full radius, read from the SphereCollider in Awake; it stays zero if no collider is found.
    /// </summary>
    private float mExpansionRadius;
    private float mEffectiveRadius;
    private Destroy mDestroy;
    /// <summary>
    /// Colliders already processed in this explosion, so re-entering the growing trigger does not
    /// hit twice.
    /// </summary>
    private List<AttackableCollider> mDamagedEnemies = new List<AttackableCollider>();
    private bool mExplosionActive;

    public override bool RequiresAttackerInHierarchy { get { return false; } }

    protected override void Awake()
    {
        base.Awake();

        if (Range == null)
        {
            Range = gameObject.GetComponent<SphereCollider>();
            if (Range != null)
            {
                mExpansionRadius = Range.radius;
                // Starts the trigger collapsed so nothing is hit before the expansion begins.
                Range.radius = 0;
            }
        }
        mDestroy = gameObject.GetComponent<Destroy>();
    }

    public override void StartAttack()
    {
        mExplosionActive = true;
        base.StartAttack();
        if (Explosionffect != null)
        {
            GameObject ObjectToPool = GameObjectPooler.instance.GetPooledGameObject(Explosionffect, transform.position, transform.rotation).gameObject;
        }
    }

    protected override bool RequiresUpdate()
    {
        return mAttackActive;
    }

    protected override void Update()
    {
        base.Update();

        if (mEffectiveRadius < mExpansionRadius)
        {
            // The step is proportional to frame time, so full size arrives after ExpansionTime
            // seconds: radius 4, ExpansionTime 0.5 and deltaTime 0.02 give 0.16 per frame, or 25
            // frames.
            mEffectiveRadius += Time.deltaTime * mExpansionRadius / ExpansionTime;
            if (mEffectiveRadius > mExpansionRadius)
                mEffectiveRadius = mExpansionRadius;

            Range.radius = mEffectiveRadius;
        }
        else
        {
            // Runs on the first frame after the radius has reached full size.
            StopAttack();
            DestroySelf();

        }
    }

    private void DestroySelf()
    {
        mExplosionActive = false;
        mEffectiveRadius = 0f;
        Range.radius = 0;
        mDamagedEnemies.Clear();
        transform.position = Vector3.zero;
        mDestroy.DestroyObject();
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawSphere(transform.position, 3);
    }

    protected override void OnTriggerEnter(Collider collider)
    {
        AttackableCollider attackableCollider = collider.GetComponentWithAssert<AttackableCollider>();

        if (!mDamagedEnemies.Contains(attackableCollider))
        {
            // Recorded before the null and owner checks, so an owner's collider is also skipped
            // when it enters again.
            mDamagedEnemies.Add(attackableCollider);

            if (attackableCollider)
            {
                // We don't hit owners.
                if (!AttackOwner || AttackOwner.gameObject != attackableCollider.Owner.gameObject)
                {
                    AttackHitInfo hitInfo = GetOrAddAttackHitInfo(attackableCollider);
                    attackableCollider.OnAttacked(hitInfo);

                    if (AttackOwner)
                    {
                        AttackOwner.OnAttackConnected(hitInfo);
                    }
                }
            }
        }
    }
    public override bool IsActive() { return mExplosionActive; }
}
