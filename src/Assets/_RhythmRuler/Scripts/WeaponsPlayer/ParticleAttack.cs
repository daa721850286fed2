/*
 * Treats particle start speed as weapon power. While shooting, power eases toward MaxPower,
 * otherwise toward MinPower, and emission runs only while power is more than 10 percent above
 * MinPower. Unless AlwaysFullPower is set, Update clears the shooting flag at the end of every
 * frame, so StartAttack must be called each frame to keep firing. The fire and stop audio events
 * are posted once per burst of firing. IsActive stays true while any system still plays or has
 * live particles, so it outlasts the trigger.
 */
using UnityEngine;

/// <summary> Weapons that utilise particle effects for visuals to decide damage. </summary>
public class ParticleAttack : Attack
{
    [Tooltip("Set this to true if this attack should be on full power rather than dependent on input.")]
    public bool AlwaysFullPower = false;

    public ParticleSystem[] ParticleSystems;

    [Tooltip("Maximum emission = Maximum start speed on the particle system.")]
    public float MaxPower = 20.0f;
    [Tooltip("Minimum power = Minimum start speed on the particle system.")]
    public float MinPower = 5.0f;
    [Tooltip("How quickly we go from min to max power.")]
    public float ChangeSpeed = 5;

    public Transform AttachTo;
    [Tooltip("Set this to true if this attack should always inherit the rotation of the attachment point. Ignores any calls to set direction.")]
    public bool AlwaysUseAttachmentRotation = false;

    public string AudioEventFire = string.Empty;
    public string AudioEventStopFiring = string.Empty;

    [HideInInspector]
    public bool UseNestedPrefab = false;

    /// <summary>
    /// Current start speed shared by all systems; it starts at zero.
    /// </summary>
    private float m_Power;
    private Vector3 mDirection = Vector3.zero;
    private bool mShooting = false;
    private bool mPlayingSFX = false;
    private bool mActive = false;

    protected override void Awake()
    {
        base.Awake();

        if (UseNestedPrefab)
        {
            NestedPrefab np = GetComponent<NestedPrefab>();
            // Replaces the inspector list with every ParticleSystem under the NestedPrefab
            // component.
            ParticleSystems = np.GetComponentsInChildren<ParticleSystem>();
        }

        AttackParticles ap = null;
        foreach (ParticleSystem system in ParticleSystems)
        {
            // Only the first AttackParticles found gets the back-reference to this attack.
            if (ap == null)
            {
                ap = system.GetComponent<AttackParticles>();
                if(ap != null)
                    ap.ParticleAttack = this;
            }

            // Scripted mode!
            ParticleSystem.EmissionModule em = system.emission;
            // Emission is switched off and the systems stopped, so only Update decides when they
            // play.
            em.enabled = false;
            system.Stop();
        }

        mDirection = transform.forward;
    }

    public override void StartAttack()
    {
        if (!mPlayingSFX && AudioEventFire.Length > 0)
        {
            AudioEngine.PostEvent(AudioEventFire, gameObject);
            mPlayingSFX = true;
        }

        if (AttachTo != null)
        {
            transform.position = AttachTo.transform.position;
            transform.rotation = AttachTo.transform.rotation;
        }
        mShooting = true;
        mActive = true;
        base.StartAttack();
    }

    public virtual void SetDirection(Vector3 direction)
    {
        mDirection = direction.normalized;
    }

    protected override bool RequiresUpdate()
    {
        return mAttackActive;
    }

    #region Monobehaviour
    protected override void Update()
    {
        base.Update();

        if (AlwaysFullPower)
        {
            // Jumps straight to MaxPower or zero; mShooting is not cleared below in this mode, so
            // firing holds until StopAttack.
            m_Power = mShooting ? MaxPower : 0;
        }
        else
        {
            // Closes a fraction of the gap each frame: power 5, MaxPower 20, ChangeSpeed 5 and
            // deltaTime 0.02 give 5 + 15 × 0.1 = 6.5.
            float speed = Mathf.Lerp(m_Power, mShooting
                ? MaxPower
                : MinPower,      Time.deltaTime * ChangeSpeed);
            m_Power = speed;
        }

        // Reached on the first frame without a StartAttack call, since mShooting was cleared at
        // the end of the last Update.
        if (!mShooting && mPlayingSFX)
        {
            AudioEngine.PostEvent(AudioEventStopFiring, gameObject);
            mPlayingSFX = false;
        }

        mActive = false;
        for (int i = 0; i < ParticleSystems.Length; ++i)
        {
            ParticleSystem ps = ParticleSystems[i];

            // Update the start speed, and base emmission on that.
            ParticleSystem.MainModule main = ps.main;
            main.startSpeed = m_Power;

            ParticleSystem.EmissionModule em = ps.emission;

            // With MinPower 5 the threshold is 5.5, so the example's 6.5 emits; easing back toward
            // 5 turns emission off once power drops below 5.5.
            em.enabled = m_Power > MinPower * 1.1f;

            if (em.enabled && !ps.isPlaying)
            {
                ps.Play();
                mActive = true;
            }
            else if (!em.enabled && ps.isPlaying && ps.particleCount == 0)
            {
                // A system is stopped only once its particles are gone, so existing particles can
                // finish.
                ps.Stop();
            }
            else if (em.enabled || ps.isPlaying || ps.particleCount > 0)
            {
                mActive = true;
            }
        }

        if (AttachTo != null)
        {
            transform.position = AttachTo.transform.position;
            transform.rotation = AttachTo.transform.rotation;
        }

        // Update the muzzle to face forward.
        if (!AlwaysUseAttachmentRotation)
        {
            // Applied after the attachment copy, so it overrides AttachTo's rotation.
            transform.rotation = Quaternion.LookRotation(mDirection);
        }

        // Reset firing.
        if (!AlwaysFullPower)
        {
            mShooting = false;
        }
    }
    #endregion

    public override void StopAttack()
    {
        base.StopAttack();
        mShooting = false;
        if (mPlayingSFX)
        {
            AudioEngine.PostEvent(AudioEventStopFiring, gameObject);
            mPlayingSFX = false;
        }
    }

    public override bool IsActive() { return mActive; }
}
