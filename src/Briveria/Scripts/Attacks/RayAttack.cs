/*
 * Fires one or more lasers along the owner's forward direction, sweeping a shared aim point toward
 * a target spot and attacking the first collider each beam touches. StartAttack places the first
 * aim point once per firing. Update then calls UpdateLineRenderers every frame while the attack is
 * active, which steps the aim point, sphere-casts from this transform toward it, redraws each
 * Laser and moves HitEffect to the contact or end point. StopAttack acts only while the first
 * laser is active; it hides the lasers and stops the hit particles. Without a target set through
 * SetTarget, the aim spot is Range ahead of the shooter.
 */
using System;
using UnityEngine;

public class RayAttack : Attack
{
    [Tooltip("The effect to activate when the attack is hitting an object / floor.")]
    public GameObject HitEffect = null;

    /// <summary>
    /// When true the aim point jumps straight to the target spot each frame instead of moving at
    /// Speed units per second.
    /// </summary>
    public bool InfiniteSpeed = false;
    public float Range = 20.0f;
    public float Speed = 5.0f;
    public float SpecialMeterDepletionRate = 0.5f;

    public LaserInfo[] Lasers = null;
    private bool mReady = true;
    /// <summary>
    /// Current aim point of the beams; StartAttack places it and UpdateLineRenderers steps it
    /// toward the target spot.
    /// </summary>
    private Vector3 mFiringPosition = Vector3.zero;
    private GameObject mTarget = null;
    /// <summary>
    /// Set by the first StartAttack after a stop so the aim point is placed only once per firing;
    /// StopAttack clears it.
    /// </summary>
    private bool mHasFired = false;

    public LayerMask LayersAffected;

    /// <summary>
    /// Ground of the targeted player, cached by SetTarget; when set, StartAttack puts the first aim
    /// point at that ground height.
    /// </summary>
    private PlayerGround mPlayerGround = null;

    [Serializable]
    public struct LaserInfo
    {
        [Tooltip("Behaviour that contains all line renderers used to represent the ray.")]
        public Laser LaserBehaviour;

        /// <summary>
        /// Not serialized; Awake fills it from the laser's own GetDirection.
        /// </summary>
        [NonSerialized]
        public Vector3 Direction;

        [Tooltip("If not attached to anything it will use the origin of the line renderer's position")]
        public Transform AttachedTo;
    }

    public float HitEffectOffset = 0.2f;
    private ParticleSystem[] mHitParticles = null;

    public float MaxHeightFromGround = 8.0f;
    /// <summary>
    /// Layers the downward ground probe in UpdateLineRenderers can hit; Awake sets them to
    /// "Default" and "Background".
    /// </summary>
    private LayerMask mGroundLayerMask = (LayerMask)0;

    /// <summary>
    /// StartHitEffect runs every frame, so this flag limits the particle reset to once per
    /// activation; StopHitEffect clears it.
    /// </summary>
    private bool mEffectActive = false;

    protected override void Awake()
    {
        base.Awake();

        for (int i = 0; i < Lasers.Length; ++i)
        {
            Lasers[i].LaserBehaviour.gameObject.SetActive(true);
            Lasers[i].LaserBehaviour.StopLaser(true);
            Lasers[i].Direction = Lasers[i].LaserBehaviour.GetDirection();

            // Reparenting makes the laser object follow AttachedTo from then on.
            if (Lasers[i].AttachedTo != null)
            {
                Lasers[i].LaserBehaviour.transform.parent = Lasers[i].AttachedTo;
            }
        }

        if (HitEffect != null)
        {
            mHitParticles = HitEffect.GetComponentsInChildren<ParticleSystem>();
        }

        mGroundLayerMask = LayerMask.GetMask("Default", "Background");
    }

    public override void StartAttack()
    {
        if (CanFire())
        {
            if (!mHasFired)
            {
                mHasFired = true;
                GameObject own = this.gameObject;

                if (mPlayerGround != null)
                {
                    // Start two units behind the target along the shooter's backward direction
                    // with its vertical part dropped, on the player's ground: facing (0,0,1)
                    // toward a target at (5,1,10) with ground y 0 gives (5,0,8).
                    mFiringPosition = -own.transform.forward * 2.0f;
                    mFiringPosition.y = 0.0f;
                    mFiringPosition += mTarget.transform.position;
                    mFiringPosition.y = mPlayerGround.GroundPosition.y;
                }
                else
                {
                    mFiringPosition = this.transform.position + (this.transform.forward * Range);
                }
            }
            
            // Draws once right away so the lasers are in place on the frame they are enabled.
            UpdateLineRenderers();
            EnableLineRenderers(true);
            HitEffect.SetActive(true);
            base.StartAttack();
        }
    }

    public override void StopAttack()
    {
        if (IsActive())
        {
            base.StopAttack();

            mHasFired = false;
            EnableLineRenderers(false);
            HitEffect.SetActive(false);
            StopHitEffect();
        }
    }

    protected override bool RequiresUpdate()
    {
        return mAttackActive;
    }

    protected override void Update()
    {
        base.Update();
        if (CanFire())
        {
            UpdateLineRenderers();
        }
        else
        {
            // When CanFire turns false, Update ends the attack itself.
            StopAttack();
        }
    }

    private void UpdateLineRenderers()
    {
        Vector3 target = Vector3.zero;

        if(mTarget != null)
        {
            Vector3 origin = this.transform.position;
            Vector3 forward = this.transform.forward;
            // delta only supplies the distance to the target; the beam still points along this
            // transform's forward, not at the target.
            Vector3 delta = this.transform.position - mTarget.transform.position;

            // Shooter at the origin facing +z with the target 30 units away and Range 20 gives
            // (0,0,20); a target 8 units away gives (0,0,8).
            target = origin + (forward * Mathf.Clamp(delta.magnitude, 0.0f, Range));

            RaycastHit groundHit;
            // Probes down from MaxHeightFromGround above the spot for at most that distance, so
            // ground is found only between the spot's height and that much above it; otherwise the
            // spot keeps its height.
            if (Physics.Raycast(target + Vector3.up * MaxHeightFromGround, -Vector3.up, out groundHit, MaxHeightFromGround, mGroundLayerMask, QueryTriggerInteraction.Ignore))
            {
                target.y = groundHit.point.y;
            }
        }
        else
        {
            target = this.transform.position + (this.transform.forward * Range);
        }

        StartHitEffect();

        for (int i = 0; i < Lasers.Length; ++i)
        {
            // The same aim point is stepped once per laser, so with several lasers it advances
            // that many steps per frame; Speed 5 at 60 frames per second is about 0.083 units per
            // step.
            mFiringPosition = InfiniteSpeed ? target :
                              Vector3.MoveTowards(mFiringPosition, target, Speed * Time.deltaTime);


            // Aims 0.1 units above the aim point; the vector's length also caps the cast distance.
            Vector3 direction = mFiringPosition - this.transform.position + Vector3.up * 0.1f;
            float maxDistance = direction.magnitude;

            Ray ray = new Ray(this.transform.position, direction);
            RaycastHit hit;

            // A 0.01-radius sphere cast against LayersAffected that ignores triggers and stops at
            // the aim distance; the first hit cuts the beam short and receives the attack.
            if (Physics.SphereCast(ray, 0.01f, out hit, maxDistance, LayersAffected.value, QueryTriggerInteraction.Ignore))
            {
                Lasers[i].LaserBehaviour.UpdateLaser(ray.origin, hit.point);
                PerformAttack(hit.collider);
                // Each laser overwrites HitEffect's position, so the last laser's result wins.
                HitEffect.transform.position = hit.point + Vector3.up * HitEffectOffset;
            }
            else
            {
                Lasers[i].LaserBehaviour.UpdateLaser(ray.origin, ray.GetPoint(maxDistance));
                // On a miss the effect sits at the target spot, not at the beam end; the two
                // differ while the aim point is still moving.
                HitEffect.transform.position = target + Vector3.up * HitEffectOffset;
            }
        }
    }

    private void StartHitEffect()
    {
        if (!mEffectActive)
        {
            mEffectActive = true;

            for (int i = 0; i < mHitParticles.Length; ++i)
            {
                ParticleSystem ps = mHitParticles[i];

                ParticleSystem.EmissionModule psEmission = ps.emission;
                psEmission.enabled = true;

                ps.Stop();
                ps.Clear();
                // Stop, Clear and a zero-time Simulate with restart reset each system to its
                // start.
                ps.Simulate(0.0f, true, true);
            }
        }
    }

    private void StopHitEffect()
    {
        if (mEffectActive)
        {
            mEffectActive = false;

            for (int i = 0; i < mHitParticles.Length; ++i)
            {
                mHitParticles[i].Stop();
            }
        }
    }

    private void EnableLineRenderers(bool bEnable)
    {
        for (int i = 0; i < Lasers.Length; ++i)
        {
            // Enabling starts every laser; disabling stops only the lasers that report themselves
            // active.
            if (bEnable)
            {
                Lasers[i].LaserBehaviour.StartLaser();
            }
            else
            if (Lasers[i].LaserBehaviour.IsActive())
            {
                Lasers[i].LaserBehaviour.StopLaser(false);
            }
        }
    }

    public bool CanFire()
    {
        return mReady;
    }

    public override bool IsActive()
    {
        // Only the first laser decides; an empty array or a missing behaviour counts as inactive.
        return Lasers.Length > 0 && Lasers[0].LaserBehaviour && Lasers[0].LaserBehaviour.IsActive();
    }

    public void SetTarget(GameObject target)
    {
        // Setting the same target again does nothing; a new target whose root has no PlayerLogic
        // leaves mPlayerGround as it was.
        if(mTarget != target)
        {
            mTarget = target;
            PlayerLogic player = mTarget.transform.root.GetComponent<PlayerLogic>();
            if (player)
            {
                mPlayerGround = player.Ground;
            }
        }
    }
}
