/*
 * Sends this object back to the pose it had at Start when it collides with, or enters a trigger
 * of, a collider on a layer in Mask. Collision and trigger checks are each switched on separately.
 * The hit effect and sound play at the position where the hit happened. The object is then moved
 * back, deactivated and reactivated, and the reset effect and sound play at the start position.
 */
using UnityEngine;

class ResetPositionOnHit : MonoBehaviour
{
    public bool CheckOnCollisionEnter;
    public bool CheckOnTriggerEnter;

    /// <summary>
    /// Only layers in this mask cause a reset.
    /// </summary>
    public LayerMask Mask = 0;

    public GameObject OnHitEffect;
    public SerialisedWwiseID AudioEventHit;

    public GameObject OnResetEffect;
    public SerialisedWwiseID AudioEventReset;

    /// <summary>
    /// Start pose in world space, captured once in Start.
    /// </summary>
    private Vector3 mStartPosition;
    private Quaternion mStartRotation;

    void Start()
    {
        mStartPosition = transform.position;
        mStartRotation = transform.rotation;
    }

    public void OnCollisionEnter(Collision collision)
    {
        if (!CheckOnCollisionEnter)
            return;

        // The collider that was hit is checked, not its attached Rigidbody.
        CheckHit(collision.collider);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (!CheckOnTriggerEnter)
            return;

        CheckHit(other);
    }

    private void CheckHit(Collider col)
    {
        if (Layers.IsInLayerMask(col.gameObject.layer, Mask))
        {
            // Plays before ResetPosition, so the effect appears where the hit happened.
            PlayFX(transform.position, OnHitEffect, AudioEventHit);
            ResetPosition();
        }
    }

    private void ResetPosition()
    {
        transform.position = mStartPosition;
        transform.rotation = mStartRotation;

        // Deactivating and reactivating runs the OnDisable and OnEnable callbacks of this object's
        // components after the move.
        gameObject.SetActive(false);
        gameObject.SetActive(true);

        PlayFX(transform.position, OnResetEffect, AudioEventReset);
    }

    public void PlayFX(Vector3 position, GameObject effectPrefab, SerialisedWwiseID audioEvent)
    {
        if (effectPrefab)
        {
            // The pooled effect is requested inactive, then activated after it has been placed. It
            // uses this object's rotation.
            GameObject o = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(effectPrefab, position, transform.rotation, activate: false).gameObject;
            o.SetActive(true);
        }
        
        // Invalid audio IDs are skipped, so either the effect or the sound may be left unset.
        if (audioEvent.IsValid())
        {
            AudioEngine.PostEvent(audioEvent, gameObject);
        }
    }
}
