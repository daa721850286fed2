/*
 * Flies a projectile straight for StartUpTimeSeconds, then hands steering to TargetHoming at a
 * boosted speed. Init faces the initial direction, sets the velocity and restarts the startup
 * timer. UpdateMovement uses base movement while the timer runs, then on the first later step
 * enables homing at the out-of-water speed times SpeedUpMultiplier and starts the delayed homing
 * attack if the attacker has one. The water enter and exit events rescale the homing speed.
 */
using UnityEngine;

[RequireComponent(typeof(TargetHoming))]
public class HomingProjectile : Projectile
{
    public float StartUpTimeSeconds = 1f;
    public float SpeedUpMultiplier = 2f;
    
    private ObjectEventDispatcher mObjectEventDispatcher;
    private TargetHoming mHoming;
    private UnderwaterProjectileModifier mUnderwaterModifier;
    private Timer mStartUpTimer = new Timer();
    private float mOriginalProjectileSpeed;
    private Attacker mAttacker;
    
	protected override void Awake()
    {
        base.Awake();
        mHoming = this.GetComponentWithAssert<TargetHoming>();
        mAttacker = this.GetComponentWithAssert<Attacker>();
        mUnderwaterModifier = this.GetComponentInChildrenWithAssert<UnderwaterProjectileModifier>();
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mObjectEventDispatcher.Subscribe<OnProjectileWaterEnterEvent>(OnWaterEnter);
        mObjectEventDispatcher.Subscribe<OnProjectileWaterExitEvent>(OnWaterExit);
    }

	private void OnEnable()
    {
        // Nothing is recaptured while paused, so the speed stored before the pause is kept.
        if (Singleton<PauseController>.instance.IsPaused == true) return;
        mHoming.enabled = false;
        if (mUnderwaterModifier.IsInWater == true)
        {
            // In water, the modifier's OutWaterSpeed is stored, so mOriginalProjectileSpeed is
            // always the out-of-water speed.
            mOriginalProjectileSpeed = mUnderwaterModifier.OutWaterSpeed;
        }
        else
        {
            mOriginalProjectileSpeed = Params.Speed;
        }
    }

    public override void DoReset()
    {
        base.DoReset();
        // Stops the delayed attack that UpdateMovement starts after startup.
        if (mAttacker.HasAttack(AttackTypes.HomingProjectileDelayed))
        {
            mAttacker.StopAttack(AttackTypes.HomingProjectileDelayed);
        }
    }

    protected override void Init(Vector3 position)
    {
        base.Init(position);
        transform.rotation = Quaternion.LookRotation(Params.InitialDirection, transform.up);
        mRigidbody.angularVelocity = Vector3.zero;
        mRigidbody.velocity = Params.InitialVelocity;

        // Start up timer
        mStartUpTimer.TimeLimit = StartUpTimeSeconds;
        // Restarts startup on every Init, so reused projectiles fly straight again first.
        mStartUpTimer.ResetAndStartTimer();
    }

    public override void UpdateMovement()
    {
        if (mStartUpTimer.IsRunning() == true)
        {
            // Update the startup timer
            if (mStartUpTimer.Update() == true)
            {
                // Notify when the homing projectile has started up
                mObjectEventDispatcher.Dispatch<HomingProjectileStartUpEndEvent>();
            }
            base.UpdateMovement();
        }
        else
        {
            // Homing was switched off in OnEnable, so this block runs once per activation. It runs
            // on the first step after the timer stops.
            if (mHoming.enabled == false)
            {
                mHoming.enabled = true;
                mHoming.Speed = mOriginalProjectileSpeed * SpeedUpMultiplier;

                // Adding the projectile trail wasn't as simple as I thought, it needs to be specific to this type of projectile
                // But there isn't a way to do a component specific ES3 Checkpoint in the attacker :(
                if (mAttacker.HasAttack(AttackTypes.HomingProjectileDelayed))
                {
                    mAttacker.StartAttack(AttackTypes.HomingProjectileDelayed);
                }

                if (mUnderwaterModifier.IsInWater)
                {
                    // Example: original speed 10 and multiplier 2 give 20. With a SpeedScalar of
                    // 0.5 underwater, the speed becomes 10.
                    mHoming.Speed *= mUnderwaterModifier.SpeedScalar;
                }
            }
        }
    }
    
    private void OnWaterEnter(OnProjectileWaterEnterEvent obj)
    {
        // Scales whatever speed is current, so it relies on the exit handler to restore the
        // boosted value.
        mHoming.Speed *= mUnderwaterModifier.SpeedScalar;
    }
    
    private void OnWaterExit(OnProjectileWaterExitEvent obj)
    {
        // Resets to the boosted out-of-water speed rather than dividing by the scalar.
        mHoming.Speed = mOriginalProjectileSpeed * SpeedUpMultiplier;
    }
}
