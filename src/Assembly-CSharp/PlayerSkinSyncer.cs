/*
 * Copies skin changes made to the player at PlayerIndex onto this object's CharacterSkins. Awake
 * caches the component and subscribes to the pre-applied and post-removed skin events, and
 * OnDestroy unsubscribes them. Each handler returns early unless the event's CharacterSkins is the
 * tracked player's, then applies or removes the same skin locally.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(CharacterSkins))]
public class PlayerSkinSyncer : MonoBehaviour 
{
    public int                  PlayerIndex;

    private CharacterSkins      mCharacterSkins;

// BEGIN MonoBehaviour

    void    Awake()
    {
        mCharacterSkins = this.GetComponentWithAssert<CharacterSkins>();
        
        EventDispatcher<CharacterSkinPreAppliedEvent>.Subscribe(OnCharacterSkinPreAppliedEvent);
        EventDispatcher<CharacterSkinPostRemovedEvent>.Subscribe(OnCharacterSkinPostRemovedEvent);
    }

    void    OnDestroy()
    {
        EventDispatcher<CharacterSkinPreAppliedEvent>.Unsubscribe(OnCharacterSkinPreAppliedEvent);
        EventDispatcher<CharacterSkinPostRemovedEvent>.Unsubscribe(OnCharacterSkinPostRemovedEvent);
    }

// END MonoBehaviour

// BEGIN Events

    private void    OnCharacterSkinPreAppliedEvent(CharacterSkinPreAppliedEvent eventParams)
    {
        // GetPlayer's result is dereferenced directly, so a player must be registered at
        // PlayerIndex whenever a skin event is raised.
        if (eventParams.CharacterSkins != DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(PlayerIndex).MyCharacterSkins)
        {
            return;
        }
        mCharacterSkins.ApplySkin(eventParams.Skin);

    }

    private void    OnCharacterSkinPostRemovedEvent(CharacterSkinPostRemovedEvent eventParams)
    {
        if (eventParams.CharacterSkins != DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(PlayerIndex).MyCharacterSkins)
        {
            return;
        }
        mCharacterSkins.RemoveSkin(eventParams.Skin);
    }

// END PlayerSkinSyncer
}
