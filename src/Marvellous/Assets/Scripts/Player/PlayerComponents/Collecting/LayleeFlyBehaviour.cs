/*
 * Abstract ScriptableObject base for Laylee's flight modes: DetachedLaylee binds each one through
 * Initialise, then forwards its enter, frame, physics, collision, trigger and exit callbacks while
 * that behaviour is installed.
 */
using UnityEngine;

public abstract class LayleeFlyBehaviour : ScriptableObject
{
    public DetachedLaylee Laylee { get; private set; }

    public AK.Wwise.Event EnterWwiseEvent;

    public virtual void Initialise(DetachedLaylee detachedLaylee)
    {
        Laylee = detachedLaylee;
    }

    public virtual void OnEnter()
    {
        // The enter sound is optional; an unassigned Wwise event is skipped rather than played.
        if (EnterWwiseEvent.IsValid())
        {
            Laylee.SoundEffects.PlaySoundEffect((WwiseID)EnterWwiseEvent.ID, false);
        }
    }

    public virtual void OnUpdate(float deltaTime) { }
    public virtual void OnLateUpdate() { }
    public virtual void OnFixedUpdate() { }
    public virtual void OnExit() { }
    public virtual void OnCollisionEnter(Collision collision) { }
    public virtual void OnTriggerEnterEvent(Collider collider, LayleePickupTrigger sender) { }
}
