/*
 * Central player component: Awake caches the components on this object and its children and
 * subscribes to level, checkpoint, fade and health events. Start then starts the serialized
 * sub-logic objects in a fixed order and disables itself. From then on the FixedUpdate, Update and
 * LateUpdate methods drive those objects in set sequences. A StartLevelEvent turns on physics,
 * picks 2D or 3D control, scale and camera, moves the player to a spawn point and re-enables the
 * component. Three reference counters let many callers hold context input, movement/actions and XZ
 * input on or off, and fades add and remove movement requests on their own.
 */
using NodeCanvas.StateMachines;
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using System;

/// <summary>
/// Serves as IResettable through DoReset and as IGroundDetector through GetGroundNormal, which
/// hands the query to Ground.
/// </summary>
[Serializable]
[SelectionBase]
public class PlayerLogic : MonoBehaviour, IResettable, IGroundDetector 
{    
    /// <summary>
    /// Supplies the PlayerLandingShadow prefab that createShadow instantiates once in Start.
    /// </summary>
    public PlayerLogicObjects Objects;

    /// <summary>
    /// Marks the begin and end of each FixedUpdate and Update pass, and is the first sub-logic
    /// started in Start.
    /// </summary>
    public TickLog TickLog;   
    /// <summary>
    /// Holds the input-enable flags that the request counters and the context methods below switch
    /// on and off.
    /// </summary>
    public PlayerInputStore InputStore;
    
    /// <summary>
    /// These serialized sub-logic objects are set in the inspector. Start links them by passing
    /// this component or each other, and the update methods below tick them, so they stop ticking
    /// whenever this component is disabled.
    /// </summary>
    public PlayerMotion Motion;
    public PlayerMotionWater MotionWater;
    public PlayerGround Ground;
    public PlayerGroundTracker GroundTracker;
    public PlayerAerialTracker AerialTracker;
    public PlayerJump Jump;
    public PlayerRotate Rotate;
    public PlayerAnimationTransition Transition;
    public CharStateLogic StateLogic;
    public PlayerStates States;
    public VelocityCache VelocityCache;
    public PlayerJoints Joints;
    public PlayerLerpSets LerpSets;
    public PlayerLerpSetsOverrideController LerpSetsOverrideController;
    public PlayerSpeedSets SpeedSets;
    public PlayerJumpStatsSets JumpStatSets;
    public PlayerGravitySets GravitySets;   
    public PlayerFX PlayerFX;
    public PlayerPredict Predict;
    public PlayerMouth Mouth;
    public PlayerConfigurableJoint ConfigurableJointLogic;
    public PlayerSquash Squash;
    public PlayerAnimatorLayers AnimatorLayers;
    public PlayerSwingingRope SwingingRope;


    public PlayerWall Wall;
    public PlayerHeadroom Headroom;
    public PlayerRotationFaceLastInput RotationFaceLastInput;
    public PlayerCollisionAdjust CollisionAdjust;
    
    public PlayerSquishyDeathEventHandler SquishyDeathEventHandler;

    /// <summary>
    /// Assigned once in Awake. It is passed to GroundTracker and SpeedSets in Start.
    /// </summary>
    public ObjectSurfaceTracker ObjectSurfaceTracker { get; private set; }
    
    /// <summary>
    /// Static, so every PlayerLogic shares one instance, and each Start replaces it with a freshly
    /// started one.
    /// </summary>
    [NonSerialized]
    private static PlayerAnimationHash hash;
    /// <summary>
    /// Every NonSerialized reference below is filled in Awake, either from this GameObject or from
    /// its children, so Awake must run before anything reads them.
    /// </summary>
    [NonSerialized]
    public CapsuleCollider MyCapsuleCollider;
    [NonSerialized]
    public CapsuleController MyCapsuleController;
    [NonSerialized]
    public Rigidbody MyRigidbody;
    [NonSerialized]
    public RigidbodyMover MyRigidbodyMover;

    [NonSerialized]
    public WaterStateMonitor MyWaterStateMonitor;
    [NonSerialized]
    public PlayerAsk MyPlayerAsk;

    [NonSerialized]
    public NavMeshAgent MyPlayerNavMeshAgent;
    [NonSerialized]
    public ConfigurableJoint MyConfigurableJoint;
    [NonSerialized]
    public Health MyHealth;
    [NonSerialized]
    public PlayerBeeGuardArmour MyPlayerBeeGuardArmour;
    [NonSerialized]
    public PlayerMaterial MyPlayerMaterial;
    [NonSerialized]
    public ObjectEventDispatcher MyObjectEventDispatcher;
    [NonSerialized]
    public PlayerThrow MyPlayerThrow;
    [NonSerialized]
    public PlayerTongue MyPlayerTongue;
    [NonSerialized]
    public PlayerItemHeadTracker MyPlayerItemHeadTracker;
    [NonSerialized]
    public SwingingRopeTracker MySwingingRopeTracker;
    [NonSerialized]
    public PlayerCheckpointTracker MyPlayerCheckpointTracker;
    [NonSerialized]
    public PlayerOnAnimatorMoveReceiver MyPlayerOnAnimatorMoveReceiver;
    [NonSerialized]
    public OnDisableNotifier OnDisableNotifier;
    [NonSerialized]
    public UpdraftVolumeMover UpdraftVolumeMover;

    [NonSerialized]
    public PlayerAttackableColliders MyPlayerAttackableColliders;
    [NonSerialized]
    public AIFocusPoint MyPlayerAIFocusPoint;

    [NonSerialized]
    public PathFollowerAgent MyPathFollowerAgent;
    [NonSerialized]
    public PlayerPathFollowerAgentLookAt MyPlayerPathFollowerAgentLookAt;
    [NonSerialized]
    public PlayerAbilities MyPlayerAbilities;
    [NonSerialized]
    public PlayerLayleeHandler MyPlayerLayleeHandler;
    [NonSerialized]
    public QuillDropper MyQuillDropper;
    [NonSerialized]
    public PlayerSecretSonar MySecretSonar;
    [NonSerialized]
    public StickyAreaTracker MyStickyAreaTracker;
    [NonSerialized]
    public StickyWallTracker MyStickyWallTracker;
    [NonSerialized]
    public PlayerSpawnEffect MyPlayerSpawnEffect;
    [NonSerialized]
    public PlayerStuckMonitor MyPlayerStuckMonitor;
    [NonSerialized]
    public ForceVolumeTracker MyForceVolumeTracker;
    [NonSerialized]
    public PlayerLevelCheckpointInteractor MyPlayerLevelCheckpointInteractor;
    [NonSerialized]
    public ForceVolumeUserSettings MyForceVolumeUserSettings;
    [NonSerialized]
    public StatusEffects MyStatusEffects;
    [NonSerialized]
    public VisualEffects MyVisualEffects;
    [NonSerialized]
    public SoundEffects MySoundEffects;
    [NonSerialized]
    public PlayerXFModels MyPlayerXFModels;
    [NonSerialized]
    public ModelHookLookup MyModelHookLookup;
    [NonSerialized]
    public ModelTransformScaleOverrider MyModelTransformScaleOverrider;
    [NonSerialized]
    public CharacterSkins MyCharacterSkins;
    [NonSerialized]
    public PlayerAttacker MyPlayerAttacker;
    [NonSerialized]
    public PlayerAttackable MyPlayerAttackable;

    /// <summary>
    /// Resolved from layer names in Awake. LayerMask.NameToLayer gives -1 if a name is not defined
    /// in the project.
    /// </summary>
    [NonSerialized]
    public int LayerPlayer;
    [NonSerialized]
    public int LayerDead;
    /// <summary>
    /// Awake checks this against 0 to decide whether this player becomes ComponentLodManager's LOD
    /// reference object.
    /// </summary>
    [NonSerialized]
    public int PlayerId;
    [NonSerialized]
    public string DevGUIText;
    /// <summary>
    /// Read only in SetupPlayerControlAndState for 3D control: true picks Dynamic8WayClamping stick
    /// handling, false picks Default.
    /// </summary>
    [Header("8-Way controls")]
    public bool Is3DUsingDynamicClampingControls = true;
    /// <summary>
    /// One of these two values becomes a uniform local scale in SetupPlayerScale, depending on
    /// whether WorldInfo reports a 2D scene.
    /// </summary>
    [Header("Player Scale - Overall")]
    public float PlayerScale2D = 1.25F;
    public float PlayerScale3D = 1.50F;
    /// <summary>
    /// These hook/scale pairs are registered in Start on both the attached model and the detached
    /// Laylee model.
    /// </summary>
    [Header("Player Scale - Laylee Resize")]
    public ModelHookID YookaHeadHookID;
    public ModelHookID LayleeHeadHookID;
    public ModelTransformScale YookaHeadScale;
    public ModelTransformScale LayleeHeadScale;
    /// <summary>
    /// The tag GetDefaultSpawnPointFor2DLevel looks up first when choosing a 2D start position.
    /// </summary>
    public LevelCheckpointTag LevelCheckpointStartTag;
    /// <summary>
    /// Event objects are allocated once and reused for every dispatch. The control-dimensions event
    /// has its ControlDimensions field overwritten before each send.
    /// </summary>
    private PlayerSetControlDimensionsEvent mPlayerSetControlDimensionsEvent = new PlayerSetControlDimensionsEvent();
    private PlayerSpawnedEvent mPlayerSpawnedEvent = new PlayerSpawnedEvent();
    private PlayerLogicPostStartEvent mPlayerLogicPostStartEvent = new PlayerLogicPostStartEvent();

    /// <summary>
    /// Set by SetupPlayerControlAndState. Start reads it to choose the initial idle state, so it is
    /// false, giving 3D idle, unless that method ran earlier.
    /// </summary>
    private bool mIs2DControl;
    /// <summary>
    /// Each counter holds the number of outstanding requests. Only the 0 to 1 and 1 to 0
    /// transitions change any state.
    /// </summary>
    private int mContextRequestCount;
    private int mDisableMoveRequestCount;
    private int mDisableXZInputRequestCount;

    /// <summary>
    /// The shadow is parented with worldPositionStays false, so it keeps its prefab-local offset
    /// relative to the player rather than its spawn position in the world.
    /// </summary>
    private void createShadow()
    {
        PlayerLandingShadow shadow = Instantiate(Objects.PlayerLandingShadow);
        shadow.Configure(this.gameObject);
        shadow.transform.SetParent(this.transform, false);
    }

    /// <summary>
    /// Caches every component before any subscription, because the handlers and RegisterPlayer may
    /// use these references straight away.
    /// </summary>
    private void Awake()
    {
        MyCapsuleCollider = GetComponent<CapsuleCollider>();
        MyCapsuleController = GetComponent<CapsuleController>();
        MyRigidbody = GetComponent<Rigidbody>();
        MyRigidbodyMover = GetComponent<RigidbodyMover>();
        MyWaterStateMonitor = GetComponent<WaterStateMonitor>();
        MyPlayerAsk = GetComponent<PlayerAsk>();
        MyPlayerNavMeshAgent = GetComponent<NavMeshAgent>();
        MyConfigurableJoint = GetComponent<ConfigurableJoint>();
        MyHealth = GetComponent<Health>();
        MyPlayerBeeGuardArmour = GetComponent<PlayerBeeGuardArmour>();
        MyPlayerMaterial = GetComponent<PlayerMaterial>();
        MyObjectEventDispatcher = GetComponent<ObjectEventDispatcher>();
        MyPlayerThrow = GetComponent<PlayerThrow>();
        MyPlayerTongue = GetComponent<PlayerTongue>();
        MyPlayerItemHeadTracker = GetComponent<PlayerItemHeadTracker>();
        MySwingingRopeTracker = GetComponent<SwingingRopeTracker>();
        MyPlayerCheckpointTracker = GetComponent<PlayerCheckpointTracker>();
        MyPlayerOnAnimatorMoveReceiver = GetComponent<PlayerOnAnimatorMoveReceiver>();
        OnDisableNotifier = GetComponent<OnDisableNotifier>();
        UpdraftVolumeMover = GetComponent<UpdraftVolumeMover>();
        ObjectSurfaceTracker = GetComponent<ObjectSurfaceTracker>();

        MyPathFollowerAgent = GetComponent<PathFollowerAgent>();
        MyPlayerPathFollowerAgentLookAt = GetComponent<PlayerPathFollowerAgentLookAt>();
        // Both path-following components start disabled. These lines need both components to exist
        // on this object.
        MyPathFollowerAgent.enabled = false;
        MyPlayerPathFollowerAgentLookAt.enabled = false;

        MyPlayerAbilities = GetComponent<PlayerAbilities>();
        MyPlayerLayleeHandler = GetComponent<PlayerLayleeHandler>();
        MyStatusEffects = GetComponentInChildren<StatusEffects>();
        MyVisualEffects = GetComponentInChildren<VisualEffects>();
        MySoundEffects = GetComponentInChildren<SoundEffects>();
        MyPlayerXFModels = GetComponentInChildren<PlayerXFModels>();
        MyModelHookLookup = this.GetComponentInChildrenWithAssert<ModelHookLookup>();
        MyModelTransformScaleOverrider = this.GetComponentInChildrenWithAssert<ModelTransformScaleOverrider>();
        MyCharacterSkins = this.GetComponentInChildrenWithAssert<CharacterSkins>();
        MyPlayerAttacker = GetComponentInChildren<PlayerAttacker>();
        MyPlayerAttackable = GetComponentInChildren<PlayerAttackable>();
        MyPlayerAttackableColliders = GetComponentInChildren<PlayerAttackableColliders>();
        MyPlayerAIFocusPoint = GetComponentInChildren<AIFocusPoint>();
        MyQuillDropper = GetComponent<QuillDropper>();
        MySecretSonar = GetComponent<PlayerSecretSonar>();
        MyStickyAreaTracker = GetComponentInChildren<StickyAreaTracker>();
        MyStickyWallTracker = GetComponentInChildren<StickyWallTracker>();
        MyPlayerSpawnEffect = GetComponent<PlayerSpawnEffect>();
        MyPlayerStuckMonitor = GetComponent<PlayerStuckMonitor>();
        MyForceVolumeTracker = this.GetComponentWithAssert<ForceVolumeTracker>();
        MyPlayerLevelCheckpointInteractor = this.GetComponentWithAssert<PlayerLevelCheckpointInteractor>();
        MyForceVolumeUserSettings = this.GetComponentWithAssert<ForceVolumeUserSettings>();

        LayerPlayer = LayerMask.NameToLayer("Player");
        LayerDead = LayerMask.NameToLayer("Dead");

        // Only the player with id 0 is handed to ComponentLodManager, so other players never
        // replace the LOD reference object.
        if (PlayerId == 0)
        {
            ComponentLodManager.instance.PlayerObjectForComponentLOD = gameObject;
        }

        // The health subscription is on this object's own dispatcher, while the next three are
        // global EventDispatcher<T> subscriptions. OnDestroy removes all four.
        MyObjectEventDispatcher.Subscribe<HealthDepletedEvent>(OnHealthDepletedEvent);
        PlayerManager.instance.RegisterPlayer(this);
        EventDispatcher<StartLevelEvent>.Subscribe(OnStartLevelEvent);
        EventDispatcher<PlayerResetToCheckpointEvent>.Subscribe(OnPlayerResetToCheckpointEvent);
        EventDispatcher<FadeOutStart>.Subscribe(OnFadeOutStart);
    }


	/// <summary>
	/// Starts each sub-logic and passes it the references it works with. The last steps choose the
	/// idle state, disable this component and announce that Start has finished.
	/// </summary>
	private void Start()
    {
        TickLog.MyStart();
        createShadow();
        // Applied in Start rather than Awake. ModifyPlayerModelScale reads
        // MyPlayerLayleeHandler.DetachedLaylee, so that handler must be ready by now.
        ModifyPlayerModelScale(YookaHeadHookID, YookaHeadScale);
        ModifyPlayerModelScale(LayleeHeadHookID, LayleeHeadScale);

        // Replaces the shared static hash, so the last player to start owns the instance all
        // players use.
        hash = new PlayerAnimationHash();
        hash.MyStart();
        LerpSets.MyStart();
        LerpSetsOverrideController.MyStart(LerpSets, Motion);          
        GravitySets.MyStart();
        Transition.MyStart(MyPlayerXFModels);
        
        ConfigurableJointLogic.MyStart(MyConfigurableJoint, MyRigidbody);
        Joints.MyStart(this);
        PlayerFX.MyStart(this, MyObjectEventDispatcher, MyVisualEffects);
        VelocityCache.MyStart(this, MyRigidbody, TickLog, Ground);
        CollisionAdjust.MyStart(MyRigidbody, VelocityCache);

        InputStore.MyStart(this.transform);
        Motion.MyStart(this);        
        Rotate.MyStart(this);

        Ground.MyStart(this, TickLog, GravitySets);
        
        Wall.MyStart(this);
        AnimatorLayers.MyStart(this);
        SwingingRope.MyStart(this.transform, MySwingingRopeTracker, AnimatorLayers, Ground, Rotate, VelocityCache, this);
        GroundTracker.MyStart(Ground, ObjectSurfaceTracker, MyObjectEventDispatcher);  
        AerialTracker.MyStart(Ground, MyObjectEventDispatcher);

        // Makes the capsule controller's casts use the same layer mask Ground casts against.
        MyCapsuleController.SetLayerMask(Ground.CastLayerMask);

        SpeedSets.MyStart(this.ObjectSurfaceTracker, this);
        Headroom.MyStart(Ground);
        RotationFaceLastInput.MyStart(InputStore, Rotate, transform);

        Jump.MyStart(this);
        MotionWater.MyStart(this);
        Squash.MyStart(this);
        // Mouth is bound to the combined model's animator, so PlayerXFModels must have been found
        // in a child during Awake.
        Mouth.MyStart(MyPlayerXFModels.YookaLaylee.XFAnimator);

        States.MyStart(this.gameObject);
        // Only the starting state is chosen here. SetupPlayerControlAndState sets the state again
        // once the level tells whether the scene is 2D.
        if (mIs2DControl)
        {
            StateLogic.MyStart(States.State2DIdle, MyObjectEventDispatcher);
        }
        else
        {
            StateLogic.MyStart(States.State3DIdle, MyObjectEventDispatcher);
        }

        SquishyDeathEventHandler.MyStart(MyObjectEventDispatcher, MyPlayerAsk, MyCapsuleCollider, MyPlayerAttackable);

        // don't update following level initialisation as we wait until back in our playing state
        enabled = false;

        // Listeners receive this after every sub-logic has started and while this component is
        // already disabled.
        EventDispatcher<PlayerLogicPostStartEvent>.Dispatch(mPlayerLogicPostStartEvent);
    }
    /// <summary>
    /// Runs once before Start on first activation, and again whenever OnSpawnedAtSpawnpoint
    /// re-enables the component. The pause check matches the one in OnDisable, so toggling while
    /// paused neither adds nor removes the two handlers.
    /// </summary>
    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused) return;
        MyObjectEventDispatcher.Subscribe<ObjectTeleportedEvent>(OnObjectTeleported);
        MyObjectEventDispatcher.Subscribe<ObjectSurfaceChangedEvent>(OnObjectSurfaceChanged);
    }
    private void OnStartLevelEvent(StartLevelEvent eventParams)
    {
        StartInitialLevelSetup();
    }

    /// <summary>
    /// Turning the collider off and making the body kinematic first means SetupPlayerPhysics,
    /// called inside SetupPlayerForLevel, switches both back on. Collider listeners therefore see a
    /// disabled then enabled pair.
    /// </summary>
    private void StartInitialLevelSetup()
    {
        ToggleCapsuleCollider(false);
        MyRigidbody.isKinematic = true;
        SetupPlayerForLevel();
    }

    /// <summary>
    /// Each fade-out adds one movement request and waits for the fade-in to finish. OnFadeInEnd
    /// removes its own subscription before releasing the request, so one fade-in ends one fade-out.
    /// </summary>
    private void OnFadeOutStart(FadeOutStart ev)
    {
        RegisterDisableMovementAndActionsRequest();
        EventDispatcher<FadeInEnd>.Subscribe(OnFadeInEnd);
    }

    private void OnFadeInEnd(FadeInEnd eventParams)
    {
        EventDispatcher<FadeInEnd>.Unsubscribe(OnFadeInEnd);
        UnregisterDisableMovementAndActionsRequest();
    }

    /// <summary>
    /// When disabling, OnDisableNotifier subscribers are told before PlayerColliderDisabledEvent
    /// goes out on this object's dispatcher.
    /// </summary>
    public void ToggleCapsuleCollider(bool enable) 
    {
        MyCapsuleCollider.enabled = enable;
        if (enable)
        {
            MyObjectEventDispatcher.Dispatch<PlayerColliderEnabledEvent>();
        }
        else
        {
            OnDisableNotifier.NotifySubscribers();
            MyObjectEventDispatcher.Dispatch<PlayerColliderDisabledEvent>();
        }
    }

    void fixedUpdateBegin()
    {
        TickLog.FixedUpdateBegin();
    }

    /// <summary>
    /// Public counterpart of fixedUpdateBegin that FixedUpdate does not call. It closes the fixed
    /// tick for Ground, VelocityCache and TickLog in that order.
    /// </summary>
    public void FixedUpdateEnd()
    {
        Ground.TickFixedUpdateEnd();
        VelocityCache.TickFixedUpdateEnd();
        TickLog.FixedUpdateEnd();
    }

    /// <summary>
    /// Ground is sensed first, so the tracker, state logic, jump, lerp overrides and motion all
    /// work from this tick's ground result. Wall and rotation run after motion.
    /// </summary>
    private void FixedUpdate()
    {
        fixedUpdateBegin();

        Ground.MyFixedUpdate();
        GroundTracker.MyFixedUpdate();        
        StateLogic.MyFixedUpdate();
        
        Jump.MyFixedUpdate();
       	LerpSetsOverrideController.MyFixedUpdate();
        Motion.MyFixedUpdate();
        MotionWater.MyFixedUpdate();        
        
        Wall.MyFixedUpdate();
        Rotate.MyFixedUpdate();
    }

    /// <summary>
    /// Public and not called in this class. It refreshes the cached velocity and then the wall
    /// logic after physics has moved the body.
    /// </summary>
    public void PostPhysicsUpdate()
    {
        VelocityCache.PostPhysicsCacheUpdate();
        Wall.MyPostPhysicsUpdate();
    }

    /// <summary>
    /// Ground.MyUpdate runs inside the begin hook, so ground data is current before any other
    /// Update work.
    /// </summary>
    void updateBegin()
    {
        TickLog.UpdateBegin();
        Ground.MyUpdate();
    }

    void updateEnd()
    {
        TickLog.UpdateEnd();
    }

    /// <summary>
    /// Input is read before RotationFaceLastInput, SwingingRope, Jump and StateLogic, so all of
    /// them see this frame's input. Rotation runs last, before the tick ends.
    /// </summary>
    private void Update()
    {
        updateBegin();

        Headroom.MyUpdate();
        ConfigurableJointLogic.MyUpdate();
        InputStore.MyUpdate();
        RotationFaceLastInput.MyUpdate();
        
        SwingingRope.MyUpdate();
        Jump.MyUpdate();
      
        StateLogic.MyUpdate();
        Squash.MyUpdate();
        AnimatorLayers.MyUpdate();
        Rotate.MyUpdate();

        updateEnd();
    }


    /// <summary>
    /// Runs after every Update, so Motion, StateLogic and Joints see final per-frame values. Joints
    /// come last.
    /// </summary>
    private void LateUpdate()
    {
        Motion.MyLateUpdate();
        StateLogic.MyLateUpdate();
        Joints.MyLateUpdate();
    }

    /// <summary>
    /// Returns the player to a dormant state: sub-objects are reset, movement requests cleared, the
    /// collider turned off and the component disabled until a spawn re-enables it. The context and
    /// XZ-input counters are left as they are.
    /// </summary>
    public void DoReset()
    {
        SwingingRope.DoReset();
        States.DoReset();
        AnimatorLayers.DoReset();
        Ground.DoReset();
        ResetPlayerMovementAndActionsEnabled();
        ToggleCapsuleCollider(false);
        enabled = false;
    }

    /// <summary>
    /// Throws away all movement requests, for example a count of 3 becomes 0 and input is
    /// re-enabled. If the HUD is still faded out, one request is added back and released by the
    /// next FadeInEnd.
    /// </summary>
    private void ResetPlayerMovementAndActionsEnabled()
    {
        mDisableMoveRequestCount = 0;
        SetPlayerMovementAndActionsEnabled(true);

        if (HudSilhouetteController.instance.IsFadeOut)
        {
            RegisterDisableMovementAndActionsRequest();
            EventDispatcher<FadeInEnd>.Subscribe(OnFadeInEnd);
        }
    }

    /// <summary>
    /// CollisionAdjust handles the contact before the state machine sees it.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        CollisionAdjust.OnCollisionEnterAdjust(collision);
        StateLogic.OnCollisionEnter(collision);
    }
    private void OnCollisionExit(Collision collision)
    {
        StateLogic.OnCollisionExit(collision);
    }

    /// <summary>
    /// In a 3D scene the default values give a scale of (1.5, 1.5, 1.5), and in a 2D scene (1.25,
    /// 1.25, 1.25).
    /// </summary>
    private void SetupPlayerScale()
    {
        float scale = DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D ? PlayerScale2D : PlayerScale3D;
        transform.localScale = new Vector3(scale, scale, scale);
    }

    /// <summary>
    /// Clears any gravity override on the vertical motion along with turning physics and the
    /// collider back on.
    /// </summary>
    private void SetupPlayerPhysics()
    {
        MyRigidbody.isKinematic = false;
        Motion.MotionY.IsGravityOverriden = false;
        ToggleCapsuleCollider(true);
    }

    /// <summary>
    /// The same modifier goes to the main model's overrider and to the one on the detached Laylee
    /// animator, so both forms share the head scale.
    /// </summary>
    private void ModifyPlayerModelScale(ModelHookID modelHookID, ModelTransformScale scale)
    {
        MyModelTransformScaleOverrider.AddScaleModifier(modelHookID, scale);

        Animator detachedLaylee = MyPlayerLayleeHandler.DetachedLaylee.Animator;
        ModelTransformScaleOverrider layScaler = detachedLaylee.GetComponentWithAssert<ModelTransformScaleOverrider>();
        layScaler.AddScaleModifier(modelHookID, scale);
    }

    /// <summary>
    /// Control mode is set before the camera switch, because the camera type is read from
    /// mIs2DControl, which SetupPlayerControlAndState has just set. Spawn comes last and ends by
    /// enabling the component.
    /// </summary>
    private void SetupPlayerForLevel()
    {             
        SetupPlayerPhysics();
        SetupPlayerControlAndState(DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D);
        SetupPlayerScale();
        CameraManager.Instance.SwitchToPlayerCamera(mIs2DControl ? PlayerCameraTypes.Scene2D : PlayerCameraTypes.Scene3D);
        Spawn();
    }

    /// <summary>
    /// A checkpoint reset only restores the collider, physics and updates here. It does not move
    /// the player.
    /// </summary>
    private void OnPlayerResetToCheckpointEvent(PlayerResetToCheckpointEvent eventParams)
    {           
        OnSpawnedAtSpawnpoint();
    }

    /// <summary>
    /// Setting enabled to true triggers OnEnable, which adds the teleport and surface subscriptions
    /// unless the game is paused.
    /// </summary>
    private void OnSpawnedAtSpawnpoint()
    {
        ToggleCapsuleCollider(true);
        MyRigidbody.isKinematic = false;
        enabled = true;
    }

    /// <summary>
    /// In 2D, a named start transform from SceneStartParameters wins over the default spawn point.
    /// In 3D, the level instance spawn wins over the editor spawn point. Both start parameters are
    /// set to null once read, so they apply to a single spawn.
    /// </summary>
    public  void Spawn()
    {
        if (mIs2DControl)
        {
            bool useDefaultSpawnPoint = true;

            if (MonoBehaviourSingleton<SceneStartParameters>.exists)
            {
                /// 2D Single Player with Boss Entrance

                SceneStartParameters sceneStartParameters = SceneStartParameters.instance;

                // If a name is given but no object is found, useDefaultSpawnPoint still becomes
                // false, so the player stays where they are.
                if (!string.IsNullOrEmpty(sceneStartParameters.StartTransform))
                {
                    StartAtSpawnPoint(sceneStartParameters.StartTransform);
                    sceneStartParameters.StartTransform = null;
                    useDefaultSpawnPoint = false;
                }

                // The entrance FSM is started after loading through a coroutine. Its name is
                // cleared even when no object or FSMOwner is found.
                if (!string.IsNullOrEmpty(sceneStartParameters.StartFSM))
                {
                    GameObject entranceGameObject = GameObject.Find(sceneStartParameters.StartFSM);

                    if (entranceGameObject)
                    {
                        FSMOwner entranceFSMOwner = entranceGameObject.GetComponent<FSMOwner>();
                        if (entranceFSMOwner)
                        {
                            StartCoroutine(StartEntranceFSMAfterLoad(entranceFSMOwner));
                        }
                    }
                    sceneStartParameters.StartFSM = null;
                }
            }

            if (useDefaultSpawnPoint)
            {
                SpawnPoint defaultSpawnPoint = GetDefaultSpawnPointFor2DLevel();
                // An inactive default spawn point is skipped, which leaves the player's position
                // unchanged.
                if(defaultSpawnPoint != null && defaultSpawnPoint.gameObject.activeInHierarchy)
                {
                    StartAtSpawnPoint(defaultSpawnPoint);
                }
            }
        }
        else
        {
            // If neither singleton exists, the 3D branch leaves position and rotation untouched.
            if (MonoBehaviourSingleton<LevelInstanceInfo>.exists)
            {
                // get spawn point from level instance
                SpawnPoint spawnPoint = LevelInstanceInfo.instance.GetOverworldSpawnPoint();

                StartAtSpawnPoint(spawnPoint);
            }
            else if (PlayerSpawnPoint.exists)
            {
                // spawn from editor spawn point
                StartAtSpawnPoint(PlayerSpawnPoint.instance.SpawnPoint);
            }
        }

        // Dispatched whether or not a spawn point was used. The spawn effect gets a duration of 0
        // when no PlayerSpawnPoint exists.
        EventDispatcher<PlayerSpawnedEvent>.Dispatch(mPlayerSpawnedEvent);
        MyPlayerSpawnEffect.ShowSpawnEffect(!PlayerSpawnPoint.exists ? 0 : PlayerSpawnPoint.instance.SpawnEffectDuration);

        OnSpawnedAtSpawnpoint();
    }

    /// <summary>
    /// The order of choice is the active checkpoint carrying LevelCheckpointStartTag, then the
    /// editor PlayerSpawnPoint, then null.
    /// </summary>
    private SpawnPoint GetDefaultSpawnPointFor2DLevel()
    {
        if (LevelCheckpointTracker.exists)
        {
            LevelCheckpoint checkpoint = LevelCheckpointTracker.instance.GetCheckpointWithTag(LevelCheckpointStartTag);
            // LevelCheckpoint might have been destroyed already
            if (checkpoint != null && checkpoint.gameObject.activeInHierarchy)
            {
                return checkpoint.SpawnPoint;
            }
        }

        if (PlayerSpawnPoint.exists)
        {
            return PlayerSpawnPoint.instance.SpawnPoint;
        }

        return null;
    }

    /// <summary>
    /// Checks once per frame until the scene loader reports no loading in progress, then starts the
    /// entrance FSM.
    /// </summary>
    private IEnumerator StartEntranceFSMAfterLoad(FSMOwner entranceFSM)
    {
        while (SceneLoader.instance.IsLoadingScene)
        {
            yield return null;
        }
        entranceFSM.StartBehaviour();
        yield break;
    }

    /// <summary>
    /// Only the first outstanding request enters context. For example, the count going 0 to 1 calls
    /// EnterContext, while 1 to 2 does nothing.
    /// </summary>
    public void RegisterContextRequest()
    {      
        bool prevl = ( mContextRequestCount == 0 );
        ++mContextRequestCount;
        if ( prevl && mContextRequestCount > 0)
        {
            EnterContext();
        }
    }

    /// <summary>
    /// Only the release that brings the count from 1 to 0 leaves context. Unregistering at 0 drops
    /// the count to -1 with no call, and the next register then only brings it back to 0.
    /// </summary>
    public void UnregisterContextRequest()
    {
        bool prevg = (mContextRequestCount != 0);
        --mContextRequestCount;
        if (prevg && mContextRequestCount == 0)
        {
            LeaveContext();
        }
    }

    /// <summary>
    /// Both entering and leaving clear the pressed and held flags, so a press in progress is not
    /// carried across the switch.
    /// </summary>
    public void EnterContext()
    {
        InputStore.IsContextInputEnabled = true;
        InputStore.Context.isPressedDown = false;
        InputStore.Context.isHeld = false;
    }

    public void LeaveContext()
    {
        InputStore.IsContextInputEnabled = false;
        InputStore.Context.isPressedDown = false;
        InputStore.Context.isHeld = false;
    }

    public void ActivateEnterLevelInput(bool enabled)
    {
        InputStore.IsLevelEnterInputEnabled = enabled;
    }

    /// <summary>
    /// Uses the same 0 to 1 rule as the context counter. Disabling also clears the sticks and makes
    /// the player invulnerable.
    /// </summary>
    public void RegisterDisableMovementAndActionsRequest()
    {
        bool prevl = (mDisableMoveRequestCount == 0);
        ++mDisableMoveRequestCount;
        if (prevl && mDisableMoveRequestCount > 0)
        {
            SetPlayerMovementAndActionsEnabled(false);
        }
    }

    public void UnregisterDisableMovementAndActionsRequest()
    {
        bool prevg = (mDisableMoveRequestCount != 0);
        --mDisableMoveRequestCount;
        if (prevg && mDisableMoveRequestCount == 0)
        {
            SetPlayerMovementAndActionsEnabled(true);
        }
    }

    /// <summary>
    /// Reads the input flag rather than the counter, so it also reflects
    /// ResetPlayerMovementAndActionsEnabled.
    /// </summary>
    public bool IsMovementEnabled()
    {
        return  InputStore.IsPlayerMovementAndActionInputEnabled;
    }

    /// <summary>
    /// Invulnerability is tied inversely to movement, so the player cannot be hurt while movement
    /// and actions are off.
    /// </summary>
    private void SetPlayerMovementAndActionsEnabled(bool enabled)
    {
        InputStore.IsPlayerMovementAndActionInputEnabled = enabled;
        if (!enabled)
        {
            InputStore.ClearStickInputs();
        }
        MyPlayerAttackable.IsInvulnerable = !enabled;
    }

    /// <summary>
    /// Uses the same counting rule. On both the first register and the last release the
    /// camera-adjusted XZ stick vector is zeroed.
    /// </summary>
    public void RegisterDisableXZInputRequest()
    {
        bool prevl = (mDisableXZInputRequestCount == 0);
        ++mDisableXZInputRequestCount;
        if (prevl && mDisableXZInputRequestCount > 0)
        {
            SetXZInputDisabled(true);
        }
    }

    public void UnregisterDisableXZInputRequest()
    {
        bool prevg = (mDisableXZInputRequestCount != 0);
        --mDisableXZInputRequestCount;
        if (prevg && mDisableXZInputRequestCount == 0)
        {
            SetXZInputDisabled(false);
        }
    }

    private void SetXZInputDisabled(bool disabled)
    {
        Motion.IsXZInputDisabled = disabled;
        InputStore.MoveStick.InputVectorXZCameraAdjusted = Vector3.zero;
    }

    /// <summary>
    /// Only the yaw of the spawn point is kept. For example, a spawn rotation of (10, 90, 5)
    /// becomes (0, 90, 0). Rigidbody and transform are both set so they agree at once, before
    /// PlayerAsk warps and the checkpoint tracker records the start.
    /// </summary>
    private void StartAtSpawnPoint(SpawnPoint spawnPoint)
    {
        Vector3 position = spawnPoint.transform.position;
        Quaternion rotation = Quaternion.Euler(new Vector3(0, spawnPoint.transform.rotation.eulerAngles.y, 0));
        MyRigidbody.position = position;
        MyRigidbody.rotation = rotation;
        transform.position = position;
        transform.rotation = rotation;
        MyPlayerAsk.WarpToPosition(spawnPoint);
        MyPlayerCheckpointTracker.SetStartSpawnPoint(spawnPoint);
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so an inactive or missing name leaves the
    /// player unmoved.
    /// </summary>
    private void StartAtSpawnPoint(string spawnPointName)
    {
        GameObject spawnPointGameObject = GameObject.Find(spawnPointName);
        if (spawnPointGameObject)
        {
            StartAtSpawnPoint(spawnPointGameObject.GetComponentWithAssert<SpawnPoint>());
        }
    }

    /// <summary>
    /// Public, so it can run before Start and change which idle state Start picks. Each call sends
    /// the control-dimensions event on this object's dispatcher.
    /// </summary>
    public void SetupPlayerControlAndState(bool is2DControl)
    {
        CollisionAdjust.Set2DAdjustmentEnable(is2DControl);

        mIs2DControl = is2DControl;
        if (mIs2DControl)
        {
            InputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.Input2D);
            StateLogic.SetState(States.State2DIdle);
        }
        else
        {
            if (Is3DUsingDynamicClampingControls)
            {
                InputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.Dynamic8WayClamping);
            }
            else
            {
                InputStore.MoveStick.SetStickState(InputStickXZ.InputStickState.Default);
            }
            StateLogic.SetState(States.State3DIdle);
        }
        mPlayerSetControlDimensionsEvent.ControlDimensions = mIs2DControl ? PlayerSetControlDimensionsEvent.DimensionsType.Control2D : PlayerSetControlDimensionsEvent.DimensionsType.Control3D;
        MyObjectEventDispatcher.Dispatch(mPlayerSetControlDimensionsEvent);
    }

    /// <summary>
    /// The dispatcher can carry teleports of other objects, so only events for this GameObject
    /// cause a warp. The warp keeps only the yaw and assumes grounded.
    /// </summary>
    private void OnObjectTeleported(ObjectTeleportedEvent ev)
    {
        if (ev.mGameObject == gameObject)
        {
            MyPlayerAsk.WarpToPosition(ev.mPosition, ev.mRotation.eulerAngles.y, SpawnPoint.EnvironmentTypeEnum.Grounded);
        }
    }

    private void OnObjectSurfaceChanged(ObjectSurfaceChangedEvent ev)
    {
        StateLogic.OnSurfaceChanged(ev.SurfaceMovementSettings);
    }

    /// <summary>
    /// Unity calls OnDisable before OnDestroy on an enabled component, which removes these two
    /// subscriptions. OnDestroy removes the four made in Awake.
    /// </summary>
    public void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused) return;
        MyObjectEventDispatcher.Unsubscribe<ObjectTeleportedEvent>(OnObjectTeleported);
        MyObjectEventDispatcher.Unsubscribe<ObjectSurfaceChangedEvent>(OnObjectSurfaceChanged);
    }

    /// <summary>
    /// The state machine is sent to StateNone before the other sub-logics are torn down.
    /// </summary>
    private void OnDestroy()
    {
        StateLogic.MyOnDestroy(States.StateNone);
        States.OnDestroy();
        PlayerFX.MyOnDestroy();
        GroundTracker.MyOnDestroy();
        Ground.MyOnDestroy();
        AerialTracker.MyOnDestroy();
        Motion.OnDestroy();
        MotionWater.MyOnDestroy();
        SquishyDeathEventHandler.MyOnDestroy();

        MyObjectEventDispatcher.Unsubscribe<HealthDepletedEvent>(OnHealthDepletedEvent);

        EventDispatcher<StartLevelEvent>.Unsubscribe(OnStartLevelEvent);
        EventDispatcher<PlayerResetToCheckpointEvent>.Unsubscribe(OnPlayerResetToCheckpointEvent);
        EventDispatcher<FadeOutStart>.Unsubscribe(OnFadeOutStart);
    }

    public PlayerState GetCurrentPlayerState()
    {
        return (PlayerState)StateLogic.GetState();
    }

    public Vector3 GetGroundNormal()
    {
        return Ground.GetGroundedNormal();
    }

    /// <summary>
    /// Always picks a 2D death state, whatever the control mode: the underwater death when that
    /// state reports itself suitable, otherwise State2DDead. A global PlayerKilledEvent follows.
    /// </summary>
    private void OnHealthDepletedEvent(HealthDepletedEvent eventParams)
    {
        if(States.State2DSwimUnderwaterDie.IsSuitableDeadState())
        {
            StateLogic.SetState(States.State2DSwimUnderwaterDie);
        }
        else
        {
            StateLogic.SetState(States.State2DDead);
        }

        EventDispatcher<PlayerKilledEvent>.Dispatch();
    }

}
