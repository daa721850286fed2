/// <summary>
/// Fires the inherited trigger delegate with a null object whenever the PoolableGameObject found on
/// this object or a parent is returned to its pool. The handler is subscribed in Awake and removed
/// in OnDestroy, so it lasts for the component's whole life.
/// </summary>
internal class AkTriggerReturnedToPool : AkTriggerBase
{
    PoolableGameObject  mPoolable;

    private void Awake()
    {
        mPoolable = GetComponentInParent<PoolableGameObject>();

        mPoolable.OnReturnedToPool += OnReturnedToPool;
    }

    private void OnDestroy()
    {
        mPoolable.OnReturnedToPool -= OnReturnedToPool;
    }

    public void OnReturnedToPool(PoolableGameObject poolable)
    {
        if(triggerDelegate != null)
        {
            triggerDelegate(null);
        }
    }
}
