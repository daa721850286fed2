/*
 * Drives a strength-test target that reacts to the player, can be knocked down and drops a pickup.
 * The alert area enables the component and tracks the entering rigidbody. Update then picks scared
 * or laughing by that body's height. When Health is depleted, the body turns dynamic and a floor
 * trigger is armed; the floor hit spawns the pickup and starts the timer that hides the object. A
 * defeat is saved only when the level end sequence starts, and a saved defeat skips straight to
 * the hidden state.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class StrengthTest : MonoBehaviour,
    ITriggerEventReceiver<StrengthTestAlertArea, StrengthTest>,
    ITriggerEventReceiver<StrengthTestHitFloorTrigger, StrengthTest>,
    IResettable
{
    private static readonly int AnimatorStateDefaultIdleHash = Animator.StringToHash( "DefaultIdle" );
    private static readonly int AnimatorStateHitFloorHash = Animator.StringToHash( "HitFloor" );
    private static readonly int AnimatorStateHitHash = Animator.StringToHash( "Hit" );
    private static readonly int AnimatorBoolLaughHash = Animator.StringToHash( "Laugh" );
    private static readonly int AnimatorBoolScaredHash = Animator.StringToHash( "Scared" );

    private enum State
    {
        Idle, Scared, Laughing
    }

    public BasePickup PickupPrefab;
    public PickupData PickupData;
    public Collider HitPointCollider;
    public Collider HitFloorCollider;
    public Animator Animator;
    private Health mHealth;

    public SecretHintDetectionTrigger SecretHintDetectionTrigger;

    private ObjectEventDispatcher mObjectEventDispatcher;

    private Rigidbody mRigidbody;
    private Rigidbody mTarget;
    /// <summary>
    /// Idle is set only here and by reset, so it differs from both live states and forces the
    /// animator bools to be set on the next Update.
    /// </summary>
    private State mState = State.Idle;
    private bool mIsKilled;
    private BasePickup mPickup;
    private Timer mDestroyTimer = new Timer{ TimeLimit = 1.0f };

    private void Awake()
    {
        mHealth = this.GetComponentWithAssert<Health>();
        mObjectEventDispatcher = this.GetComponentWithAssert<ObjectEventDispatcher>();
        mObjectEventDispatcher.Subscribe<HealthDepletedEvent>( OnHealthDepletedEvent );
        mRigidbody = this.GetComponentWithAssert<Rigidbody>();
        // The pickup is created once, parked hidden under the PickupData transform and reused
        // across resets.
        mPickup = Instantiate( PickupPrefab, PickupData.transform ) as BasePickup;
        mPickup.transform.localPosition = Vector3.zero;
        mPickup.gameObject.SetActive( false );
        mPickup.GetComponent<PickupData>().SetSceneDataOnNewPrefabInstance( PickupData );

        EventDispatcher<LevelEndSequenceStartedEvent>.Subscribe( OnLevelEndSequenceStartedEvent );

        HitFloorCollider.enabled = false;
        // Kept disabled until a target enters the alert area, so Update only runs while mTarget is
        // set.
        this.enabled = false;
    }

    private void OnEnable()
    {
        if ( Singleton<PauseController>.instance.IsPaused )
        {
            return;
        }

        SecretHintDetectionTrigger.gameObject.SetActive( mPickup.GetCollectionStatus() != Savegame.CollectionStatus.Collected );
    }

    void OnDestroy()
    {
        mObjectEventDispatcher.Unsubscribe<HealthDepletedEvent>( OnHealthDepletedEvent );
        EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe( OnLevelEndSequenceStartedEvent );
    }

    void Update()
    {
        // After death the reactions stop; the object only waits for the destroy timer and then
        // hides.
        if ( mHealth.IsDead() )
        {
            if ( mDestroyTimer.Update() )
            {
                OnDefeated();
            }
            return;
        }

        Vector3 target = mTarget.position;

        // A target above the bottom of the hit point collider scares the target, and one at or
        // below it makes it laugh. The bools change only on a state change.
        if ( target.y > HitPointCollider.bounds.min.y )
        {
            if ( mState != State.Scared )
            {
                mState = State.Scared;
                Animator.SetBool( AnimatorBoolScaredHash, true );
                Animator.SetBool( AnimatorBoolLaughHash, false );
            }
        }
        else
        {
            if ( mState != State.Laughing )
            {
                mState = State.Laughing;
                Animator.SetBool( AnimatorBoolScaredHash, false );
                Animator.SetBool( AnimatorBoolLaughHash, true );
            }
        }
    }

    public void OnTriggerEnterEvent( Collider collider, StrengthTestAlertArea sender )
    {
        if ( MonoBehaviourSingleton<SavegameManager>.instance.GetWorldStrengthTestDefeated( DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID ) == false )
        {
            mTarget = collider.attachedRigidbody;
            this.enabled = true;
            return;
        }

        // Already recorded as defeated: hand out the pickup if it is still uncollected, then hide.
        if ( mPickup.GetCollectionStatus() != Savegame.CollectionStatus.Collected)
        {
            SpawnPickup();
        }

        OnDefeated();
    }

    public void OnTriggerExitEvent( Collider collider, StrengthTestAlertArea sender )
    {
        // Only the tracked body leaving stops tracking; other bodies passing through are ignored.
        if ( collider.attachedRigidbody == mTarget )
        {
            mTarget = null;
            this.enabled = false;
        }
    }

    public void OnTriggerEnterEvent( Collider collider, StrengthTestHitFloorTrigger sender )
    {
        Animator.Play( AnimatorStateHitFloorHash );
        mDestroyTimer.ResetAndStartTimer();
        SpawnPickup();
        // Disabled at once, so the floor hit fires once per knock-down.
        HitFloorCollider.enabled = false;
    }

    public void OnTriggerExitEvent( Collider collider, StrengthTestHitFloorTrigger sender )
    {
    }

    /// <summary>
    /// Returns to the state left by Awake: kinematic, idle, pickup hidden and re-parented, timer
    /// stopped, floor trigger off and component disabled.
    /// </summary>
    public void DoReset()
    {
        mTarget = null;
        mState = State.Idle;
        Animator.Play( AnimatorStateDefaultIdleHash );
        mRigidbody.isKinematic = true;
        mPickup.gameObject.SetActive( false );
        mPickup.transform.SetParent( PickupData.transform );
        mPickup.transform.localPosition = Vector3.zero;
        mDestroyTimer.StopTimer();
        mIsKilled = false;
        HitFloorCollider.enabled = false;
        this.enabled = false;
    }

    private void OnHealthDepletedEvent( HealthDepletedEvent eventParams )
    {
        // With kinematic off, physics drops the body onto the floor trigger armed here.
        mRigidbody.isKinematic = false;
        Animator.Play( AnimatorStateHitHash );
        HitFloorCollider.enabled = true;
        mIsKilled = true;
    }

    private void OnDefeated()
    {
        this.gameObject.SetActive( false );
    }

    private void SpawnPickup()
    {
        // Detached first so the pickup stays put when this object is hidden.
        mPickup.transform.SetParent( null );
        mPickup.DoSpawn();
    }

    private void OnLevelEndSequenceStartedEvent( LevelEndSequenceStartedEvent ev )
    {
        // Only a knock-down in this run is saved; reaching the end without one leaves the flag as
        // it was.
        if ( mIsKilled )
        {
            MonoBehaviourSingleton<SavegameManager>.instance.SetWorldStrengthTestDefeated( DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldID );
        }
    }
}
