/*
 * Keeps two sets of pickup-collection trigger colliders, one for 2D control and one for 3D. Each
 * PlayerSetControlDimensionsEvent from a parent's dispatcher activates one set's GameObjects and
 * deactivates the other. Awake also asserts that each listed collider carries a
 * PickupCollectTrigger.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class PlayerCollectionTriggers : MonoBehaviour
{
    private ObjectEventDispatcher mObjectEventDispatcher;

    public enum ColliderType
    {
        None = 0,
        YookaHead,
        YookaChest,
        YookaAbdomen,
        YookaLegsUpper,
        YookaBase,
        YookaOverworld
    };

    [System.Serializable]
    public class CollectionTrigger
    {
        public ColliderType ColliderType;

        public Collider Collider;
    }


    /// <summary>
    /// Keeps data serialized under the old field name mapped to the 2D set.
    /// </summary>
    [FormerlySerializedAs("CollectionTriggers")]
    public CollectionTrigger[] CollectionTriggers2D;

    public CollectionTrigger[] CollectionTriggers3D;


    private void Awake()
    {
        foreach (CollectionTrigger eachCollectionTrigger in CollectionTriggers2D)
        {
            // The result is discarded; the call is made only for its assertion.
            eachCollectionTrigger.Collider.GetComponentWithAssert<PickupCollectTrigger>();
        }
        foreach (CollectionTrigger eachCollectionTrigger in CollectionTriggers3D)
        {
            eachCollectionTrigger.Collider.GetComponentWithAssert<PickupCollectTrigger>();
        }

        // Searched in parents, so this component can sit on a child of the object with the
        // dispatcher.
        mObjectEventDispatcher = this.GetComponentInParentWithAssert<ObjectEventDispatcher>();
        mObjectEventDispatcher.Subscribe<PlayerSetControlDimensionsEvent>(OnPlayerSetControlDimensionsEvent);
    }

    private void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<PlayerSetControlDimensionsEvent>(OnPlayerSetControlDimensionsEvent);
    }

    void OnPlayerSetControlDimensionsEvent(PlayerSetControlDimensionsEvent ev)
    {
        // Any value other than Control2D counts as 3D and activates the 3D set.
        bool is2DMode = ev.ControlDimensions == PlayerSetControlDimensionsEvent.DimensionsType.Control2D;

        foreach (CollectionTrigger eachCollectionTrigger in CollectionTriggers2D)
        {
            eachCollectionTrigger.Collider.gameObject.SetActive(is2DMode);
        }
        foreach (CollectionTrigger eachCollectionTrigger in CollectionTriggers3D)
        {
            eachCollectionTrigger.Collider.gameObject.SetActive(!is2DMode);
        }
    }
}
