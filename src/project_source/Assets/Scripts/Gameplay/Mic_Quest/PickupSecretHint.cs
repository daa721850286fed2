/*
 * Shows a hint object tied to a pickup while the hint is active and the pickup is uncollected. In
 * Awake it detaches itself from its parent. It hides when the pickup is collected and re-evaluates
 * its visibility after the pickup's reset event.
 */
using UnityEngine;

public class PickupSecretHint : SecretHint
{
    public BasePickup Pickup;
    public AK.Wwise.Event AKStopEvent;

    [SerializeField] private Vector3 mLossyScale;

    private void OnValidate()
    {
        // Records the world scale in the editor so Awake can reapply it after unparenting, keeping
        // the size the object had under its parent.
        mLossyScale = transform.lossyScale;
    }

    protected override void Awake()
    {
        base.Awake();

        transform.SetParent(null);
        transform.localScale = mLossyScale;

        Pickup.OnPickupCollected += OnPickupCollected;
        Pickup.GetComponentWithAssert<ObjectEventDispatcher>().Subscribe<PostObjectResetEvent>(OnPickupReset);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Pickup)
        {
            Pickup.OnPickupCollected -= OnPickupCollected;
            Pickup.GetComponentWithAssert<ObjectEventDispatcher>().Unsubscribe<PostObjectResetEvent>(OnPickupReset);
        }
    }

    public override void Activate()
    {
        base.Activate();
        gameObject.SetActive(!Pickup.HasBeenCollected);
    }

    public override void Deactivate()
    {
        // This sound effect needs to be stopped because the object doesn't really despawn when it gets into inventory.
        AKStopEvent.Post(gameObject);

        base.Deactivate();
    }

    private void OnPickupCollected(BasePickup pickup, PlayerLogic player)
    {
        gameObject.SetActive(false);
    }

    private void OnPickupReset(PostObjectResetEvent eventParams)
    {
        // After a reset the hint returns only if it is still active and the pickup is uncollected.
        gameObject.SetActive(!Pickup.HasBeenCollected && Active);
    }
}
