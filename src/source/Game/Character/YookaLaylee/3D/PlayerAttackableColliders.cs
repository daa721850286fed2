/*
 * Holds a list of attackable colliders tagged by body part and lets any one part be turned on or
 * off. Start turns every listed collider on and then turns the base off. Grounding events from the
 * assigned ObjectEventDispatcher then switch the base collider on when landing and off when
 * leaving the ground.
 */
using UnityEngine;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class PlayerAttackableColliders : MonoBehaviour
{
    public enum ColliderType
    {
        None = 0,
        YookaHead,
        YookaChest,
        YookaAbdomen,
        YookaLegsUpper,
        YookaBase
    };

    [System.Serializable]
    public struct ColliderItem
    {
        public ColliderType ColliderType;
        public AttackableCollider AttackableCollider;
    }

    public DevBool IsLoggingEnabled = null;

    /// <summary>
    /// Order matters: SetEnable acts only on the first entry of a given type.
    /// </summary>
    public List<ColliderItem> AttackableColliders;

    public ObjectEventDispatcher ObjectEventDispatcher;


    void Awake()
    {
        // Subscribed in Awake and matched by Unsubscribe in OnDestroy; the dispatcher must be
        // assigned before Awake.
        ObjectEventDispatcher.Subscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
        ObjectEventDispatcher.Subscribe<ExitGroundedEvent>(OnExitGroundedEvent);
    }


    void Start()
    {
        for (int i = 0; i < AttackableColliders.Count; ++i)
        {
            Collider attackableCollider = AttackableColliders[i].AttackableCollider.GetCollider();
            attackableCollider.enabled = true;
        }

        // This is required to presently ensure the ground pound doesn't fire when in air
        // Disables the ground pound collider when the player is in the air
        SetEnable(ColliderType.YookaBase, false);
    }


    void OnDestroy()
    {
        ObjectEventDispatcher.Unsubscribe<EnterGroundedEvent>(OnEnterGroundedEvent);
        ObjectEventDispatcher.Unsubscribe<ExitGroundedEvent>(OnExitGroundedEvent);
    }


    // Allows an attackable collider to be enabled/disabled on demand
    public void SetEnable(ColliderType colliderType, bool onOff)
    {
        // Stops at the first entry of the matching type, so later duplicates are left alone; a
        // type not in the list does nothing.
        for (int i = 0; i < AttackableColliders.Count; ++i)
        {
            ColliderItem eachItem = AttackableColliders[i];
            if (eachItem.ColliderType == colliderType)
            {
                Collider attackableCollider = AttackableColliders[i].AttackableCollider.GetCollider();
                attackableCollider.enabled = onOff;
                return;
            }
        }
    }

    private void OnEnterGroundedEvent(EnterGroundedEvent eventParams)
    {
        SetEnable(ColliderType.YookaBase, true);
    }

    private void OnExitGroundedEvent(ExitGroundedEvent eventParams)
    {
        SetEnable(ColliderType.YookaBase, false);
    }
}
