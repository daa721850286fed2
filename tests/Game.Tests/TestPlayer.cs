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
			CollidesOnlyWith(Layers.LayerCollidesWithBackgroundAndItself, Layers.LayerDefault, Layers.LayerCollidesWithBackgroundAndItself);
			CollidesOnlyWith(Layers.LayerOnlyCollidesWithDynamicGround, Layers.LayerDynamicGround);
			CollidesOnlyWith(Layers.LayerAttack, Layers.LayerAttackable, Layers.LayerPlayer);
			GameObject player = new GameObject("Player");
			player.SetActive(false);
			player.tag = Tags.TagPlayer;
			player.layer = Layers.LayerPlayer.ID;
			player.transform.position = position;
			player.AddComponent<Rigidbody>();
			player.AddComponent<CapsuleCollider>();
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
			}
			player.AddComponent<CapsuleController>();
			player.AddComponent<RigidbodyMover>();
			ObjectEventDispatcher events = player.AddComponent<ObjectEventDispatcher>();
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
			model.AddComponent<VisualEffects>();
			model.AddComponent<SoundEffects>();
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
			SecretSonar(logic, model.GetComponent<ModelHookLookup>());
			player.SetActive(true);
			Engine.Tick();
			return logic;
		}

		// The project's layer collision matrix, as far as the player's parts use it.
		static void CollidesOnlyWith(Layers.LayerItem layer, params Layers.LayerItem[] others)
		{
			for (int other = 0; other < 32; other++)
				Physics.IgnoreLayerCollision(layer.ID, other, System.Array.FindIndex(others, o => o.ID == other) < 0);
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
			foreach (System.Reflection.FieldInfo stateField in typeof(PlayerStates).GetFields())
			{
				object state = stateField.GetValue(logic.States);
				if (!(state is PlayerState))
					continue;
				foreach (System.Reflection.FieldInfo field in state.GetType().GetFields())
				{
					if (field.FieldType == typeof(PlayerLerpSet) && field.GetValue(state) == null)
						field.SetValue(state, lerpSet);
				}
			}
			SetInput(logic.InputStore);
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
		public static PlayerInputStore SetInput(PlayerInputStore store)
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
			return store;
		}

		// The secret sonar: it shows secret hints and shoots the hidden-area revealer from the tonic hook.
		static void SecretSonar(PlayerLogic logic, ModelHookLookup hooks)
		{
			PlayerSecretSonar sonar = logic.gameObject.AddComponent<PlayerSecretSonar>();
			sonar.TonicHook = ScriptableObject.CreateInstance<ModelHookID>();
			GameObject hook = new GameObject("TonicHook");
			hook.transform.SetParent(hooks.transform, false);
			hook.transform.localPosition = new Vector3(0f, 1.5f, 0f);
			hooks.Hooks.Add(new ModelHookLookup.ModelHook { HookID = sonar.TonicHook, Transform = hook.transform });
			GameObject revealer = new GameObject("PlayerHiddenAreaRevealer");
			revealer.transform.SetParent(logic.transform, false);
			sonar.Revealer = revealer.AddComponent<PlayerHiddenAreaRevealer>();
			GameObject trigger = new GameObject("TonicActiveTrigger");
			trigger.SetActive(false);
			trigger.transform.SetParent(revealer.transform, false);
			sonar.Revealer.TonicActiveTrigger = trigger.AddComponent<SphereCollider>();
			sonar.Revealer.TonicActiveTrigger.isTrigger = true;
		}
	}
}
