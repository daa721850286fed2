/*
 * Makes a pooled charge that stays kinematic until it is dropped or thrown, then falls as a
 * projectile. Once it enters water, it drifts side to side and explodes after its lifetime. Drop
 * and ThrowTo switch on physics, the projectile and the underwater modifier, and store the
 * lifetime. The water-enter event from ObjectEventDispatcher starts the drift and the countdown.
 * The countdown tweens a material value over the same time, then spawns the explosion attack and
 * effect from the pool and destroys the charge through its Destroy component.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Projectile))]
[RequireComponent(typeof(Attacker))]
[RequireComponent(typeof(Destroy))]
public class FloaterDepthCharge : MonoBehaviour
{
    public float UnderwaterGravityScalar = 0.5f;
    public float UnderwaterOscilationFrequency = 1f;
    public float UnderwaterSpeed;

    public GameObject ExplosionAttack;
    public GameObject ExplosionFX;
    public float UnderwaterOscilationScale;

    private Projectile mProjectile;
    private Rigidbody mRigidbody;
    private RigidbodyMover mRigidbodyMover;

    private Destroy mDestroy;
    private float mLifeTime;
    private UnderwaterProjectileModifier mUnderwaterModifier;
    private ObjectEventDispatcher mObjEventDispatcher;

    private TweenRendererMaterialFloat mTweenMaterialFloat;

    private EventDispatcher<OnProjectileWaterEnterEvent>.EventCallback mOnWaterEnter;

    public bool IsInWater { get { return mUnderwaterModifier.IsInWater; } }

    void Awake()
    {
        mOnWaterEnter = new EventDispatcher<OnProjectileWaterEnterEvent>.EventCallback(this.OnWaterEnter);

        mDestroy = this.GetComponentWithAssert<Destroy>();
        mRigidbody = this.GetComponentWithAssert<Rigidbody>();
        mProjectile = this.GetComponentWithAssert<Projectile>();
        mRigidbodyMover = this.GetComponentWithAssert<RigidbodyMover>();
        mObjEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mUnderwaterModifier = this.GetComponentWithAssert<UnderwaterProjectileModifier>();
        mTweenMaterialFloat = this.GetComponentInChildrenWithAssert<TweenRendererMaterialFloat>();
    }

    void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Each enable resets the charge to an inert, kinematic state, so a reused pooled charge
        // starts out held again.
        mProjectile.enabled = false;
        mRigidbody.isKinematic = true;
        mUnderwaterModifier.enabled = false;
        mObjEventDispatcher.Subscribe<OnProjectileWaterEnterEvent>(mOnWaterEnter);
    }

    void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Unsubscribing here pairs with the subscribe in OnEnable, so repeated pool reuse adds no
        // duplicate callbacks.
        StopAllCoroutines();
        mObjEventDispatcher.Unsubscribe<OnProjectileWaterEnterEvent>(mOnWaterEnter);
    }

    public void ThrowTo(Vector3 position, float angle, float lifeTime)
    {
        mRigidbody.isKinematic = false;
        // The angle arrives in degrees and is converted to radians for the ballistic solve from
        // the current position to the target.
        var launchVelocity = ProjectileUtils.GetInitialVelocity2D(transform.position, position, Physics.gravity.y, Mathf.Deg2Rad * angle);
        // Gravity is passed as a positive magnitude, e.g. 9.81 for a world gravity of -9.81.
        ProjectileParams projectileParams = new ProjectileParams()
        {
            Gravity = -Physics.gravity.y,
            InitialDirection = launchVelocity,
            Speed = 1f
        };
        mProjectile.enabled = true;
        mProjectile.InitProjectile(transform.position, projectileParams);
        // The lifetime only starts counting once the charge enters water.
        mLifeTime = lifeTime;
        mUnderwaterModifier.enabled = true;
    }

    private System.Collections.IEnumerator DelayExplosion(float time)
    {
        // The material tween runs for the same time as the explosion delay.
        mTweenMaterialFloat.Params.Duration = time;
        mTweenMaterialFloat.DoReset();
        mTweenMaterialFloat.enabled = true;

        yield return Yielders.Seconds(time);
        Explode();
    }

    private void Explode()
    {
        DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(ExplosionAttack, transform.position, Quaternion.identity);
        DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(ExplosionFX, transform.position, Quaternion.identity);
        mDestroy.DestroyObject();
    }

    public void Drop(float lifeTime)
    {
        mRigidbody.isKinematic = false;
        mProjectile.enabled = true;
        ProjectileParams projectileParams = new ProjectileParams()
        {
            Gravity = -Physics.gravity.y,
            InitialDirection = Vector3.up,
            Speed = 1f
        };
        // Unlike ThrowTo, these params are assigned directly without InitProjectile, with an
        // upward initial direction.
        mProjectile.Params = projectileParams;
        mLifeTime = lifeTime;
        mUnderwaterModifier.enabled = true;
    }

    private void OnWaterEnter(OnProjectileWaterEnterEvent obj)
    {
        StartWaterLifetime(mLifeTime);
    }

    private void StartWaterLifetime(float lifetime)
    {
        // Random.Range with ints gives a seed from 0 to 9999, so charges dropped together drift
        // out of phase.
        StartCoroutine(UnderwaterOscilationRoutine(Random.Range(0, 10000)));
        StartCoroutine(DelayExplosion(lifetime));
    }

    private System.Collections.IEnumerator UnderwaterOscilationRoutine(float oscilationSeed)
    {
        while (gameObject.activeSelf)
        {
            // Each physics step shifts x by cos((seed + time since level load) × frequency) ×
            // scale, so the offset swings between -scale and +scale.
            var xMovement = Mathf.Cos((oscilationSeed + Time.timeSinceLevelLoad) * UnderwaterOscilationFrequency);
            var displacement = xMovement * Vector3.right * UnderwaterOscilationScale;
            mRigidbodyMover.AddToPosition(displacement);
            yield return Yielders.FixedUpdate;

        }
    }
}
