/*
 * Snaps the object back to its start pose whenever the component is disabled while its GameObject
 * is still active, or when the player teleports. The reset reactivates the GameObject so children
 * reinitialise, then spawns a pooled effect and posts audio. PreventReset blocks resets until
 * DoReset clears it.
 */
using UnityEngine;

public class ResetPositionAtDistanceFromPlayer : MonoBehaviour, IResettable
{
    public SerialisedWwiseID AudioEventReset;
    public GameObject       OnResetEffect;
    
    private Vector3         mStartPosition;
    private Quaternion      mStartRotation;

    void Start()
    {
        mStartPosition = transform.position;
        mStartRotation = transform.rotation;
        
        // PreventReset brackets the disable so OnDisable's reset is skipped while the component
        // starts switched off.
        PreventReset = true;
        enabled = false;
        PreventReset = false;

        EventDispatcher<PlayerTeleportedEvent>.Subscribe(OnPlayerTeleportedEvent);
    }

    void OnDestroy()
    {
        EventDispatcher<PlayerTeleportedEvent>.Unsubscribe(OnPlayerTeleportedEvent);
    }

    void OnDisable()
    {
        // Disabling during a pause never resets.
        if (Singleton<PauseController>.instance.IsPaused)
           return;

        // Only a disable of this component alone, with the GameObject still active, counts as a
        // reset request.
        if (gameObject.activeInHierarchy)
            ResetPosition();
    }

    private void ResetPosition()
    {
        if (PreventReset)
            return;

        transform.position = mStartPosition;
        transform.rotation = mStartRotation;

        // Cause child objects to initialise themselves if they need to (animators, body controllers etc).
        if (gameObject.activeSelf)
        {
            // Deactivating and reactivating restarts the children's OnDisable and OnEnable logic.
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }

        if (OnResetEffect)
            PlayHitFX(transform.position);
    }

    public void PlayHitFX(Vector3 position)
    {
        if (!DestroyableMonoBehaviourSingleton<GameObjectPooler>.exists)
            return;

        // The pooled effect is spawned at the given position with this object's rotation; audio is
        // posted only if a pooler exists.
        var hitEffect = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(OnResetEffect, position, transform.rotation).gameObject;

        if (AudioEventReset.IsValid())
            AudioEngine.PostEvent(AudioEventReset, gameObject);
    }

    void OnPlayerTeleportedEvent(PlayerTeleportedEvent ev)
    {
        ResetPosition();
    }

    public void DoReset()
    {
        // Clears the flag so later disables and teleports reset again.
        PreventReset = false;
    }

    public bool PreventReset { get; set; }
}
