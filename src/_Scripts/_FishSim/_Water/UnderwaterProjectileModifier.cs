using UnityEngine;

/// <summary>
/// Shared data-less instances are dispatched through the projectile's ObjectEventDispatcher.
/// </summary>
public class OnProjectileWaterEnterEvent : EventParams
{
    public static OnProjectileWaterEnterEvent Default = new OnProjectileWaterEnterEvent();
}

public class OnProjectileWaterExitEvent : EventParams
{
    public static OnProjectileWaterExitEvent Default = new OnProjectileWaterExitEvent();
}

/// <summary>
/// Use this for any projectiles that are being fired above water (but travel through it), and will be affected when they enter it.
/// Checks to see when the projectile has entered water and applies alterations to
/// probably also want to add a tag or get a specific component that activates / alters something when it enters and exits
/// the water.
/// 
/// The projectile will keep its non underwater params, so on re enable it will not try to re map its relative transform that
/// may have been altered from underwater params.
/// 
/// </summary>
public class UnderwaterProjectileModifier : MonoBehaviour, IResettable
{
    public ObjectEventDispatcher ObjEventDispatcher;

    public float GravityScalar;

    /// <summary>
    /// The direction of the projectile altered, with respect to its previous params (which may have come from the character firing it)
    /// </summary>
    public float DirectionScalar;

    /// <summary>
    /// The direction that the projectile will travel in, we add this incase we want it to travel in a new direction rather than just
    /// altering its old direction, i.e. so the direction will go in Vector3.up to depress its fall after gravity.
    /// </summary>
    public Vector3 DirectionAddition;

    public float SpeedScalar;

    public bool ApplyToProjectile = true;

    public GameObject InWaterDestroyFX;
    public GameObject WaterSplashFX;

    Projectile mProjectile;
    DestroyOnHit mDestroyOnHit;
    DestroySelfAttacker mDestroySelfAttacker;
    DestroySelfAttackable mDestroySelfAttackable;

    GameObject mOutWaterDestroyFX;

    /// <summary>
    /// Keeps the water state while the component is disabled, so OnEnable can reapply the
    /// underwater config.
    /// </summary>
    public bool IsInWater { get; private set; }
    public float OutWaterSpeed { get; private set; }
    public float OutWaterGravity { get; private set; }

    private void Awake()
    {
        mProjectile = this.GetComponentInParentWithAssert<Projectile>();
        mDestroyOnHit = GetComponentInParent<DestroyOnHit>();
        mDestroySelfAttacker = GetComponentInParent<DestroySelfAttacker>();
        mDestroySelfAttackable = GetComponentInParent<DestroySelfAttackable>();
        // The out-of-water hit effect is captured once, before any underwater swap, and RestoreFX
        // always returns to it.
        mOutWaterDestroyFX = mProjectile.OnHitEffect;

        if(!ObjEventDispatcher)
        {
            ObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        }
    }

    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        //For some reason we need to override the initial gravity so that it plays nice with FireFromOtherCharacter.
        //Basically, and it's not ideal, but this has to be the first component to activate.
        OutWaterGravity = mProjectile.Params.Gravity;
        OutWaterSpeed = mProjectile.Params.Speed;

        // Out-of-water speed and gravity are recaptured on every enable. A projectile re-enabled
        // inside water then gets the underwater config at its current height.
        if (IsInWater)
        {
            OnWaterEnter(transform.position.y);
        }
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
            return;

        // Params and effects are reverted, but IsInWater stays true so the next enable reapplies
        // them.
        if (IsInWater)
        {
            OnWaterExit();
        }
    }

    /// <summary>
    /// The scalars apply to the current params, so a second call compounds them. For example,
    /// gravity 10 with GravityScalar 0.5 gives 5, and calling again gives 2.5.
    /// </summary>
    public void SetUnderwaterConfig()
    {
        ProjectileParams newParams = new ProjectileParams()
        {
            Gravity = mProjectile.Params.Gravity * GravityScalar,
            InitialDirection = ( (transform.forward * DirectionScalar) + DirectionAddition).normalized,
            Speed = mProjectile.Params.Speed * SpeedScalar
        };

        mProjectile.InitProjectile(transform.position, newParams);

        mProjectile.OnHitEffect = InWaterDestroyFX;

        if (mDestroyOnHit)
        {
            mDestroyOnHit.OnDestroyEffect = InWaterDestroyFX;
        }
        if (mDestroySelfAttacker)
        {
            mDestroySelfAttacker.DestroyEffectPrefab = InWaterDestroyFX;
        }
        if (mDestroySelfAttackable)
        {
            mDestroySelfAttackable.DestroyEffectPrefab = InWaterDestroyFX;
        }
    }

    /// <summary>
    /// Direction resets to transform.forward rather than the fired direction. Only Params is set
    /// here, so DoReset leaves the projectile unreinitialised.
    /// </summary>
    void RevertProjectileParams()
    {
        ProjectileParams params_ = new ProjectileParams()
        {
            Gravity = OutWaterGravity,
            InitialDirection = transform.forward,
            Speed = OutWaterSpeed
        };
        mProjectile.Params = params_;
    }

    void SetOutOfWaterConfig()
    {
        RevertProjectileParams();

        // Reinitialising from the current position restarts the trajectory at the exit point.
        mProjectile.InitProjectile(transform.position, mProjectile.Params);

        RestoreFX();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (IsInWater)//don't do properly nested triggers - handled below!
            return;

       // The water surface is taken as the top of the water collider's bounds.
       if (other.gameObject.layer == Layers.LayerWater.ID)
       {
            // The state is recorded even while inactive, so OnEnable can apply the config later.
            if(isActiveAndEnabled)
            {
                OnWaterEnter(other.bounds.center.y + other.bounds.extents.y);
            }

            IsInWater = true;
        }
    }

    void OnWaterEnter(float waterY)
    {
        if (ApplyToProjectile)
        {
            SetUnderwaterConfig();
        }

        Vector3 pos = transform.position;
        pos.y = waterY;

        if (WaterSplashFX)
        {
            DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(WaterSplashFX, pos, Quaternion.identity);
        }

        ObjEventDispatcher.Dispatch<OnProjectileWaterEnterEvent>(OnProjectileWaterEnterEvent.Default);
    }

    private void OnTriggerExit(Collider other)
    {
        if (!IsInWater)
            return;

        if (other.gameObject.layer == Layers.LayerWater.ID)
        {
            var pos = transform.position;

            // Leaving through a side or the bottom, below the surface, keeps the projectile in
            // water.
            if(pos.y < (other.bounds.center.y + other.bounds.extents.y) )
            {
                return;
            }

            if(isActiveAndEnabled)
            {
                OnWaterExit();
            }
            IsInWater = false;
        }
    }

    void OnWaterExit()
    {
        if (ApplyToProjectile)
        {
            SetOutOfWaterConfig();
        }

        // When called from OnDisable, this is false. The config is then reverted without a splash
        // or an exit event.
        if(isActiveAndEnabled)
        {
            if (WaterSplashFX)
            {
                DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(WaterSplashFX, transform.position, Quaternion.identity);
            }

            ObjEventDispatcher.Dispatch<OnProjectileWaterExitEvent>(OnProjectileWaterExitEvent.Default);
        }
    }

    /// <summary>
    /// Unlike a normal exit, reset reverts the params without reinitialising or spawning effects.
    /// </summary>
    public void DoReset()
    {
        if (IsInWater)
        {
            if (ApplyToProjectile)
            {
                RevertProjectileParams();
            }
            RestoreFX();
            IsInWater = false;
        }
    }

    void RestoreFX()
    {
        mProjectile.OnHitEffect = mOutWaterDestroyFX;

        if (mDestroyOnHit)
        {
            mDestroyOnHit.OnDestroyEffect = mOutWaterDestroyFX;
        }
        if (mDestroySelfAttacker)
        {
            mDestroySelfAttacker.DestroyEffectPrefab = mOutWaterDestroyFX;
        }
        if (mDestroySelfAttackable)
        {
            mDestroySelfAttackable.DestroyEffectPrefab = mOutWaterDestroyFX;
        }
    }
}
