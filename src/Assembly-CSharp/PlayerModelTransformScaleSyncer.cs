/*
 * Mirrors scale modifiers onto this object's ModelTransformScaleOverrider whenever they are added
 * to or removed from the overrider of the player at PlayerIndex. Awake caches the local overrider
 * and subscribes to the global add and remove events, and OnDestroy unsubscribes the same
 * handlers. Each event is filtered by comparing its overrider with the player's, so modifiers
 * raised for any other overrider are ignored.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(ModelTransformScaleOverrider))]
public class PlayerModelTransformScaleSyncer : MonoBehaviour 
{
	/// <summary>
	/// Index into PlayerManager's registered list; a player must be registered at this index before
	/// any scale event arrives, since the lookup result is dereferenced without a check.
	/// </summary>
	public int                          PlayerIndex;

    private ModelTransformScaleOverrider    mModelTransformScaleOverrider;

// BEGIN MonoBehaviour

    void    Awake()
    {
        mModelTransformScaleOverrider = this.GetComponentWithAssert<ModelTransformScaleOverrider>();
        
        EventDispatcher<ModelTransformScaleAddedEvent>.Subscribe(OnModelTransformScaleAddedEvent);
        EventDispatcher<ModelTransformScaleRemovedEvent>.Subscribe(OnModelTransformScaleRemovedEvent);
    }

    void    OnDestroy()
    {
        EventDispatcher<ModelTransformScaleAddedEvent>.Unsubscribe(OnModelTransformScaleAddedEvent);
        EventDispatcher<ModelTransformScaleRemovedEvent>.Unsubscribe(OnModelTransformScaleRemovedEvent);
    }

// END MonoBehaviour

// BEGIN Events

    private void    OnModelTransformScaleAddedEvent(ModelTransformScaleAddedEvent eventParams)
    {
        // Reference comparison: only events raised for the tracked player's overrider are copied.
        if (eventParams.ModelTransformScaleOverrrider != DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(PlayerIndex).MyModelTransformScaleOverrider)
        {
            return;
        }
        mModelTransformScaleOverrider.AddScaleModifier(eventParams.ModelHookID, eventParams.ModelTransformScale);
    }

    private void    OnModelTransformScaleRemovedEvent(ModelTransformScaleRemovedEvent eventParams)
    {
        if (eventParams.ModelTransformScaleOverrrider != DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(PlayerIndex).MyModelTransformScaleOverrider)
        {
            return;
        }
        mModelTransformScaleOverrider.RemoveScaleModifier(eventParams.ModelHookID, eventParams.ModelTransformScale);
    }

// END PlayerModelTransformScaleSyncer
}
