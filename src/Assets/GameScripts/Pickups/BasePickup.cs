/*
 * Drives a collectible that shows either a Static visual or an optional physics-driven Dynamic
 * object, and reacts when one of its child collect triggers is entered by a collider carrying a
 * PickupCollectTrigger. Start decides visibility through DoSpawn and CheckSpawn, then registers
 * with the PickupManager, and OnDestroy unregisters. Collect sets HasBeenCollected, plays pooled
 * FX at the active visual, posts audio unless another component has claimed it, raises
 * OnPickupCollected and may deactivate the object. ResetPickup and DoReset restore the parent and
 * position captured on the last unpaused OnEnable and return to the Static state with gravity off.
 */
using System;
using UnityEngine;
using Briveria;
using UnityEngine.Serialization;

[RequireComponent(typeof(PickupData))]
[RequireComponent(typeof(ObjectReset))]
[RequireComponent(typeof(ResetOnEnable))]
public class BasePickup : MonoBehaviour, ITriggerEventReceiver<BasePickupCollectTriggerEventSender, BasePickup>, IResettable
{
    /// <summary>
    /// Awake sets this to true only when no PoolableGameObject is attached, and
    /// RegisterPreventSpawn clears it.
    /// </summary>
    public bool Restorable { get; private set; }

    /// <summary>
    /// Static must be assigned, because EnablePhysics, DoReset and PlayFX (when Dynamic is absent)
    /// use it without a null check.
    /// </summary>
    public GameObject Static;
    /// <summary>
    /// Dynamic is optional, but when set it needs a Rigidbody, which Awake reads without a check.
    /// EnablePhysics shows it in place of Static.
    /// </summary>
    public GameObject Dynamic;
    [FormerlySerializedAs("effect")]
    public GameObject CollectFX;
    public string AkEventName;

    /// <summary>
    /// Collect raises this after the collect audio and before the object may be deactivated.
    /// </summary>
    public Action<BasePickup, PlayerLogic> OnPickupCollected;
    public GameObject SpawnAsRewardFX;
    public GameObject DespawnFX;

    /// <summary>
    /// This object can also carry the AudioPhysicsTracker that EnableGravity switches along with
    /// it.
    /// </summary>
    [Tooltip("A world only collider to be enabled when gravity is enabled")]
    public Collider WorldCollision;
    [Tooltip("Drag assigned to the rigidbody when gravity is enabled")]
    public float GravityDrag;
    public Action<BasePickup> OnAttractedByMagnetCallback;

    /// <summary>
    /// Collect sets this, and DoReset clears it unless RememberHasBeenCollected is set. It is not
    /// saved with the scene, so a new instance starts false.
    /// </summary>
    [NonSerialized] public bool HasBeenCollected;
    public bool RememberHasBeenCollected;

    private PickupData mPickupData;

	public PickupData PickupData
	{
		get {
            // The component is fetched lazily so the property still works when read before this
            // component's Awake has run.
            if (mPickupData == null)
            {
                mPickupData = this.GetComponentWithAssert<PickupData>();
            }

            return mPickupData; }
	}

    /// <summary>
    /// When this is true, Collect deactivates the whole object. Subclasses return false to keep it
    /// active.
    /// </summary>
    protected virtual bool DisableOnCollect { get { return true; } }

    public Rigidbody Rigidbody { get; private set; }

    private Vector3 mStartPosition;
    private float mStartDrag;
    private Transform mStartParent;

    private BasePickupCollectTriggerEventSender[] mCollectTriggerEventSender;
    /// <summary>
    /// When this is true, Collect skips posting AkEventName so another component can play its own
    /// collect sound.
    /// </summary>
    private bool mExternalHandleCollectAkEvent;

    private AudioPhysicsTracker mAudioPhysicsTracker;

    /// <summary>
    /// The base GetCollectionStatus returns NotSpawned, so this is true unless a subclass overrides
    /// one of the two methods.
    /// </summary>
    public virtual bool CheckSpawn()
	{
        return GetCollectionStatus() != Savegame.CollectionStatus.Collected;
    }

    protected virtual void Awake()
    {
        // The results are discarded; these calls only assert that the required components are
        // present.
        this.GetComponentWithAssert<ObjectReset>();
        this.GetComponentWithAssert<ResetOnEnable>();

        // includeInactive also gathers triggers under inactive children, such as the Dynamic
        // object, so DisableCollect and EnableCollect reach all of them.
        mCollectTriggerEventSender = this.GetComponentsInChildrenWithAssert<BasePickupCollectTriggerEventSender>(includeInactive: true);

        mPickupData = this.GetComponentWithAssert<PickupData>();

        // Poolable pickups don't work when reset - so exclude restoring position on them
        Restorable = !GetComponent<PoolableGameObject>();

        if (Dynamic)
        {
            Rigidbody = Dynamic.GetComponent<Rigidbody>();
            mStartDrag = Rigidbody.drag;
            if (WorldCollision)
            {
                mAudioPhysicsTracker = WorldCollision.GetComponent<AudioPhysicsTracker>();
            }

            // Activating and then deactivating Dynamic lets its components run their activation
            // callbacks now, while it stays hidden until EnablePhysics.
            Dynamic.SetActive(true);
            Dynamic.SetActive(false);
        }
    }

    protected virtual void OnEnable()
    {
        // An enable caused by pausing must not overwrite the captured start position.
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        SetStartPosition();
    }

    protected virtual void Start()
    {
        // DoSpawn may deactivate the object here, but registration below still runs because Start
        // carries on past it.
        DoSpawn();

        RegisterWithPickupManager();
    }

    protected virtual void OnDestroy()
    {
        UnregisterFromPickupManager();
    }

    public virtual Savegame.CollectionStatus GetCollectionStatus()
    {
        return Savegame.CollectionStatus.NotSpawned;
    }

    private void SetStartPosition()
    {
        mStartParent = transform.parent;
        // A local position is stored when the pickup has a parent and a world position otherwise.
        // ResetPickup applies it the same way.
        mStartPosition = !mStartParent ? transform.position : transform.localPosition;
    }

    public virtual void ResetPickup()
    {
        // Reparenting first makes the stored local position relative to the original parent again,
        // which undoes the detach in OnAttractedByMagnet.
        transform.SetParent(mStartParent);
        if (mStartParent)
        {
            transform.localPosition = mStartPosition;
        }
        else
        {
            transform.position = mStartPosition;
        }

        DoReset();
    }

    public virtual void DoSpawn()
    {
        this.gameObject.SetActive(CheckSpawn());
    }

    public void Despawn()
    {
        // The FX plays only on an actual deactivation, so repeated calls do not spawn it again.
        if (this.gameObject.activeSelf)
        {
            gameObject.SetActive(false);

            PlayFX(DespawnFX);
        }
    }

    public void OnAttractedByMagnet()
    {
        // The pickup detaches while keeping its world position, so it no longer moves with its
        // former parent.
        transform.SetParent(null, true);

        if (OnAttractedByMagnetCallback != null)
        {
            OnAttractedByMagnetCallback(this);
        }
    }

    public void EnableGravity(bool enableGravity)
    {
        if (WorldCollision)
        {
            WorldCollision.gameObject.SetActive(enableGravity);
        }

        // Only turning gravity on swaps in Dynamic. Turning it off leaves visibility to DoReset.
        if (enableGravity)
        {
            EnablePhysics();
        }

        // This needs Rigidbody, so Dynamic must exist. With true: gravity on, not kinematic, drag
        // set to GravityDrag. With false: kinematic, and drag goes back to the value captured in
        // Awake.
        Rigidbody.useGravity = enableGravity;
        Rigidbody.isKinematic = !enableGravity;
        Rigidbody.drag = !enableGravity ? mStartDrag : GravityDrag;
        if (mAudioPhysicsTracker)
        {
            mAudioPhysicsTracker.enabled = enableGravity;
        }
    }

    public virtual void SpawnAsReward()
    {
        PlayFX(SpawnAsRewardFX);
        EnablePhysics();
    }

    protected virtual void PlayFX(GameObject effect)
    {
        if (effect != null)
        {
            // The effect spawns at Dynamic whenever Dynamic is assigned, even while it is hidden,
            // and at Static otherwise.
            var spot = !Dynamic ? Static.transform : Dynamic.transform;
            PoolableGameObject newEffect = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(effect, spot.position, spot.rotation);
        }
    }

    /// <summary>
    /// This only swaps which visual is shown; gravity stays as EnableGravity last set it.
    /// </summary>
    public virtual void EnablePhysics()
    {
        if (Dynamic != null)
        {
            Dynamic.SetActive(true);
            Static.SetActive(false);
        }
    }

    public virtual void Collect(PlayerLogic player)
    {
        HasBeenCollected = true;

        PlayFX(CollectFX);

        // The collect sound is skipped when an external handler is registered or no event name is
        // set.
        if (!mExternalHandleCollectAkEvent && !string.IsNullOrEmpty(AkEventName))
        {
            PlayCollectAudio(AkEventName, player.gameObject);
        }

        if (OnPickupCollected != null)
        {
            OnPickupCollected(this, player);
        }

        if (DisableOnCollect)
        {
            gameObject.SetActive(false);
        }

        // The PickupManager is told about the collection only in 2D scenes.
        if (DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
        {
            DestroyableMonoBehaviourSingleton<PickupManager>.instance.OnPickupCollected(this);
        }
    }

    public void PlayCollectAudio(string akEventName, GameObject akGameObj)
    {
        AudioEngine.PostEvent((WwiseID)akEventName, akGameObj);
    }

    public void PlayCollectAudio(AK.Wwise.Event akEvent, GameObject akGameObj)
    {
        akEvent.Post(akGameObj);
    }

    public void RegisterExternalHandleCollectAkEvent()
    {
        mExternalHandleCollectAkEvent = true;
    }

    public void UnregisterExternalHandleCollectAkEvent()
    {
        mExternalHandleCollectAkEvent = false;
    }

    public virtual void RegisterWithPickupManager()
    {
        DestroyableMonoBehaviourSingleton<PickupManager>.instance.RegisterPickup(this);
    }

    public virtual void UnregisterFromPickupManager()
    {
        if (DestroyableMonoBehaviourSingleton<PickupManager>.exists)
        {
            DestroyableMonoBehaviourSingleton<PickupManager>.instance.UnregisterPickup(this);
        }
    }

    public void RegisterPreventSpawn()
    {
        Restorable = false;
    }

    public void DisableCollect()
    {
        // Disabled trigger colliders raise no trigger events, so collection through these senders
        // stops.
        for (int i = 0; i < mCollectTriggerEventSender.Length; i++)
        {
            mCollectTriggerEventSender[i].Collider.enabled = false;
        }
    }

    public void EnableCollect()
    {
        for (int i = 0; i < mCollectTriggerEventSender.Length; i++)
        {
            mCollectTriggerEventSender[i].Collider.enabled = true;
        }
    }

    public virtual void OnTriggerEnterEvent(Collider collider, BasePickupCollectTriggerEventSender sender)
    {
        // Only colliders carrying a PickupCollectTrigger collect the pickup, and the collecting
        // player comes from that trigger.
        var trigger = collider.GetComponent<PickupCollectTrigger>();
        if (!trigger)
        {
            return;
        }

        Collect(trigger.PlayerLogic);
    }

    public virtual void OnTriggerExitEvent(Collider collider, BasePickupCollectTriggerEventSender sender)
    {
    }

    public void DoReset()
    {
        // HasBeenCollected survives the reset when RememberHasBeenCollected is set.
        if (!RememberHasBeenCollected)
        {
            HasBeenCollected = false;
        }

        if (Dynamic != null)
        {
            Dynamic.SetActive(false);
            // Rigidbody is only set when Dynamic existed in Awake. EnableGravity(false) restores
            // kinematic mode and the start drag.
            if (Rigidbody)
            {
                EnableGravity(false);
            }

            // Dynamic returns to the pickup's origin so the next EnablePhysics starts from there.
            Dynamic.transform.localPosition = Vector3.zero;
            Dynamic.transform.localRotation = Quaternion.identity;
        }

        // Static is shown again on every reset, whether or not Dynamic exists.
        Static.SetActive(true);
    }
}
