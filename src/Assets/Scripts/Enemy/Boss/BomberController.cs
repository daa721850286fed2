/*
 * Drives a rotating bomber that fires up to four axis-aligned beams. Each beam has a warning
 * object shown while it charges and an attack object shown while it fires. Params.ActiveBeams
 * picks the directions, and both sets are switched through BeamSet.SetActive, so warnings and
 * attacks use the same directions. On enable the angle resets to Params.Angle and the warning
 * effects are retimed to the charge duration. Each frame the angle advances and scrubs a rotation
 * animation. Death and reset hide all beams and stop the laser attack.
 */
using System;
using UnityEngine;

public class BomberController : EnemyController, ICustomizableComponent
{
    [System.Serializable]
    public struct BeamConfiguration
    {
        public bool Up, Down, Left, Right;
    }

    [System.Serializable]
    public class BeamSet
    {
        public GameObject Up, Down, Left, Right;
        private GameObject[] mArray;

        /// <summary>
        /// A beam object is active only when its direction is set in config and active is true, so
        /// passing false hides all four whatever the config.
        /// </summary>
        public void SetActive(BeamConfiguration config, bool active)
        {
            Up.SetActive(config.Up && active);
            Down.SetActive(config.Down && active);
            Left.SetActive(config.Left && active);
            Right.SetActive(config.Right && active);
        }

        public GameObject[] AsArray()
        {
            // The array is built on the first call and reused, so it keeps the four objects that
            // were assigned at that moment.
            if (mArray == null) mArray = new GameObject[] { Up, Down, Left, Right };
            return mArray;
        }
    }

    [System.Serializable]
    public struct CustomParams
    {
        public float WaitDuration;
        public float ChargeDuration;
        public float FireDuration;
        [Range(0, 45)]
        public float Angle;
        public float RotationAngle;
        public BeamConfiguration ActiveBeams;
    }

    public CustomParams Params;
    public BeamSet Warnings, Attacks;

    public float WaitDuration { get { return this.Params.WaitDuration; } }
    public float ChargeDuration { get { return this.Params.ChargeDuration; } }
    public float FireDuration { get { return this.Params.FireDuration; } }

    private float mCurrentAngle;

    private static readonly int sRotationLayer = 1;
    private static readonly int sRotateState = Animator.StringToHash("Bomber_360");

    protected override void Start()
    {
        base.Start();

        SetWarningsActive(false);
        SetAttacksActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Returns early while the PauseController reports a pause, leaving the current angle and
        // the warning timing as they were.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        mCurrentAngle = this.Params.Angle;
        AdaptWarningTimes();
    }

    private void AdaptWarningTimes()
    {
        foreach (GameObject warning in Warnings.AsArray())
        {
            TweenRendererMaterialColor tweener = warning.GetComponent<TweenRendererMaterialColor>();
            if (tweener)
            {
                tweener.Params.Duration = this.Params.ChargeDuration;
            }

            ParticleSystem fx = warning.GetComponentInChildren<ParticleSystem>();
            if (fx)
            {
                fx.Stop(); // Make sure the module parameters are reset when played again
                ParticleSystem.MainModule main = fx.main;
                // Each warning particle effect lives half the charge time: a ChargeDuration of 2
                // gives a lifetime and a duration of 1. Unity rejects changes to duration while
                // the system is playing, so the Stop above must come first.
                float lifetime = this.Params.ChargeDuration * 0.5f;
                main.startLifetime = lifetime;
                main.duration = lifetime;
                fx.Play();
            }
        }
    }

    public void SetWarningsActive(bool active)
    {
        Warnings.SetActive(this.Params.ActiveBeams, active);
    }

    private void Update()
    {
        if (this.Params.RotationAngle > 0)
        {
            // RotationAngle is in degrees per second; a zero or negative value leaves the angle
            // fixed at its last value.
            mCurrentAngle += this.Params.RotationAngle * Time.deltaTime;
            mCurrentAngle = MathHelpers.WrapFloat(mCurrentAngle, 0, 360);
        }
        
        // The rotation is shown by scrubbing the Bomber_360 state on layer 1 to a normalized time
        // of angle/360, so 90 degrees gives 0.25. This runs every frame, even when the angle does
        // not change.
        Animator.Play(sRotateState, sRotationLayer, mCurrentAngle / 360f);
    }

    public void SetAttacksActive(bool active)
    {
        Attacks.SetActive(this.Params.ActiveBeams, active);
        if(active)
        {
            this.Attacker.StartAttack(AttackTypes.BomberLaser);
        }
        else if(this.Attacker.IsAttacking)
        {
            this.Attacker.StopAttack(AttackTypes.BomberLaser);
        }
    }

    public Type GetCustomizableParametersType()
    {
        return typeof(BomberParameters);
    }

    protected override void SetDead(bool dead)
    {
        base.SetDead(dead);

        if (dead)
        {
            // Setting the rotation layer to normalized time 0 returns the bomber to its starting
            // pose on death.
            Animator.Play(sRotateState, sRotationLayer, 0);
            SetWarningsActive(false);
            SetAttacksActive(false);
        }
    }

    public override void DoReset()
    {
        base.DoReset();

        SetWarningsActive(false);
        SetAttacksActive(false);
    }
}
