/*
 * Disables every listed collider whenever this object's dispatcher raises an AttackedEvent; the
 * subscription made in Awake is removed in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisableCollidersOnAttacked : MonoBehaviour
{
    public List<Collider>   Colliders;

    private ObjectEventDispatcher   mObjectEventDispatcher;

    private void Awake()
    {
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mObjectEventDispatcher.Subscribe<AttackedEvent>(OnAttackedEvent);
    }

    private void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<AttackedEvent>(OnAttackedEvent);
    }

    public void OnAttackedEvent(AttackedEvent eventParams)
    {
        ToggleColliders(false);
    }

    /// <summary>
    /// Public so that other code can re-enable the colliders; nothing here turns them back on.
    /// </summary>
    public void ToggleColliders(bool enable)
    {
        for (int index = 0; index < Colliders.Count; ++index)
        {
            Colliders[index].enabled = enable;
        }
    }
}
