using UnityEngine;

namespace Game.Tests
{
	// The player as its prefab holds it (hierarchy, components, serialized fields and data assets) and the managers its
	// Awake looks up; PlayerLogic starts everything itself on the engine loop.
	public static class TestPlayer
	{
		// The prefab placed in the scene and its first frame run: Awake and Start, after which it waits for the level to start.
		public static PlayerLogic Build(Vector3 position)
		{
			if (!PlayerManager.exists)
				new GameObject("PlayerManager").AddComponent<PlayerManager>();
			if (!ComponentLodManager.exists)
				new GameObject("ComponentLodManager").AddComponent<ComponentLodManager>();
			if (!TimeMachine.exists)
				new GameObject("TimeMachine").AddComponent<TimeMachine>();
			if (!AttackDataManager.exists)
				new GameObject("AttackDataManager").AddComponent<AttackDataManager>();
			GameObject player = new GameObject("Player");
			player.SetActive(false);
			player.tag = Tags.TagPlayer;
			player.layer = Layers.LayerPlayer.ID;
			player.transform.position = position;
			player.AddComponent<Rigidbody>();
			CapsuleCollider capsule = player.AddComponent<CapsuleCollider>();
			capsule.center = new Vector3(0f, 1f, 0f);
			player.AddComponent<PlayerEarlyUpdater>();
			PlayerLogic logic = player.AddComponent<PlayerLogic>();
			SetData(logic);
			GameObject modelsObject = new GameObject("Models");
			modelsObject.transform.SetParent(player.transform, false);
			PlayerXFModels models = modelsObject.AddComponent<PlayerXFModels>();
			foreach (PlayerXFModels.Item item in new[] { models.YookaLaylee, models.XFBush, models.XFPlough, models.XFShoal, models.XFCasino, models.XFSpaceship, models.XFYookaSolo, models.YL })
			{
				item.XFModel = new GameObject("XFModel");
				item.XFModel.transform.SetParent(models.transform, false);
				item.XFAnimator = item.XFModel.AddComponent<Animator>();
				item.XFPlayerAnimationEventHandler = item.XFModel.AddComponent<PlayerAnimationEventHandler>();
			}
			player.AddComponent<CapsuleController>();
			player.AddComponent<PlayerRigidbodyMover>();
			player.AddComponent<ObjectEventDispatcher>();
			player.AddComponent<PlayerAsk>();
			player.AddComponent<Health>();
			player.AddComponent<PlayerMaterial>();
			player.AddComponent<OnDisableNotifier>();
			player.AddComponent<ObjectSurfaceTracker>();
			player.AddComponent<PathFollowerAgent>();
			player.AddComponent<PlayerPathFollowerAgentLookAt>();
			player.AddComponent<QuillDropper>();
			player.AddComponent<ForceVolumeTracker>();
			player.AddComponent<PlayerLevelCheckpointInteractor>();
			player.AddComponent<ForceVolumeUserSettings>();
			player.AddComponent<StatusEffects>();
			player.AddComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
			WaterStateMonitor monitor = player.AddComponent<WaterStateMonitor>();
			monitor.WaterDepthSettings = new WaterDepth();
			monitor.MyWaterTracker = new WaterTracker();
			PlayerAttackable attackable = player.AddComponent<PlayerAttackable>();
			attackable.Type = EAttackables.Player;
			attackable.PlayerLogic = logic;
			player.AddComponent<AttackableCollider>();
			player.AddComponent<PlayerAttacker>();
			foreach (AttackTypes type in new[] { AttackTypes.JumpOn, AttackTypes.SharpHead })
			{
				GameObject attack = new GameObject(type + "Attack");
				attack.transform.SetParent(player.transform, false);
				attack.layer = Layers.LayerAttack.ID;
				attack.AddComponent<SphereCollider>().isTrigger = true;
				attack.AddComponent<Attack>().AttackType = type;
			}
			GameObject squish = new GameObject("SquishyDeathMonitor");
			squish.transform.SetParent(player.transform, false);
			squish.layer = Layers.LayerOnlyCollidesWithDynamicGround.ID;
			squish.AddComponent<SphereCollider>().isTrigger = true;
			squish.AddComponent<SquishyDeathMonitor>();
			GameObject model = new GameObject("Model");
			model.transform.SetParent(player.transform, false);
			model.AddComponent<ModelHookLookup>();
			model.AddComponent<ModelTransformScaleOverrider>();
			model.AddComponent<CharacterSkins>();
			logic.Rotate.ModelRoot = model.transform;
			logic.Rotate.PitchRotateSettings = ScriptableObject.CreateInstance<RotateLerp>();
			model.AddComponent<VisualEffects>();
			model.AddComponent<SoundEffects>();
			GameObject sticky = new GameObject("StickyTrackers");
			sticky.layer = Layers.LayerDetectionTrigger.ID;
			sticky.transform.SetParent(player.transform, false);
			sticky.AddComponent<SphereCollider>().isTrigger = true;
			sticky.AddComponent<StickyAreaTracker>();
			sticky.AddComponent<StickyWallTracker>();
			logic.Headroom.HeadroomRaycastStart = new GameObject("HeadroomRaycastStart").transform;
			logic.Headroom.HeadroomRaycastStart.SetParent(player.transform, false);
			logic.Headroom.HeadroomRaycastStart.localPosition = new Vector3(0f, 1f, 0f);
			logic.Headroom.HeadroomRaycastEnd = new GameObject("HeadroomRaycastEnd").transform;
			logic.Headroom.HeadroomRaycastEnd.SetParent(player.transform, false);
			logic.Headroom.HeadroomRaycastEnd.localPosition = new Vector3(0f, 2f, 0f);
			player.AddComponent<SwingingRopeTracker>();
			player.AddComponent<PlayerOnAnimatorMoveReceiver>();
			GameObject abilityAttacks = new GameObject("AbilityAttacks");
			abilityAttacks.transform.SetParent(player.transform, false);
			PlayerAbilities abilities = player.AddComponent<PlayerAbilities>();
			abilities.DefaultAttackParent = abilityAttacks.transform;
			abilities.DefaultAbilities = new PlayerAbilities.DefaultAbility[0];
			player.AddComponent<ShallowWaterTracker>();
			GameObject feet = new GameObject("Feet");
			feet.layer = Layers.LayerDetectionTrigger.ID;
			feet.transform.SetParent(player.transform, false);
			SphereCollider feetCollider = feet.AddComponent<SphereCollider>();
			feetCollider.radius = 0.2f;
			feetCollider.isTrigger = true;
			feet.AddComponent<ShallowWaterTrackerCollider>();
			PlayerThrow playerThrow = player.AddComponent<PlayerThrow>();
			playerThrow.ItemHookMouth = new GameObject("ItemHookMouth").transform;
			playerThrow.ItemHookMouth.SetParent(model.transform, false);
			playerThrow.HeadScaleTransform = playerThrow.ItemHookMouth;
			SetSerialized(playerThrow, "m2DThrowablePicker", Picker(player, "ThrowablePicker2D"));
			SetSerialized(playerThrow, "m3DThrowablePicker", Picker<PlayerSight3DThrowableTracker>(player, "ThrowablePicker3D"));
			PlayerTongue tongue = player.AddComponent<PlayerTongue>();
			tongue.TongueVisual = new GameObject("TongueVisual");
			tongue.TongueVisual.transform.SetParent(model.transform, false);
			tongue.TongueJoint = tongue.TongueVisual.transform;
			tongue.ThrowablePickerHolder = playerThrow.ThrowablePicker2D.gameObject;
			PlayerSpawnEffect spawnEffect = player.AddComponent<PlayerSpawnEffect>();
			spawnEffect.YookaSpawnEffect = Blend(model, "YookaSpawnEffect");
			spawnEffect.LayleeSpawnEffect = Blend(model, "LayleeSpawnEffect");
			spawnEffect.Animator = models.YL.XFAnimator;
			spawnEffect.MaterialSwapper = model.AddComponent<MaterialSwapper>();
			spawnEffect.EyeMaterialSwaps = ScriptableObject.CreateInstance<MaterialSwapList>();
			player.AddComponent<PlayerCheckpointTracker>();
			PlayerLayleeHandler laylee = player.AddComponent<PlayerLayleeHandler>();
			GameObject layleeMesh = new GameObject("LayleeMesh");
			layleeMesh.transform.SetParent(models.YL.XFModel.transform, false);
			laylee.LayleeSkinnedMeshRenderer = layleeMesh.AddComponent<SkinnedMeshRenderer>();
			laylee.DetachedLaylee = DetachedLaylee(logic, laylee);
			GameObject shadow = new GameObject("PlayerLandingShadow");
			shadow.SetActive(false);
			shadow.AddComponent<MeshRenderer>();
			logic.Objects.PlayerLandingShadow = shadow.AddComponent<PlayerLandingShadow>();
			AddPrefabParts(player);
			MotionParts(logic);
			Add2DStateParts(logic);
			AddThrowParts(logic);
			AddAttackParts(logic);
			AddAttackableColliders(logic);
			player.AddComponent<PlayerLateUpdater>();
			CarryParts(player, tongue);
			player.SetActive(true);
			Engine.Tick();
			return logic;
		}

		// The player standing on a level's ground, spawned by the level's start (see StartLevel).
		public static PlayerLogic Spawn(Vector3 position, bool scene2D)
		{
			PlayerLogic logic = Build(position);
			BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
			ground.size = new Vector3(100f, 1f, 100f);
			ground.transform.position = position + new Vector3(0f, -0.5f, 0f);
			StartLevel(logic, scene2D);
			return logic;
		}

		// The pad of the main player, whose buttons and stick the tests set as a device would.
		public static Rewired.Player Pad
		{
			get { return SystemManager.instance.GetInput(PlayerType.MainPlayer); }
		}

		// The level's start as the scene transition sends it, with what the level scene holds for the player (its world info,
		// a 2D level or the hub; a spawn point where the player stands) and the managers the game keeps loaded (saves,
		// pickups, input, the main camera with the player cameras).
		public static void StartLevel(PlayerLogic logic, bool scene2D)
		{
			GameObject level = new GameObject("WorldInfo");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.IsScene2D = scene2D;
			info.updatePresence = false;
			info.showWorldSplash = false;
			if (scene2D)
			{
				info.worldID.worldSetup = ScriptableObject.CreateInstance<WorldSetup>();
				info.worldID.worldSetup.worlds = new[] { ScriptableObject.CreateInstance<WorldData>() };
			}
			level.SetActive(true);
			if (!SavegameManager.exists)
				TestSaves.Manager();
			if (!PickupManager.exists)
				new GameObject("PickupManager").AddComponent<PickupManager>();
			if (!SystemManager.exists)
				new GameObject("SystemManager").AddComponent<SystemManager>();
			if (!CameraManager.exists)
			{
				GameObject main = new GameObject("Main Camera");
				main.SetActive(false);
				main.tag = "MainCamera";
				main.AddComponent<Camera>();
				main.AddComponent<CameraScreenScale>().enabled = false;
				main.AddComponent<ThreeEyedGames.DecaliciousRenderer>();
				main.AddComponent<CameraShakeManager>().ShakePresets = new System.Collections.Generic.List<CameraShakeManager.CameraShakeParams> { new CameraShakeManager.CameraShakeParams("Default", AnimationCurve.Constant(0f, 1f, 0f), 0.3f, 0.1f), new CameraShakeManager.CameraShakeParams("GroundPound", AnimationCurve.Constant(0f, 1f, 0f), 0.3f, 0.2f), new CameraShakeManager.CameraShakeParams("GroundPoundCharged", AnimationCurve.Constant(0f, 1f, 0f), 0.5f, 0.4f) };
				CameraManager cameras = main.AddComponent<CameraManager>();
				cameras.DefaultTransitionIn = new GameObject("Cut").AddComponent<TransitionCamera>();
				foreach (PlayerCameraTypes type in new[] { PlayerCameraTypes.Scene2D, PlayerCameraTypes.Scene3D })
				{
					GameObject playerCamera = new GameObject(type + " camera");
					cameras.PlayerCameras.Add(new CameraManager.PlayerCameraPair { Type = type, Camera = playerCamera.AddComponent<GameCamera>() });
				}
				main.SetActive(true);
			}
			GameObject spawn = new GameObject("PlayerSpawnPoint");
			spawn.SetActive(false);
			spawn.transform.position = logic.transform.position;
			spawn.AddComponent<SpawnPoint>();
			spawn.AddComponent<PlayerSpawnPoint>();
			spawn.SetActive(true);
			Engine.Tick();
			EventDispatcher<StartLevelEvent>.Dispatch();
			Engine.Tick();
		}

		static void SetSerialized(object target, string name, object value)
		{
			target.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
		}

		static ThrowablePicker Picker(GameObject player, string name)
		{
			return Picker<PlayerSight2DThrowableTracker>(player, name);
		}

		static ThrowablePicker Picker<T>(GameObject player, string name) where T : Component
		{
			GameObject pickerObject = new GameObject(name);
			pickerObject.layer = Layers.LayerDetectionTrigger.ID;
			pickerObject.transform.SetParent(player.transform, false);
			pickerObject.AddComponent<SphereCollider>().isTrigger = true;
			pickerObject.AddComponent<T>();
			return pickerObject.AddComponent<ThrowablePicker>();
		}

		static MaterialBlend Blend(GameObject model, string name)
		{
			GameObject blendObject = new GameObject(name);
			blendObject.transform.SetParent(model.transform, false);
			blendObject.AddComponent<SkinnedMeshRenderer>();
			MaterialBlend blend = blendObject.AddComponent<MaterialBlend>();
			blend.StartMaterial = new Material(Shader.Find("Standard"));
			blend.EndMaterial = new Material(Shader.Find("Standard"));
			blend.FinalMaterial = new Material(Shader.Find("Standard"));
			blend.enabled = false;
			return blend;
		}

		// Laylee as she flies off the player: her own body and model, which leave the player's hierarchy when she wakes.
		static DetachedLaylee DetachedLaylee(PlayerLogic logic, PlayerLayleeHandler handler)
		{
			GameObject body = new GameObject("DetachedLaylee");
			body.layer = Layers.LayerCollidesWithBackgroundAndItself.ID;
			body.transform.SetParent(logic.transform, false);
			body.AddComponent<ObjectEventDispatcher>();
			body.AddComponent<SphereCollider>();
			body.AddComponent<Rigidbody>().useGravity = false;
			body.AddComponent<RigidbodyMover>();
			DetachedLaylee laylee = body.AddComponent<DetachedLaylee>();
			laylee.PlayerLogic = logic;
			laylee.SoundEffects = body.AddComponent<SoundEffects>();
			laylee.PlayerLayleeHandler = handler;
			laylee.PlayerLayleeSkinnedMeshRenderer = handler.LayleeSkinnedMeshRenderer;
			GameObject layleeModel = new GameObject("LayleeModel");
			layleeModel.transform.SetParent(body.transform, false);
			laylee.Animator = layleeModel.AddComponent<Animator>();
			layleeModel.AddComponent<ModelHookLookup>();
			GameObject layleeMesh = new GameObject("LayleeMesh");
			layleeMesh.transform.SetParent(layleeModel.transform, false);
			laylee.LayleeSkinnedMeshRenderer = layleeMesh.AddComponent<SkinnedMeshRenderer>();
			layleeModel.AddComponent<ModelTransformScaleOverrider>();
			laylee.CameraAreaMin = new GameObject("CameraAreaMin").transform;
			laylee.CameraAreaMin.SetParent(body.transform, false);
			laylee.CameraAreaMax = new GameObject("CameraAreaMax").transform;
			laylee.CameraAreaMax.SetParent(body.transform, false);
			GameObject pickup = new GameObject("LayleePickupTrigger");
			pickup.transform.SetParent(body.transform, false);
			pickup.layer = Layers.LayerCollidesWithBackgroundAndItself.ID;
			laylee.PickupTrigger = pickup.AddComponent<SphereCollider>();
			laylee.PickupTrigger.isTrigger = true;
			laylee.BatBaseJointChild = new GameObject("BatBaseJointChild").transform;
			laylee.BatBaseJointChild.SetParent(layleeModel.transform, false);
			laylee.PlayerBatBaseJointChild = new GameObject("PlayerBatBaseJointChild").transform;
			laylee.PlayerBatBaseJointChild.SetParent(handler.LayleeSkinnedMeshRenderer.transform, false);
			LayleeFlyFromDetach flyFrom = ScriptableObject.CreateInstance<LayleeFlyFromDetach>();
			flyFrom.MovementSettings = new[] { ScriptableObject.CreateInstance<LayleeMovementSettings>() };
			laylee.LayleeFlyFromRecollectionBehaviour = flyFrom;
			laylee.LayleeFlyFromInstantBehaviour = ScriptableObject.CreateInstance<LayleeFlyFromInstant>();
			laylee.LayleeFlyToBehaviour = ScriptableObject.CreateInstance<LayleeFlyToInstant>();
			laylee.LayleeThrowBehaviour = ScriptableObject.CreateInstance<LayleeThrow>();
			return laylee;
		}

		// The prefab's data assets: speed, lerp, gravity and jump settings, and the input store's Rewired actions.
		static void SetData(PlayerLogic logic)
		{
			logic.SpeedSets.Speed3DDefault = Speed(8f);
			logic.SpeedSets.Speed2DDefault = Speed(8f);
			logic.SpeedSets.Speed2DMaxBoost = Speed(12f);
			MoveLerp moveLerp = ScriptableObject.CreateInstance<MoveLerp>();
			moveLerp.Acceleration = 10f;
			PlayerLerpSet lerpSet = ScriptableObject.CreateInstance<PlayerLerpSet>();
			lerpSet.Accel = new PlayerLerpSet.PlayerLerp { Move = moveLerp };
			lerpSet.Decel = new PlayerLerpSet.PlayerLerp { Move = moveLerp };
			logic.LerpSets.DefaultLerpSet = lerpSet;
			lerpSet.Accel.Rotate = ScriptableObject.CreateInstance<RotateLerp>();
			lerpSet.Decel.Rotate = lerpSet.Accel.Rotate;
			FillEmptyFields(logic.States, type => StateData(type, lerpSet), new System.Collections.Generic.HashSet<object>());
			SetInput(logic.InputStore);
			logic.Ground.CastLayerMask = Layers.LayerDefault.Mask;
			logic.Ground.DefaultObjectSurfaceSettings = Surface();
			logic.Ground.WaterObjectSurfaceSettings = Surface();
			logic.Ground.StickyObjectSurfaceSettings = Surface();
			logic.Joints.PitchLerp = moveLerp;
			logic.Joints.RollLerp = moveLerp;
		}

		// Each state of the table (and the common parts the states share) moves by the default lerp set where it names one,
		// has its own speed set and ability where it names one.
		static object StateData(System.Type type, PlayerLerpSet lerpSet)
		{
			if (type == typeof(PlayerLerpSet))
				return lerpSet;
			if (type == typeof(SpeedSet))
				return Speed(8f);
			if (type == typeof(PlayerAbilityID))
				return ScriptableObject.CreateInstance<PlayerAbilityID>();
			return null;
		}

		// Sets each empty field of the holder, and of the game's serializable classes it holds, to the asset made for
		// the field's type, where one is made.
		static void FillEmptyFields(object holder, System.Func<System.Type, object> asset, System.Collections.Generic.HashSet<object> seen)
		{
			if (!seen.Add(holder))
				return;
			for (System.Type type = holder.GetType(); type != null && type != typeof(object); type = type.BaseType)
			{
				foreach (System.Reflection.FieldInfo field in type.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(holder);
					if (value == null)
					{
						object made = asset(field.FieldType);
						if (made != null)
							field.SetValue(holder, made);
					}
					else if (!(value is Object) && field.FieldType.IsClass && field.FieldType.Assembly == typeof(PlayerStates).Assembly && field.FieldType.IsSerializable)
						FillEmptyFields(value, asset, seen);
				}
			}
		}

		static ObjectSurfaceSettings Surface()
		{
			ObjectSurfaceSettings surface = ScriptableObject.CreateInstance<ObjectSurfaceSettings>();
			surface.Movement = ScriptableObject.CreateInstance<ObjectSurfaceMovementSettings>();
			surface.Effects = ScriptableObject.CreateInstance<ObjectSurfaceEffectsSettings>();
			return surface;
		}

		static SpeedSet Speed(float maxSpeed)
		{
			SpeedSet speed = ScriptableObject.CreateInstance<SpeedSet>();
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":" + maxSpeed + "}", speed);
			return speed;
		}

		// The speed the player's default speed sets allow and the acceleration of its default lerp set.
		public static void StartMotion(PlayerLogic logic, float maxSpeed, float acceleration)
		{
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":" + maxSpeed + "}", logic.SpeedSets.Speed3DDefault);
			logic.LerpSets.DefaultLerpSet.Accel.Move.Acceleration = acceleration;
		}

		// The Rewired actions the prefab's input store names for each of its buttons.
		static void SetInput(PlayerInputStore store)
		{
			store.Jump.RewiredAction = RewiredConsts.Action.Jump;
			store.Flap.RewiredAction = RewiredConsts.Action.Flap;
			store.LevelEnter.RewiredAction = RewiredConsts.Action.LevelEnter;
			store.Context.RewiredAction = RewiredConsts.Action.Interact;
			store.Crouch.RewiredAction = RewiredConsts.Action.Crouch;
			store.PushPull.RewiredAction = RewiredConsts.Action.PushPull;
			store.BasicAttack.RewiredAction = RewiredConsts.Action.Attack;
			store.Pickup.RewiredAction = RewiredConsts.Action.Pickup;
			store.GroundPound.RewiredAction = RewiredConsts.Action.GroundPound;
			store.TwirlJump.RewiredAction = RewiredConsts.Action.TwirlJump;
			store.LayleeThrow.RewiredAction = RewiredConsts.Action.LayleeThrow;
			store.EnterClimb2D.RewiredAction = RewiredConsts.Action.EnterClimb2D;
			store.EnterDoor2D.RewiredAction = RewiredConsts.Action.EnterDoor2D;
			store.TonicAction.RewiredAction = RewiredConsts.Action.TonicAction;
			store.ScrewThis.RewiredAction = RewiredConsts.Action.ScrewThis;
		}

		// The prefab's bee guard armour, its looks and its hit and pickup parts.
		static void AddPrefabParts(GameObject player)
		{
			player.AddComponent<PlayerBeeGuardArmour>();
			ModelHookID head = ScriptableObject.CreateInstance<ModelHookID>();
			Head(player.transform.Find("Model"), head);
			Transform layleeModel = player.GetComponent<PlayerLayleeHandler>().DetachedLaylee.Animator.transform;
			Head(layleeModel, head);
			layleeModel.gameObject.AddComponent<CharacterSkins>();
			GameObject revealer = new GameObject("SecretRevealer");
			revealer.transform.SetParent(player.transform, false);
			GameObject tonicBlast = new GameObject("TonicActiveTrigger");
			tonicBlast.SetActive(false);
			tonicBlast.transform.SetParent(revealer.transform, false);
			tonicBlast.AddComponent<SphereCollider>().isTrigger = true;
			revealer.AddComponent<PlayerHiddenAreaRevealer>().TonicActiveTrigger = tonicBlast.GetComponent<SphereCollider>();
			PlayerSecretSonar sonar = player.AddComponent<PlayerSecretSonar>();
			sonar.TonicHook = head;
			sonar.Revealer = revealer.GetComponent<PlayerHiddenAreaRevealer>();
			player.transform.Find("Model").GetComponent<CharacterSkins>().ObjectEventDispatcher = player.GetComponent<ObjectEventDispatcher>();
			GameObject yl = player.transform.Find("Models").GetComponent<PlayerXFModels>().YL.XFModel;
			GameObject face = new GameObject("Face");
			face.transform.SetParent(yl.transform, false);
			SkinnedMeshRenderer faceRenderer = face.AddComponent<SkinnedMeshRenderer>();
			faceRenderer.sharedMesh = new Mesh();
			faceRenderer.sharedMesh.AddBlendShapeFrame("Blink", 100f, new Vector3[0], null, null);
			faceRenderer.sharedMesh.AddBlendShapeFrame("MouthOpen", 100f, new Vector3[0], null, null);
			yl.AddComponent<SkinnedMeshRendererLookup>().Renderers = new[] { new SkinnedMeshRendererLookup.RendererData { Renderer = faceRenderer } };
			yl.AddComponent<ClearPlayerBlendShapesPreReset>();
			GameObject body = new GameObject("Body");
			body.transform.SetParent(yl.transform, false);
			PlayerMaterial material = player.GetComponent<PlayerMaterial>();
			material.Renderers = new Renderer[] { body.AddComponent<SkinnedMeshRenderer>() };
			material.LayleeRenderers = new Renderer[0];
			GameObject landDust = new GameObject("LandDust");
			landDust.SetActive(false);
			landDust.AddComponent<Destroy>().Delay = 0.5f;
			player.transform.Find("Model").GetComponent<VisualEffects>().AnimationEffects.Add(new VisualEffects.AnimationEffect { EffectIdentifier = "Landed", EffectPrefab = landDust });
			player.GetComponent<PlayerLogic>().PlayerFX.LandedVisualEffect = "Landed";
			PlayerStates states = player.GetComponent<PlayerLogic>().States;
			states.State2DIdle.EdgeCapsuleConfig = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			states.State2DCrouch.CrouchConfig = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
		}

		static void Head(Transform model, ModelHookID hook)
		{
			Transform head = new GameObject("Head").transform;
			head.SetParent(model, false);
			model.GetComponent<ModelHookLookup>().Hooks.Add(new ModelHookLookup.ModelHook { HookID = hook, Transform = head });
		}

		// The prefab's body falling by the player's own gravity only, its joint for attaching to a body, its stuck monitor, its mover that follows moving ground, and the
		// capsules of standing on an edge and swimming, the underwater effect lerp and buoyant water-surface gravity its water states use, its 2D collision
		// adjustment curve, its audio with the footstep switch of each built-in surface.
		static void MotionParts(PlayerLogic logic)
		{
			GameObject player = logic.gameObject;
			player.GetComponent<Rigidbody>().useGravity = false;
			CapsuleControllerConfig swimming = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			logic.States.State3DSwimSurfaceIdle.SwimmingConfig = swimming;
			logic.States.State3DSwimSurfaceMotion.SwimmingConfig = swimming;
			logic.States.State3DSwimSurfaceBoost.SwimmingConfig = swimming;
			logic.States.State2DIdle.EdgeCapsuleConfig = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			logic.States.State2DIdle.EdgeCapsuleConfig.Center = new Vector3(0f, 1f, 0f);
			logic.PlayerFX.UnderwaterFXEmissionLerp = ScriptableObject.CreateInstance<MoveLerp>();
			logic.CollisionAdjust.ReduceYVelocityAngleVersusScalarCurve = new AnimationCurve();
			PlayerAudio audio = player.AddComponent<PlayerAudio>();
			audio.StartedSpawnEvent = new AK.Wwise.Event();
			audio.StartedDespawnEvent = new AK.Wwise.Event();
			logic.Ground.DefaultObjectSurfaceSettings.Effects.AudioSwitchValue = new SerialisedWwiseID { Name = "Ground" };
			logic.Ground.WaterObjectSurfaceSettings.Effects.AudioSwitchValue = new SerialisedWwiseID { Name = "Water" };
			logic.Ground.StickyObjectSurfaceSettings.Effects.AudioSwitchValue = new SerialisedWwiseID { Name = "Sticky" };
			logic.GravitySets.Gravity3DWaterSurface.Gravity = 20f;
			logic.GravitySets.Gravity3DWaterSurface.DragYUpwards = 6f;
			logic.GravitySets.Gravity3DWaterSurface.DragYDownwards = 6f;
			player.AddComponent<ConfigurableJoint>();
			player.AddComponent<PlayerStuckMonitor>();
			GameObject groundTrigger = new GameObject("GroundMoverTrigger");
			groundTrigger.layer = Layers.LayerDetectionTrigger.ID;
			groundTrigger.transform.SetParent(player.transform, false);
			groundTrigger.AddComponent<SphereCollider>().isTrigger = true;
			player.AddComponent<PlayerMovableByGroundRigidbodyMover>().ActivateTrigger = groundTrigger.AddComponent<ColliderObserver>();
		}

		// What the prefab holds for the 2D states: the sticky surface, the netting tracker (sensing detection-trigger volumes),
		// and the states' data assets.
		static void Add2DStateParts(PlayerLogic logic)
		{
			logic.Ground.StickyObjectSurfaceSettings.Movement.SurfaceType = SurfaceType.Sticky;
			GameObject netting = new GameObject("NettingTracker");
			netting.layer = Layers.LayerDetectionTrigger.ID;
			netting.transform.SetParent(logic.transform, false);
			netting.transform.localPosition = new Vector3(0f, 1f, 0f);
			netting.AddComponent<SphereCollider>().isTrigger = true;
			netting.AddComponent<NettingTracker>().DefaultObjectSurfaceSettings = logic.Ground.DefaultObjectSurfaceSettings;
			netting.AddComponent<NettingTrackerCollider>();
			MoveLerp move = logic.LerpSets.DefaultLerpSet.Accel.Move;
			FillEmptyFields(logic.States, type => StateAsset(type, move), new System.Collections.Generic.HashSet<object>());
			FillEmptyFields(logic.LerpSets, type => StateAsset(type, move), new System.Collections.Generic.HashSet<object>());
			FillEmptyFields(logic.PlayerFX, type => StateAsset(type, move), new System.Collections.Generic.HashSet<object>());
			logic.GetComponent<PlayerAsk>().GroundPoundChargedPlayerAbilityID = ScriptableObject.CreateInstance<PlayerAbilityID>();
		}

		// The ability ids, speed sets and capsule configs the states name: each id its own asset, the speed sets at the
		// default speed, the capsules the standing one.
		static object StateAsset(System.Type type, MoveLerp move)
		{
			if (type == typeof(PlayerAbilityID))
				return ScriptableObject.CreateInstance<PlayerAbilityID>();
			if (type == typeof(SpeedSet))
				return Speed(8f);
			if (type == typeof(RotateLerpV2))
				return ScriptableObject.CreateInstance<RotateLerpV2>();
			if (type == typeof(MoveLerpV2))
				return ScriptableObject.CreateInstance<MoveLerpV2>();
			if (type == typeof(MoveLerp))
				return move;
			if (type != typeof(CapsuleControllerConfig))
				return null;
			CapsuleControllerConfig capsule = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			capsule.Center = new Vector3(0f, 1f, 0f);
			return capsule;
		}

		// The prefab's head tracker that looks at carried items and targets, the tongue's reach and timing in 2D and 3D, the
		// throwable pickers' range as far as the tongue reaches and the head's scale that held items take.
		static void CarryParts(GameObject player, PlayerTongue tongue)
		{
			player.AddComponent<PlayerItemHeadTracker>();
			PlayerThrow playerThrow = player.GetComponent<PlayerThrow>();
			playerThrow.ThrowablePicker2D.GetComponent<SphereCollider>().radius = 4.5f;
			playerThrow.ThrowablePicker3D.GetComponent<SphereCollider>().radius = 4.5f;
			ModelTransformScale headScale = ScriptableObject.CreateInstance<ModelTransformScale>();
			JsonUtility.FromJsonOverwrite("{\"mUniformScale\":1}", headScale);
			player.GetComponent<PlayerLogic>().YookaHeadScale = headScale;
			tongue.TongueParams2D = TongueReach();
			tongue.TongueParams3D = TongueReach();
		}

		static TongueParams TongueReach()
		{
			TongueParams reach = ScriptableObject.CreateInstance<TongueParams>();
			reach.GrabStretchProgressKeys = new[] { new PlayerTongue.GrabStretchProgress { Progress = 0f }, new PlayerTongue.GrabStretchProgress { Progress = 1f } };
			TweenParams tween = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 0.15f };
			reach.TongueOutParams = new PlayerTongue.TongueTweenParams { NearParams = tween, FarParams = tween };
			reach.TongueReturnParams = new PlayerTongue.TongueTweenParams { NearParams = tween, FarParams = tween };
			reach.TongueItemClips = new PlayerTongue.TongueClips();
			reach.TongueNoItemClips = new PlayerTongue.TongueClips();
			return reach;
		}

		// Detached Laylee's attack when she is thrown, off until she is; the 3D picker's cone preferring the nearest, most ahead;
		// the tongue's fast return and the walls it and the throws stop at; the 2D throw; the head's hook.
		static void AddThrowParts(PlayerLogic logic)
		{
			GameObject laylee = logic.GetComponent<PlayerLayleeHandler>().DetachedLaylee.gameObject;
			laylee.AddComponent<Attacker>();
			GameObject attack = new GameObject("LayleeThrowAttack");
			attack.transform.SetParent(laylee.transform, false);
			attack.layer = Layers.LayerAttack.ID;
			SphereCollider attackCollider = attack.AddComponent<SphereCollider>();
			attackCollider.isTrigger = true;
			attackCollider.enabled = false;
			Attack layleeThrow = attack.AddComponent<Attack>();
			layleeThrow.AttackType = AttackTypes.LayleeThrow;
			layleeThrow.enabled = false;
			PlayerThrow playerThrow = logic.GetComponent<PlayerThrow>();
			PlayerSight3DThrowableTracker cone = playerThrow.ThrowablePicker3D.GetComponent<PlayerSight3DThrowableTracker>();
			cone.PriorityFalloffForward = AnimationCurve.Linear(0f, 1f, 1f, 0.2f);
			cone.PriorityFalloffLeftRight = AnimationCurve.Linear(0f, 1f, 1f, 0.2f);
			PlayerTongue tongue = logic.GetComponent<PlayerTongue>();
			tongue.TongueParams2DFastReturn = TongueReach();
			tongue.WallLayerMask = Layers.LayerDefault.Mask;
			playerThrow.WallLayerMask = Layers.LayerDefault.Mask;
			playerThrow.Params2D = new ProjectileParams { InitialDirection = Vector3.right, Speed = 12f };
			playerThrow.Params3D = new ProjectileParams { Gravity = 20f };
			playerThrow.ThrowHeightOverDistance = AnimationCurve.Linear(0f, 0.5f, 10f, 2f);
			playerThrow.ThrowableDefaultTarget3D = new GameObject("ThrowableDefaultTarget3D").transform;
			playerThrow.ThrowableDefaultTarget3D.SetParent(logic.transform.Find("Model"), false);
			playerThrow.ThrowableDefaultTarget3D.localPosition = new Vector3(0f, 0f, 6f);
			logic.YookaHeadHookID = logic.transform.Find("Model").GetComponent<ModelHookLookup>().Hooks[0].HookID;
		}


		// The prefab's attack volumes of the tail, roll, rebound and ground pound attacks, beside its jump-on and sharp-head ones;
		// its roll speed ramps, its crouch capsule standing on the feet and its 2D and 3D bounce-off stats.
		static void AddAttackParts(PlayerLogic logic)
		{
			logic.JumpStatSets.L3DDefaultBounceOff = ScriptableObject.CreateInstance<PlayerJumpBounceOffStats>();
			foreach (AttackTypes type in new[] { AttackTypes.BasicGround, AttackTypes.BasicGroundProp, AttackTypes.RollAttack, AttackTypes.RollRebound, AttackTypes.GroundPound, AttackTypes.GroundPoundProp, AttackTypes.GroundPoundUpgrade, AttackTypes.GroundPoundUpgradeProp })
			{
				GameObject attack = new GameObject(type + "Attack");
				attack.transform.SetParent(logic.transform, false);
				attack.layer = Layers.LayerAttack.ID;
				if (type == AttackTypes.RollAttack)
					attack.AddComponent<BoxCollider>().isTrigger = true;
				else
					attack.AddComponent<SphereCollider>().isTrigger = true;
				Attack volume = attack.AddComponent<Attack>();
				volume.AttackType = type;
				volume.enabled = false;
			}
			GameObject detector = new GameObject("RollAttackDetector");
			detector.transform.SetParent(logic.transform, false);
			detector.layer = Layers.LayerAttack.ID;
			BoxCollider detectorVolume = detector.AddComponent<BoxCollider>();
			detectorVolume.isTrigger = true;
			detectorVolume.enabled = false;
			AttackDetector rollDetector = detector.AddComponent<AttackDetector>();
			rollDetector.AttackType = AttackTypes.RollAttack;
			foreach (PlayerStateRollAttack roll in new PlayerStateRollAttack[] { logic.States.State2DRollAttack, logic.States.State3DRollAttack })
			{
				roll.Detector.RollAttackDetector = rollDetector;
				roll.Detector.RollAttack = logic.transform.Find("RollAttackAttack").GetComponent<Attack>();
			}
			logic.JumpStatSets.L2DDefaultBounceOff = ScriptableObject.CreateInstance<PlayerJumpBounceOffStats>();
			logic.States.State2DCrouch.CrouchConfig.Height = 1f;
			logic.States.State2DCrouch.CrouchConfig.Center = new Vector3(0f, 0.5f, 0f);
			logic.States.Common.CommonRollAttack.Speed2DRollYookaSoloRampUp = new System.Collections.Generic.List<SpeedSet> { Speed(12f), Speed(14f) };
			logic.States.Common.CommonRollAttack.Speed2DRollYLTeamRampUp = new System.Collections.Generic.List<SpeedSet> { Speed(14f), Speed(16f) };
		}

		// The head's attackable collider, listed by type for the states that switch it off.
		static void AddAttackableColliders(PlayerLogic logic)
		{
			GameObject head = new GameObject("YookaHeadAttackable");
			head.layer = Layers.LayerAttackable.ID;
			head.transform.SetParent(logic.transform, false);
			head.transform.localPosition = new Vector3(0f, 1.5f, 0f);
			SphereCollider headCollider = head.AddComponent<SphereCollider>();
			headCollider.radius = 0.3f;
			headCollider.isTrigger = true;
			PlayerAttackableColliders colliders = logic.gameObject.AddComponent<PlayerAttackableColliders>();
			colliders.ObjectEventDispatcher = logic.GetComponent<ObjectEventDispatcher>();
			colliders.AttackableColliders = new System.Collections.Generic.List<PlayerAttackableColliders.ColliderItem>
			{
				new PlayerAttackableColliders.ColliderItem { ColliderType = PlayerAttackableColliders.ColliderType.YookaHead, AttackableCollider = head.AddComponent<AttackableCollider>() }
			};
		}

		// The quill burst the player's QuillDropper spawns on death, the pickup collector, and the 2D death animation whose
		// last frame tells the dead state it has ended.
		public static void AddDeathDrop(PlayerLogic logic)
		{
			QuillDropper dropper = logic.GetComponent<QuillDropper>();
			Reward quills = ScriptableObject.CreateInstance<Reward>();
			quills.RewardPrefab = PckTests.QuillPrefab<BasePickup>(1, true).gameObject;
			quills.RewardPrefab.AddComponent<PoolableGameObject>();
			foreach (string name in new[] { "QuillBurst2D", "QuillBurstOW" })
			{
				GameObject prefab = new GameObject(name);
				prefab.SetActive(false);
				prefab.AddComponent<PoolableGameObject>();
				prefab.AddComponent<RewardBurstController>().Reward = quills;
				if (name == "QuillBurst2D") dropper.DropPrefab2D = prefab; else dropper.DropPrefabOW = prefab;
			}
			AddPickupCollector(logic, Layers.LayerPlayer.ID);
			AddDeathAnimation(logic);
		}

		// The pickup collector the prefab carries, on the given layer.
		public static void AddPickupCollector(PlayerLogic logic, int layer)
		{
			GameObject collector = new GameObject("Pickup collector");
			collector.layer = layer;
			collector.transform.SetParent(logic.transform, false);
			collector.AddComponent<SphereCollider>().isTrigger = true;
			collector.AddComponent<Rigidbody>().isKinematic = true;
			collector.AddComponent<PickupCollectTrigger>();
		}

		// The 2D death animation, whose last frame tells the dead state it has ended.
		public static void AddDeathAnimation(PlayerLogic logic)
		{
			AnimationClip dead = new AnimationClip();
			dead.AddEvent(new AnimationEvent { functionName = "EndFlag", stringParameter = "2DDeadEnd", time = 0.2f });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Idle");
			controller.AddState("2DDeadStart", dead);
			logic.MyPlayerXFModels.GetAnimatorCurrent().runtimeAnimatorController = controller;
		}

		// The hands' rope-tracker trigger and the rope climbing and jump-off settings.
		internal static void AddRopeHands(PlayerLogic logic)
		{
			GameObject hands = new GameObject("SwingingRopeTrackerCollider");
			hands.layer = Layers.LayerDetectionTrigger.ID;
			hands.transform.SetParent(logic.transform, false);
			hands.transform.localPosition = new Vector3(0f, 1.5f, 0f);
			hands.AddComponent<SphereCollider>().isTrigger = true;
			hands.AddComponent<SwingingRopeTrackerCollider>();
			foreach (PlayerState2DSwingingRopeMotion.ClimbRopeSettings climb in new[] { logic.States.State2DSwingingRopeMotion.ClimbStaticRopeSettings, logic.States.State2DSwingingRopeMotion.ClimbNonStaticRopeSettings })
			{
				climb.ClimbSpeedUpwards = Speed(3f);
				climb.ClimbSpeedDownwards = Speed(5f);
			}
			logic.Motion.MotionLinear.DefaultMoveLerp = ScriptableObject.CreateInstance<MoveLerp>();
			logic.Motion.MotionLinear.DefaultMoveLerp.Acceleration = 20f;
			logic.States.Common.Common2DSwingingRope.JumpFromStaticRopeSettings.RetainVelocityMultiplier = 1f;
			logic.States.Common.Common2DSwingingRope.JumpFromNonStaticRopeSettings.RetainVelocityMultiplier = 1f;
		}

	

		// A push/pull block with its ground, falling-ground, snap and occupier checks, and with one handle on its -X face
		// where asked (as the prefab holds it).
		public static PushPullHandleHolder PushPullBlock(Vector3 position, bool withHandle)
		{
			GameObject block = new GameObject("Push pull block");
			block.SetActive(false);
			block.transform.position = position;
			block.AddComponent<BoxCollider>();
			block.AddComponent<Rigidbody>();
			block.AddComponent<RigidbodyMover>();
			block.AddComponent<ObjectEventDispatcher>();
			block.AddComponent<OnDisableNotifier>();
			SimpleTweenerFixedUpdate snap = block.AddComponent<SimpleTweenerFixedUpdate>();
			snap.Params = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 0.3f };
			PushPullHandleHolder holder = block.AddComponent<PushPullHandleHolder>();
			holder.HandlesParent = new GameObject("Handles").transform;
			holder.HandlesParent.SetParent(block.transform, false);
			if (withHandle)
			{
				GameObject handle = new GameObject("Handle");
				handle.transform.SetParent(holder.HandlesParent, false);
				BoxCollider handleArea = handle.AddComponent<BoxCollider>();
				handleArea.center = new Vector3(-0.75f, 0f, 0f);
				handleArea.size = new Vector3(0.5f, 1f, 1f);
				handleArea.isTrigger = true;
				handle.AddComponent<PushPullHandleHolderHandleTriggerEventSender>();
				new GameObject("Grab prompt").AddComponent<StartConversationOnTriggerEnter>().transform.SetParent(handle.transform, false);
			}
			holder.GroundTrigger = PushPullPart<PushPullHandleHolderGroundCheckTriggerEventSender>(block, "Ground check", new Vector3(0f, -0.5f, 0f), new Vector3(0.8f, 0.2f, 0.8f));
			holder.FallingGroundTrigger = PushPullPart<PushPullHandleHolderGroundCheckTriggerEventSender>(block, "Falling ground check", new Vector3(0f, -0.5f, 0f), new Vector3(0.8f, 0.2f, 0.8f));
			PushPullPart<PushPullHandleHolderSnapToPositionTriggerEventSender>(block, "Snap check", Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f));
			PushPullPart<PushPullHandleHolderSnapToPositionOccupierTriggerEventSender>(block, "Occupier check", Vector3.zero, new Vector3(0.9f, 0.9f, 0.9f));
			block.SetActive(true);
			return holder;
		}

		static T PushPullPart<T>(GameObject block, string name, Vector3 position, Vector3 size) where T : Component
		{
			GameObject part = new GameObject(name);
			part.transform.SetParent(block.transform, false);
			part.transform.localPosition = position;
			BoxCollider area = part.AddComponent<BoxCollider>();
			area.size = size;
			area.isTrigger = true;
			return part.AddComponent<T>();
		}

		// An entrance's path for the player (points in world space, 1 second each way) and a graph running the given actions.
		public static PathFollower.InitialiseParams EntrancePath(params Vector3[] points)
		{
			GameObject holder = new GameObject("Entrance path");
			holder.SetActive(false);
			PointsPath path = holder.AddComponent<PointsPath>();
			foreach (Vector3 p in points)
			{
				Transform point = new GameObject("Point").transform;
				point.position = p;
				if (path.Points.Count > 0)
					path.PathLength += Vector3.Distance(path.Points[path.Points.Count - 1].position, p);
				path.Points.Add(point);
			}
			holder.SetActive(true);
			return new PathFollower.InitialiseParams { Path = path, StartRunning = true,
				TraversalParams = new PathTraversalParams { Type = PathTraversalParams.TypeEnum.TimeSeconds, TimeSeconds = 1f },
				TweeningParams = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear } };
		}

		public static NodeCanvas.StateMachines.FSMOwner Graph(GameObject holder, params NodeCanvas.Framework.ActionTask[] actions)
		{
			NodeCanvas.StateMachines.FSM fsm = new NodeCanvas.StateMachines.FSM();
			NodeCanvas.StateMachines.ActionState state = fsm.AddActionState("Run");
			foreach (NodeCanvas.Framework.ActionTask action in actions)
				state.AddAction(action);
			NodeCanvas.StateMachines.FSMOwner owner = holder.AddComponent<NodeCanvas.StateMachines.FSMOwner>();
			owner.enableAction = NodeCanvas.Framework.GraphOwner.EnableAction.DoNothing;
			owner.behaviour = fsm;
			return owner;
		}
	}
}
