/*
 * Ends a throwable when its ObjectFlash finishes the chosen flash stage, running the projectile's
 * stop sequence. If a player holds it at that moment, the holder is made to drop it in place and
 * an optional attack is spawned there. The holder is tracked from pick-up and release events on
 * this object's own dispatcher, so mPlayerThrow is non-null only between those two events.
 */
using UnityEngine;

public class ThrowablePickupTimedDestroyer : MonoBehaviour 
{
    /// <summary>
    /// Chooses which ObjectFlash callback triggers destruction.
    /// </summary>
    public enum ObjectFlashEvents
    {
        FlashInComplete,
        FlashOutComplete
    }

    public ObjectFlash ObjectFlash;
    public ObjectFlashEvents FlashDestroyEvent;

    public GameObject DestroyWhileHeldAttack;

    private ThrowableProjectile mThrowableProjectile;

    private ObjectEventDispatcher mObjectEventDispatcher;
    private PlayerThrow mPlayerThrow;

    void Awake()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mThrowableProjectile = this.GetComponentWithAssert<ThrowableProjectile>();

        if (ObjectFlash)
        {
            // Exactly one flash callback is hooked, and OnDestroy removes the same one.
            switch (FlashDestroyEvent)
            {
                case ObjectFlashEvents.FlashInComplete:
                    ObjectFlash.OnFlashInComplete += DestroyPickup;
                    break;
                case ObjectFlashEvents.FlashOutComplete:
                    ObjectFlash.OnFlashOutComplete += DestroyPickup;
                    break;
            }
        }

        mObjectEventDispatcher.Subscribe<PlayerPickedUpItemEvent>(OnPlayerPickedUpItemEvent);
        mObjectEventDispatcher.Subscribe<PlayerReleasedItemEvent>(OnPlayerReleasedItemEvent);
    }

    void OnDestroy()
    {
        if (ObjectFlash)
        {
            switch (FlashDestroyEvent)
            {
                case ObjectFlashEvents.FlashInComplete:
                    ObjectFlash.OnFlashInComplete -= DestroyPickup;
                    break;
                case ObjectFlashEvents.FlashOutComplete:
                    ObjectFlash.OnFlashOutComplete -= DestroyPickup;
                    break;
            }
        }

        mObjectEventDispatcher.Unsubscribe<PlayerPickedUpItemEvent>(OnPlayerPickedUpItemEvent);
        mObjectEventDispatcher.Unsubscribe<PlayerReleasedItemEvent>(OnPlayerReleasedItemEvent);
    }

    void DestroyPickup()
    {
        if (mPlayerThrow)
        {
            // Makes the holder let go at the current position before the throwable is stopped.
            mPlayerThrow.DropRetainPosition();

            if (DestroyWhileHeldAttack)
            {
                GameObject pem = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(DestroyWhileHeldAttack, transform.position, transform.rotation).gameObject;
                Attack attackObj = pem.GetComponentInChildrenWithAssert<Attack>(false);
                // Stopped then started so the pooled attack restarts rather than continues.
                attackObj.StopAttack();
                attackObj.StartAttack();
            }
        }

        // Runs on the CoroutineHelper singleton, so the stop sequence carries on even if this
        // object is deactivated.
        MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(mThrowableProjectile.BeginStopThrowable(transform.position));
    }

    void OnPlayerPickedUpItemEvent(PlayerPickedUpItemEvent eventParams)
    {
        mPlayerThrow = eventParams.PlayerThrow;
    }

    void OnPlayerReleasedItemEvent(PlayerReleasedItemEvent eventParams)
    {
        mPlayerThrow = null;
    }
}
