/*
 * A thrown shell that spins while it slides along the ground and reverses its spin at walls. It is
 * destroyed after a set number of wall hits. Its DestroySelf component is on only while thrown,
 * and each return to the pool spawns OnDestroyEffect at the shell's last position.
 */
using UnityEngine;

[RequireComponent(typeof(DestroySelf))]
public class ShellThrowablePickup : ThrowablePickup {

    private DestroySelf mDestroySelf;
    public SimpleRotate Rotation;
    public float RotationSpeed;
    public int DestroyAfterWallHits;

    public GameObject OnDestroyEffect;

    WalkingThrowableProjectile mWalkingProjectile;

    /// <summary>
    /// Wall hits since the last reset.
    /// </summary>
    int mNumWallHits = 0;
    protected override void Awake() {
        base.Awake();
        mDestroySelf = this.GetComponentWithAssert<DestroySelf>();

        // The cast requires the projectile to be a WalkingThrowableProjectile.
        mWalkingProjectile = (WalkingThrowableProjectile)Projectile;
        mWalkingProjectile.OnWallBounce += OnWallBounce;

        // All three subscriptions are undone in OnDestroy before the base teardown.
        PoolableGameObject.OnReturnedToPool += OnReturnedToThePool;

        ObjectEventDispatcher.Subscribe<WalkingThrowableProjectile.OnGroundedEvent>(OnGrounded);
    }

    protected override void OnDestroy() {
        mWalkingProjectile.OnWallBounce -= OnWallBounce;
        PoolableGameObject.OnReturnedToPool -= OnReturnedToThePool;
        ObjectEventDispatcher.Unsubscribe<WalkingThrowableProjectile.OnGroundedEvent>(OnGrounded);
        
        base.OnDestroy();
    }

    void OnReturnedToThePool( PoolableGameObject go ) {
        DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject( OnDestroyEffect, transform.position, transform.rotation );
    }

    public override void DoReset() {
        base.DoReset();
        // Stops the spin, straightens the model and disables self-destruction so the pooled shell
        // restarts at rest.
        Rotation.spinspeedz = 0;
        Rotation.enabled = false;
        Rotation.transform.localRotation = Quaternion.identity;
        mNumWallHits = 0;
        mDestroySelf.enabled = false;
    }

    public override void Throw( Vector3 initPos, ProjectileParams pparams, bool reenablePickup = true, bool reenablePhysics = true, bool reenableAnimator = true, bool spin = true) {
        base.Throw( initPos, pparams, reenablePickup, reenablePhysics, spin);
        PickupPromptAnimator.enabled = false;
        Rotation.enabled = false;

        // Self-destruction runs only while thrown; Pickup and DoReset turn it off again.
        mDestroySelf.enabled = true;
    }

    public override void Pickup() {
        base.Pickup();

        Rotation.transform.localRotation = Quaternion.identity;
        Rotation.enabled = false;

        mDestroySelf.enabled = false;
    }

    public override void Drop(Vector3 initPos, bool reenablePickup = true, bool reenablePhysics = true, bool reenableAnimator = true) {
        base.Drop(initPos, reenablePickup, reenablePhysics);
        Rotation.transform.localRotation = Quaternion.identity;

        PickupPromptAnimator.enabled = true;
    }

    void OnWallBounce( RaycastHit wallHit ) {

        if( Rotation.enabled ) {
            // Spin follows the wall normal's x sign; for example, a speed of 360 against a normal
            // x of 1 gives -360.
            Rotation.spinspeedz = RotationSpeed * (wallHit.normal.x) * -1f;
        }

        mNumWallHits++;
        // With DestroyAfterWallHits of 3, the third bounce destroys the shell; a value of 0 or
        // less destroys it on the first.
        if( mNumWallHits >= DestroyAfterWallHits ) {
            Destroy();
        }
    }

    private void OnGrounded(WalkingThrowableProjectile.OnGroundedEvent eventParams)
    {
        // The sign combines the movement direction and the facing direction, so the shell rolls
        // the way it travels.
        Rotation.spinspeedz = RotationSpeed * mWalkingProjectile.MovementDirection.AsScalar() * FacingDirectionAsScalar() * -1f;
        Rotation.enabled = true;
    }
}
