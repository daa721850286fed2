using System.Collections.Generic;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EnmTests : TestScene
	{
		static GameObject Enemy(string name, int maxHealth)
		{
			GameObject enemy = new GameObject(name);
			enemy.SetActive(false);
			GameObject model = new GameObject("Model");
			model.transform.SetParent(enemy.transform, false);
			model.AddComponent<Animator>();
			model.AddComponent<ModelHookLookup>();
			enemy.AddComponent<ObjectEventDispatcher>();
			enemy.AddComponent<HealthArmour>();
			enemy.AddComponent<Health>().MaxHealth = maxHealth;
			enemy.AddComponent<Rigidbody>().useGravity = false;
			enemy.AddComponent<RigidbodyMover>();
			return enemy;
		}

		static T Controller<T>(GameObject enemy) where T : EnemyController
		{
			T controller = enemy.AddComponent<T>();
			controller.EnemyMain = enemy;
			controller.Colliders = new List<Collider>();
			controller.DeactivateOnDeath = new List<GameObject>();
			controller.TriggerableComponents = new List<Behaviour>();
			return controller;
		}

		static GameObject Shot(string name)
		{
			GameObject shot = new GameObject(name);
			shot.SetActive(false);
			shot.AddComponent<Rigidbody>().useGravity = false;
			shot.AddComponent<PoolableGameObject>();
			shot.AddComponent<Destroy>();
			shot.AddComponent<RigidbodyMover>();
			Projectile projectile = shot.AddComponent<Projectile>();
			projectile.MaxLifeTime = 0.5f;
			projectile.Params.Speed = 10f;
			return shot;
		}

		static void AttackData(AttackTypes attack, EAttackables receiver, int damage)
		{
			GameObject managers = new GameObject("AttackDataManager");
			managers.SetActive(false);
			AttackDataManager attackData = managers.AddComponent<AttackDataManager>();
			attackData.AttackDataList = new List<AttackDataManager.AttackData>
			{
				new AttackDataManager.AttackData { AttackType = attack, ReceivingAttackerType = receiver, Damage = damage, AttackedStatusEffectsData = new List<StatusEffectData>(), AttackerStatusEffectsData = new List<StatusEffectData>() }
			};
			managers.SetActive(true);
		}

		static AttackableCollider Target(string name, int maxHealth)
		{
			GameObject target = new GameObject(name);
			target.SetActive(false);
			target.AddComponent<ObjectEventDispatcher>();
			target.AddComponent<Health>().MaxHealth = maxHealth;
			target.AddComponent<Attackable>().Type = EAttackables.Player;
			target.AddComponent<BoxCollider>();
			AttackableCollider hitbox = target.AddComponent<AttackableCollider>();
			target.SetActive(true);
			return hitbox;
		}

		// A spikey snail's spikes, a trigger its attacker starts.
		static Attack SnailSpikes()
		{
			GameObject spikes = new GameObject("Spikes");
			spikes.SetActive(false);
			spikes.AddComponent<Attacker>();
			spikes.AddComponent<BoxCollider>().isTrigger = true;
			Attack attack = spikes.AddComponent<Attack>();
			attack.AttackType = AttackTypes.SpikeySnailNoRoll;
			spikes.SetActive(true);
			return attack;
		}
		[Fact]
		public void ENM_28_ArmourAbsorbsFirstAndDeathSpawnsItsPrefab()
		{
			GameObject reward = new GameObject("Quill reward");
			GameObject crab = new GameObject("Crab");
			crab.SetActive(false);
			ObjectEventDispatcher events = crab.AddComponent<ObjectEventDispatcher>();
			HealthArmour armour = crab.AddComponent<HealthArmour>();
			armour.MaxArmour = 2;
			Health health = crab.AddComponent<Health>();
			health.MaxHealth = 3;
			InstantiateOnDeath drop = crab.AddComponent<InstantiateOnDeath>();
			drop.Prefab = reward;
			drop.Offset = Vector3.up;
			crab.transform.position = new Vector3(4f, 0f, 0f);
			List<int> healthChanges = new List<int>();
			int depleted = 0;
			int armourDepleted = 0;
			events.Subscribe<HealthAlteredEvent>(e => healthChanges.Add(e.NewHealth));
			events.Subscribe<HealthDepletedEvent>(e => depleted++);
			events.Subscribe<HealthArmourDepletedEvent>(e => armourDepleted++);
			crab.SetActive(true);
			Frames(1);
			Assert.Equal(3, health.CurrentHealth);
			Assert.Equal(2, armour.CurrentArmour);
			health.SetMaxHealth(4);
			Assert.Equal(4, health.CurrentHealth);

			health.SubtractHealth(3);
			Assert.Equal(0, armour.CurrentArmour);
			Assert.Equal(1, armourDepleted);
			Assert.Equal(3, health.CurrentHealth);
			health.SetMaxHealth(5);
			Assert.Equal(3, health.CurrentHealth);

			health.Invulnerable = true;
			health.SubtractHealth(5);
			Assert.Equal(3, health.CurrentHealth);
			health.Invulnerable = false;
			health.SubtractHealth(5);
			Assert.True(health.IsDead());
			Assert.Equal(new[] { 3, 4, 3, 0 }, healthChanges);
			Assert.Equal(1, depleted);
			GameObject[] copies = System.Array.FindAll(Object.FindObjectsOfType<GameObject>(), g => g != reward && g.name.StartsWith("Quill reward"));
			Assert.Single(copies);
			Assert.Equal(new Vector3(4f, 1f, 0f), copies[0].transform.position);
		}

		[Fact]
		public void ENM_30_LauncherFiresABurstOfPooledProjectilesThatExpire()
		{
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject shot = Shot("Spit");

			GameObject turret = new GameObject("Turret");
			turret.SetActive(false);
			turret.transform.rotation = Quaternion.LookRotation(Vector3.right);
			ObjectEventDispatcher events = turret.AddComponent<ObjectEventDispatcher>();
			ProjectileLauncher launcher = turret.AddComponent<ProjectileLauncher>();
			launcher.Owner = turret;
			launcher.ObjEventDispatcher = events;
			launcher.Projectile = shot;
			launcher.BurstMode = true;
			launcher.BurstProjectilesNumber = 3;
			launcher.BurstProjectilesDelay = 0.1f;
			launcher.TimeBetweenShots = 1f;
			List<Projectile> fired = new List<Projectile>();
			int starts = 0;
			int ends = 0;
			events.Subscribe<ProjectileFiredEvent>(e => fired.Add(e.Projectile));
			events.Subscribe<ProjectileLauncherBurstStart>(e => starts++);
			events.Subscribe<ProjectileLauncherBurstEnd>(e => ends++);
			turret.SetActive(true);
			Frames(1);

			launcher.StartShooting();
			Frames(1);
			Assert.Single(fired);
			Assert.Equal(1, starts);
			Seconds(0.3f);
			Assert.Equal(3, fired.Count);
			Assert.Equal(1, ends);
			Assert.False(launcher.IsShooting);
			Assert.True(fired[0].transform.position.x > 2f);
			Assert.Equal(0f, fired[0].transform.position.z, 3);

			Seconds(0.5f);
			Assert.Equal(3, fired.Count);
			Assert.All(fired, p => Assert.False(p.gameObject.activeSelf));
			Assert.True(fired[0].PoolableGameObject.IsCurrentlyPooled);

			fired.Clear();
			launcher.FireMultipleProjectiles = true;
			launcher.AttachmentPoints = new[] { new GameObject("Left").transform, new GameObject("Right").transform };
			launcher.StartShooting();
			Seconds(1f);
			Assert.Equal(6, fired.Count);
			Assert.Equal(2, starts);
			Assert.Equal(2, ends);
			Assert.False(launcher.IsShooting);
		}

		[Fact]
		public void ENM_01_EnemyDiesAtZeroHealthAndComesBackOnReset()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject enemy = Enemy("Minion", 2);
			BoxCollider body = enemy.AddComponent<BoxCollider>();
			GameObject eyes = new GameObject("Eyes");
			eyes.transform.SetParent(enemy.transform, false);
			EnemyController controller = Controller<EnemyController>(enemy);
			controller.Colliders.Add(body);
			controller.DeactivateOnDeath.Add(eyes);
			List<EnemyController> killed = new List<EnemyController>();
			int killedHere = 0;
			EventDispatcher<EnemyKilledEvent>.Subscribe(e => killed.Add(e.Enemy));
			enemy.GetComponent<ObjectEventDispatcher>().Subscribe<EnemyKilledEvent>(e => killedHere++);
			enemy.SetActive(true);
			Frames(1);

			enemy.GetComponent<Health>().SubtractHealth(1);
			Assert.Empty(killed);
			controller.Kill();
			Assert.True(controller.IsDead);
			Assert.Equal(new[] { controller }, killed);
			Assert.Equal(1, killedHere);
			Assert.False(body.enabled);
			Assert.False(eyes.activeSelf);

			controller.DoReset();
			Assert.True(body.enabled);
			Assert.True(eyes.activeSelf);
			Assert.Single(killed);
		}

		[Fact]
		public void ENM_21_DirectionalJetpackFliesOneWayAndLeansIntoIt()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject enemy = Enemy("Jetpack", 1);
			EnemyLeaning leaning = enemy.AddComponent<EnemyLeaning>();
			leaning.RotationDrag = 0.5f;
			JetpackDirectionalController jetpack = Controller<JetpackDirectionalController>(enemy);
			jetpack.MovementSpeed = 2f;
			jetpack.Params.Direction = Level2DDirection.Up;
			enemy.SetActive(true);
			Frames(1);

			Seconds(1f);
			Vector3 position = enemy.transform.position;
			Assert.InRange(position.y, 1.8f, 2.2f);
			Assert.Equal(0f, position.x, 3);
			Assert.True(leaning.YRotation > 0f);
			Assert.Equal(0f, leaning.XRotation, 3);
			Assert.Equal(leaning.YRotation, enemy.GetComponentInChildren<Animator>().GetFloat("Y"), 3);

			GameObject idle = Enemy("Jetpack without a direction", 1);
			idle.AddComponent<EnemyLeaning>();
			JetpackDirectionalController parked = Controller<JetpackDirectionalController>(idle);
			parked.MovementSpeed = 2f;
			idle.SetActive(true);
			Seconds(0.5f);
			Assert.False(parked.enabled);
			Assert.Equal(Vector3.zero, idle.transform.position);
		}

		[Fact]
		public void ENM_06_FaceDirectionTurnsToFaceRightThenLeft()
		{
			GameObject frog = new GameObject("Frog");
			frog.SetActive(false);
			GameObject model = new GameObject("Model");
			model.transform.SetParent(frog.transform, false);
			FaceDirectionTransform face = frog.AddComponent<FaceDirectionTransform>();
			face.TransformToRotate = model.transform;
			face.Direction = Level2DDirection.Right;
			face.RotationSpeed = 180f;
			face.ForwardInfluece = 0f;
			frog.SetActive(true);
			Frames(1);
			Assert.True(face.IsRotating);

			Seconds(0.25f);
			Assert.InRange(Quaternion.Angle(Quaternion.identity, model.transform.localRotation), 35f, 55f);
			Seconds(0.35f);
			Assert.False(face.IsRotating);
			Assert.False(face.enabled);
			Assert.Equal(1f, model.transform.forward.x, 3);

			face.RotateToDirection(Level2DDirection.Left);
			Assert.True(face.enabled);
			Seconds(1.1f);
			Assert.False(face.IsRotating);
			Assert.Equal(-1f, model.transform.forward.x, 3);
		}

		[Fact]
		public void ENM_25_SelfDestroyingAttackerGoesAfterItsFirstSuccessfulHit()
		{
			Add<GameObjectPooler>("Pooler");
			AttackData(AttackTypes.SpikeySnailNoRoll, EAttackables.Player, 2);
			GameObject puff = new GameObject("Puff");
			puff.SetActive(false);

			AttackableCollider hitbox = Target("Target", 3);

			GameObject spikeBall = new GameObject("Spike ball");
			spikeBall.SetActive(false);
			spikeBall.transform.position = new Vector3(2f, 1f, 0f);
			ObjectEventDispatcher events = spikeBall.AddComponent<ObjectEventDispatcher>();
			spikeBall.AddComponent<Destroy>();
			DestroySelfAttacker attacker = spikeBall.AddComponent<DestroySelfAttacker>();
			attacker.DestroyEffectPrefab = puff;
			attacker.Immediate = true;
			GameObject spikes = new GameObject("Spikes");
			spikes.transform.SetParent(spikeBall.transform, false);
			spikes.AddComponent<SphereCollider>().isTrigger = true;
			Attack attack = spikes.AddComponent<Attack>();
			attack.AttackType = AttackTypes.SpikeySnailNoRoll;
			int successes = 0;
			events.Subscribe<AttackSuccessfulEvent>(e => successes++);
			spikeBall.SetActive(true);
			Frames(1);
			Assert.True(attacker.IsAttackActive(AttackTypes.SpikeySnailNoRoll));

			attack.PerformAttack(hitbox.GetComponent<Collider>());
			Frames(1);

			Assert.Equal(1, hitbox.GetComponent<Health>().CurrentHealth);
			Assert.Equal(1, successes);
			Assert.True(spikeBall == null);
			GameObject[] puffs = System.Array.FindAll(Object.FindObjectsOfType<GameObject>(), g => g != puff && g.name.StartsWith("Puff"));
			Assert.Single(puffs);
			Assert.Equal(new Vector3(2f, 1f, 0f), puffs[0].transform.position);
		}

		[Fact]
		public void ENM_25_ResetStopsAnAttackStartedLaterAndAnAttackTypeUnregisteredWhileActiveStops()
		{
			AttackData(AttackTypes.SpikeySnailNoRoll, EAttackables.Player, 1);
			GameObject snapper = new GameObject("Snapper");
			snapper.SetActive(false);
			Attacker attacker = snapper.AddComponent<Attacker>();
			snapper.AddComponent<BoxCollider>().isTrigger = true;
			Attack attack = snapper.AddComponent<Attack>();
			attack.AttackType = AttackTypes.SpikeySnailNoRoll;
			attack.enabled = false;
			snapper.SetActive(true);
			Frames(1);

			attacker.StartAttack(AttackTypes.SpikeySnailNoRoll);
			Assert.True(attack.IsActive());
			attacker.DoReset();
			Assert.False(attack.IsActive());
			Assert.False(attacker.IsAttacking);
			attacker.StartAttack(AttackTypes.SpikeySnailNoRoll);
			Assert.True(attack.IsActive());

			attacker.UnregisterAttack(attack);
			Assert.False(attacker.IsAttacking);
			attacker.StopAttack(AttackTypes.SpikeySnailNoRoll);
		}

		[Fact]
		public void ENM_29_ExpandingExplosionHitsEachTargetOnceThenGoes()
		{
			AttackData(AttackTypes.BossGeneric, EAttackables.Player, 1);
			AttackableCollider near = Target("Near", 3);
			near.transform.position = new Vector3(1f, 0f, 0f);
			near.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			AttackableCollider far = Target("Far", 3);
			far.transform.position = new Vector3(2.5f, 0f, 0f);
			far.gameObject.AddComponent<Rigidbody>().isKinematic = true;
			GameObject blast = new GameObject("Depth charge blast");
			blast.SetActive(false);
			SphereCollider range = blast.AddComponent<SphereCollider>();
			range.isTrigger = true;
			range.radius = 3f;
			blast.AddComponent<Destroy>();
			ExplosionAttack explosion = blast.AddComponent<ExplosionAttack>();
			explosion.AttackType = AttackTypes.BossGeneric;
			explosion.ExpansionTime = 0.5f;
			blast.SetActive(true);
			explosion.StartAttack();
			Frames(1);
			Assert.True(range.radius > 0f && range.radius < 0.2f);

			Seconds(0.25f);
			Assert.InRange(range.radius, 1.3f, 1.8f);
			Assert.Equal(2, near.GetComponent<Health>().CurrentHealth);
			Assert.Equal(3, far.GetComponent<Health>().CurrentHealth);
			Seconds(0.15f);
			Assert.Equal(2, near.GetComponent<Health>().CurrentHealth);
			Assert.Equal(2, far.GetComponent<Health>().CurrentHealth);

			Seconds(0.2f);
			Assert.True(blast == null);
		}

		[Fact]
		public void ENM_29_FlamesHurtWhatTheirStreamReachesAndALaserFiredAgainHurtsWhatCrossesIt()
		{
			AttackData(AttackTypes.BossGeneric, EAttackables.Player, 1);
			AttackableCollider reached = Target("Reached", 3);
			reached.transform.position = new Vector3(10f, 0f, 4f);
			AttackableCollider aside = Target("Aside", 3);
			aside.transform.position = new Vector3(0f, 0f, 4f);
			GameObject flamethrower = new GameObject("Flamethrower");
			flamethrower.transform.position = new Vector3(10f, 0f, 0f);
			flamethrower.SetActive(false);
			ParticleSystem flames = new GameObject("Flames").AddComponent<ParticleSystem>();
			flames.transform.SetParent(flamethrower.transform, false);
			ParticleSystem.ShapeModule nozzle = flames.shape;
			nozzle.radius = 0.1f;
			nozzle.angle = 0f;
			ParticleSystem.CollisionModule collision = flames.collision;
			collision.enabled = true;
			flames.gameObject.AddComponent<AttackParticles>();
			flamethrower.AddComponent<SphereCollider>().isTrigger = true;
			ParticleAttack stream = flamethrower.AddComponent<ParticleAttack>();
			stream.AttackType = AttackTypes.BossGeneric;
			stream.AlwaysFullPower = true;
			stream.ParticleSystems = new[] { flames };
			flamethrower.SetActive(true);
			stream.StartAttack();
			Seconds(1f);
			Assert.True(reached.GetComponent<Health>().CurrentHealth < 3);
			Assert.Equal(3, aside.GetComponent<Health>().CurrentHealth);

			AttackableCollider crossing = Target("Crossing", 3);
			crossing.transform.position = new Vector3(-5f, 0f, 6f);
			GameObject turret = new GameObject("Laser turret");
			turret.transform.position = new Vector3(0f, 0f, -20f);
			turret.SetActive(false);
			Laser laser = new GameObject("Laser").AddComponent<Laser>();
			laser.transform.SetParent(turret.transform, false);
			laser.Trails = new[] { laser.gameObject.AddComponent<LineRenderer>() };
			turret.AddComponent<SphereCollider>().isTrigger = true;
			RayAttack beam = turret.AddComponent<RayAttack>();
			beam.AttackType = AttackTypes.BossGeneric;
			beam.InfiniteSpeed = true;
			beam.Range = 10f;
			beam.LayersAffected = -1;
			beam.Lasers = new[] { new RayAttack.LaserInfo { LaserBehaviour = laser } };
			beam.HitEffect = new GameObject("Hit effect");
			turret.SetActive(true);
			beam.StartAttack();
			Frames(2);
			beam.StopAttack();
			Frames(2);
			beam.StartAttack();
			Frames(2);
			crossing.transform.position = new Vector3(0f, 0f, -14f);
			Frames(2);
			Assert.Equal(2, crossing.GetComponent<Health>().CurrentHealth);
		}

		[Fact]
		public void ENM_20_IneptipusSensesThePlayerOnlyWithinItsRadius()
		{
			GameObject enemy = Enemy("Ineptipus", 1);
			GameObject sense = new GameObject("Sense");
			sense.transform.SetParent(enemy.transform, false);
			SphereCollider senseArea = sense.AddComponent<SphereCollider>();
			senseArea.isTrigger = true;
			senseArea.radius = 3f;
			sense.AddComponent<EnemyControllerTriggerEventSender>();
			IneptipusController ineptipus = Controller<IneptipusController>(enemy);
			ineptipus.Params.DetectionRange = 3f;
			enemy.SetActive(true);
			GameObject crate = new GameObject("Crate");
			crate.transform.position = new Vector3(1f, 0f, 0f);
			crate.AddComponent<BoxCollider>();
			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(0f, 10f, 0f);
			player.AddComponent<CapsuleCollider>();
			Frames(2);
			Assert.False(ineptipus.PlayerDetected);

			player.transform.position = new Vector3(0f, 2f, 0f);
			Frames(2);
			Assert.True(ineptipus.PlayerDetected);
			player.transform.position = new Vector3(0f, 3.2f, 0f);
			Assert.False(ineptipus.PlayerDetected);
		}

		[Fact]
		public void ENM_19_TriggeredGunFiresBurstsWhileThePlayerIsInItsArea()
		{
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic player = TestPlayer.Build(new Vector3(30f, 0f, 0f));
			player.GetComponent<Rigidbody>().useGravity = false;
			GameObject enemy = Enemy("Gun", 1);
			enemy.AddComponent<DynamicMaterial>();
			enemy.AddComponent<TargetInSightTracker>();
			GameObject barrel = new GameObject("Barrel");
			barrel.transform.SetParent(enemy.transform, false);
			ProjectileLauncher launcher = barrel.AddComponent<ProjectileLauncher>();
			launcher.Owner = enemy;
			launcher.ObjEventDispatcher = enemy.GetComponent<ObjectEventDispatcher>();
			GameObject area = new GameObject("Player trigger");
			area.transform.SetParent(enemy.transform, false);
			BoxCollider trigger = area.AddComponent<BoxCollider>();
			trigger.isTrigger = true;
			area.AddComponent<EnemyControllerTriggerEventSender>();
			GunController gun = Controller<GunController>(enemy);
			gun.Launcher = launcher;
			gun.RotatingElements = new[] { barrel.transform };
			gun.PlayerTrigger = trigger;
			gun.Params.TypeParams = ScriptableObject.CreateInstance<GunTypeParams>();
			gun.Params.TypeParams.Type = GunType.Triggered;
			gun.Params.TypeParams.LauncherParams = new ProjectileLauncherParams { Projectile = Shot("Bullet"), BurstMode = true, BurstProjectilesNumber = 2, BurstProjectilesDelay = 0.1f, TimeBetweenShots = 0.5f, ShootContinuously = true };
			int shots = 0;
			enemy.GetComponent<ObjectEventDispatcher>().Subscribe<ProjectileFiredEvent>(e => shots++);
			enemy.SetActive(true);
			Frames(1);
			Assert.Equal(new Vector3(40f, 40f, 10f), trigger.size);

			Seconds(1f);
			Assert.Equal(0, shots);
			player.transform.position = new Vector3(6f, 0f, 0f);
			Seconds(0.2f);
			Assert.Equal(2, shots);
			Seconds(0.6f);
			Assert.Equal(4, shots);

			player.transform.position = new Vector3(30f, 0f, 0f);
			Frames(2);
			Assert.False(launcher.IsShooting);
			Seconds(1f);
			Assert.Equal(4, shots);
		}

		[Fact]
		public void ENM_05_DirectionalAttackIsActiveOnlyWhileTheTargetIsInFront()
		{
			AttackData(AttackTypes.BossGeneric, EAttackables.Player, 1);
			GameObject player = new GameObject("Player");
			player.transform.position = new Vector3(3f, 0f, 0f);
			GameObject crab = new GameObject("Crab");
			crab.SetActive(false);
			crab.transform.rotation = Quaternion.LookRotation(Vector3.right);
			Attacker attacker = crab.AddComponent<Attacker>();
			GameObject claws = new GameObject("Claws");
			claws.transform.SetParent(crab.transform, false);
			claws.AddComponent<BoxCollider>().isTrigger = true;
			Attack attack = claws.AddComponent<Attack>();
			attack.AttackType = AttackTypes.BossGeneric;
			attack.enabled = false;
			TransformTargetTracker tracker = crab.AddComponent<TransformTargetTracker>();
			tracker.Target = player.transform;
			DirectionalAttackActivator activator = crab.AddComponent<DirectionalAttackActivator>();
			activator.Target = tracker;
			activator.AttackType = AttackTypes.BossGeneric;
			activator.enabled = false;
			crab.SetActive(true);
			Frames(1);
			Assert.False(attack.IsActive());

			activator.StartAttack();
			Assert.True(attacker.IsAttackActive(AttackTypes.BossGeneric));
			Assert.True(attack.IsActive());
			player.transform.position = new Vector3(-3f, 0f, 0f);
			Frames(1);
			Assert.False(attack.IsActive());
			crab.transform.rotation = Quaternion.LookRotation(Vector3.left);
			Frames(1);
			Assert.True(attack.IsActive());

			activator.StopAttack();
			Frames(1);
			Assert.False(attack.IsActive());
			Assert.False(activator.enabled);
		}

		[Fact]
		public void ENM_26_DetectorTracksOnlyAttackablesItsAttackCanHurt()
		{
			AttackData(AttackTypes.SpikeySnailRoll, EAttackables.Player, 1);
			GameObject snail = new GameObject("Snail sense");
			snail.SetActive(false);
			snail.AddComponent<Rigidbody>().isKinematic = true;
			SphereCollider sense = snail.AddComponent<SphereCollider>();
			sense.isTrigger = true;
			sense.radius = 2f;
			AttackDetector detector = snail.AddComponent<AttackDetector>();
			detector.AttackType = AttackTypes.SpikeySnailRoll;
			snail.SetActive(true);
			AttackableCollider player = Target("Player", 3);
			player.transform.position = new Vector3(10f, 0f, 0f);
			AttackableCollider otherEnemy = Target("Crab", 3);
			otherEnemy.Owner.Type = EAttackables.Enemy;
			otherEnemy.transform.position = new Vector3(1f, 0f, 0f);
			Frames(2);
			Assert.False(detector.IsDetectingAnyColliderVulnerableToAttack());

			player.transform.position = new Vector3(-1f, 0f, 0f);
			Frames(2);
			Assert.True(detector.IsDetectingAnyColliderVulnerableToAttack());
			player.gameObject.SetActive(false);
			Assert.False(detector.IsDetectingAnyColliderVulnerableToAttack());
		}

		[Fact]
		public void ENM_24_AttackHitsEachTargetOncePerCooldown()
		{
			AttackData(AttackTypes.SpikeySnailNoRoll, EAttackables.Player, 1);
			AttackableCollider player = Target("Player", 5);
			Attack attack = SnailSpikes();
			attack.AttackCooldown = 0.5f;
			Frames(1);
			Health health = player.GetComponent<Health>();

			attack.PerformAttack(player.GetComponent<Collider>());
			attack.PerformAttack(player.GetComponent<Collider>());
			Assert.Equal(4, health.CurrentHealth);
			Seconds(0.3f);
			attack.PerformAttack(player.GetComponent<Collider>());
			Assert.Equal(4, health.CurrentHealth);
			Seconds(0.3f);
			attack.PerformAttack(player.GetComponent<Collider>());
			Assert.Equal(3, health.CurrentHealth);

			Seconds(0.6f);
			player.Owner.IsInvulnerable = true;
			attack.PerformAttack(player.GetComponent<Collider>());
			Assert.Equal(3, health.CurrentHealth);
		}

		[Fact]
		public void ENM_27_CombatConditionsSeeTheAttackAndTheHealthLeft()
		{
			AttackData(AttackTypes.SpikeySnailNoRoll, EAttackables.Player, 1);
			GameObject target = Target("Player", 3).gameObject;
			Attack attack = SnailSpikes();
			Frames(1);
			Health health = target.GetComponent<Health>();
			CheckAttackedEventBy bySpikes = new CheckAttackedEventBy { EventDispatcher = EventDispatcherType.Object, Types = new List<AttackTypes> { AttackTypes.SpikeySnailNoRoll } };
			CheckAttackedEventByAllExcept byOthers = new CheckAttackedEventByAllExcept { EventDispatcher = EventDispatcherType.Object, Types = new List<AttackTypes> { AttackTypes.SpikeySnailNoRoll } };
			NodeCanvas.Tasks.Conditions.CheckHealth hurt = new NodeCanvas.Tasks.Conditions.CheckHealth { checkType = ParadoxNotion.CompareMethod.LessThan, value = 3 };
			bySpikes.Enable(health, null);
			byOthers.Enable(health, null);
			Assert.False(bySpikes.CheckCondition(health, null));
			Assert.False(hurt.CheckCondition(health, null));

			attack.PerformAttack(target.GetComponent<Collider>());
			Assert.True(bySpikes.CheckCondition(health, null));
			Assert.False(bySpikes.CheckCondition(health, null));
			Assert.False(byOthers.CheckCondition(health, null));
			Assert.True(hurt.CheckCondition(health, null));
		}

		[Fact]
		public void ENM_08_PropertyChecksReadTheEnemyTheGraphRunsOn()
		{
			GameObject enemy = Enemy("Ineptipus", 3);
			GameObject sense = new GameObject("Sense");
			sense.transform.SetParent(enemy.transform, false);
			sense.AddComponent<SphereCollider>().isTrigger = true;
			sense.AddComponent<EnemyControllerTriggerEventSender>();
			IneptipusController ineptipus = Controller<IneptipusController>(enemy);
			ineptipus.Params.DetectionRange = 3f;
			enemy.SetActive(true);
			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(0f, 10f, 0f);
			player.AddComponent<CapsuleCollider>();
			Frames(2);
			CheckProperty_Health_CurrentHealth wounded = new CheckProperty_Health_CurrentHealth { comparison = ParadoxNotion.CompareMethod.LessOrEqualTo, value = 1 };
			CheckProperty_IneptipusController_PlayerDetected detected = new CheckProperty_IneptipusController_PlayerDetected { value = true };
			Assert.False(wounded.CheckCondition(enemy.transform, null));
			Assert.False(detected.CheckCondition(enemy.transform, null));

			enemy.GetComponent<Health>().SubtractHealth(2);
			player.transform.position = new Vector3(0f, 0.5f, 0f);
			Frames(2);
			Assert.True(wounded.CheckCondition(enemy.transform, null));
			Assert.True(detected.CheckCondition(enemy.transform, null));
		}

		[Fact]
		public void ENM_07_GraphTasksKillThenDestroyTheEnemy()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject enemy = Enemy("Minion", 2);
			enemy.AddComponent<Destroy>();
			EnemyController controller = Controller<EnemyController>(enemy);
			int killed = 0;
			enemy.GetComponent<ObjectEventDispatcher>().Subscribe<EnemyKilledEvent>(e => killed++);
			enemy.SetActive(true);
			Frames(1);

			Assert.Equal(NodeCanvas.Framework.Status.Success, new ExecuteFunction_EnemyController_Kill().ExecuteAction(enemy.transform, null));
			Assert.True(controller.IsDead);
			Assert.Equal(1, killed);
			Assert.True(enemy != null);

			Assert.Equal(NodeCanvas.Framework.Status.Success, new ExecuteFunction_EnemyController_Destroy().ExecuteAction(enemy.transform, null));
			Frames(1);
			Assert.True(enemy == null);
		}

		[Fact]
		public void ENM_04_PlacementParametersRedirectTheSpawnedJetpack()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject enemy = Enemy("Jetpack", 1);
			enemy.AddComponent<EnemyLeaning>();
			JetpackDirectionalController jetpack = Controller<JetpackDirectionalController>(enemy);
			jetpack.MovementSpeed = 2f;
			jetpack.Params.Direction = Level2DDirection.Up;
			enemy.SetActive(true);
			Frames(1);
			GameObject placement = new GameObject("Placement");
			JetpackDirectionalParameters parameters = placement.AddComponent<JetpackDirectionalParameters>();
			parameters.Params.Direction = Level2DDirection.Right;

			CustomizableComponentParametersHelper.ApplyParametersToGameObject(enemy, new CustomizableComponentParameters[] { parameters });
			Seconds(1f);
			Assert.Equal(Level2DDirection.Right, jetpack.Params.Direction);
			Assert.InRange(enemy.transform.position.x, 1.8f, 2.2f);
			Assert.Equal(0f, enemy.transform.position.y, 3);
		}

		[Fact]
		public void ENM_31_HomingProjectileFliesStraightThenTurnsToItsTarget()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject target = new GameObject("Player");
			target.transform.position = new Vector3(2f, 20f, 0f);
			GameObject missile = new GameObject("Homing missile");
			missile.SetActive(false);
			missile.AddComponent<Rigidbody>().useGravity = false;
			missile.AddComponent<ObjectEventDispatcher>();
			missile.AddComponent<PoolableGameObject>();
			missile.AddComponent<Destroy>();
			missile.AddComponent<RigidbodyMover>();
			missile.AddComponent<Attacker>();
			TransformTargetTracker tracker = missile.AddComponent<TransformTargetTracker>();
			tracker.Target = target.transform;
			TargetHoming homing = missile.AddComponent<TargetHoming>();
			homing.Target = tracker;
			homing.RotationSmoothness = 0.5f;
			GameObject water = new GameObject("Water modifier");
			water.transform.SetParent(missile.transform, false);
			water.AddComponent<UnderwaterProjectileModifier>().SpeedScalar = 0.5f;
			HomingProjectile projectile = missile.AddComponent<HomingProjectile>();
			projectile.MaxLifeTime = 5f;
			projectile.StartUpTimeSeconds = 0.5f;
			projectile.Params.Speed = 4f;
			int startUpEnds = 0;
			missile.GetComponent<ObjectEventDispatcher>().Subscribe<HomingProjectileStartUpEndEvent>(e => startUpEnds++);
			missile.SetActive(true);
			projectile.InitProjectile(Vector3.zero, new ProjectileParams { InitialDirection = Vector3.right, Speed = 4f });

			Seconds(0.4f);
			Assert.InRange(missile.transform.position.x, 1.2f, 2f);
			Assert.Equal(0f, missile.transform.position.y, 3);
			Assert.False(homing.enabled);

			Seconds(1f);
			Assert.Equal(1, startUpEnds);
			Assert.True(homing.enabled);
			Assert.Equal(8f, homing.Speed, 3);
			Assert.True(missile.transform.position.y > 1f);
		}

		[Fact]
		public void ENM_14_MissileMinionChargesUpThenFliesForwardWithItsEngine()
		{
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject engine = new GameObject("Engine FX");
			engine.SetActive(false);
			engine.AddComponent<PoolableGameObject>();
			engine.AddComponent<Destroy>();
			MissileMinionTypeParams charging = ScriptableObject.CreateInstance<MissileMinionTypeParams>();
			charging.UseChargeUp = true;
			charging.ChargeTime = 0.5f;
			charging.Speed = 4f;
			charging.EngineEffectsPrefab = engine;
			MissileMinionTypeParams direct = Object.Instantiate(charging);
			direct.UseChargeUp = false;
			RuntimeAnimatorController flight = new RuntimeAnimatorController();
			flight.AddState("Idle");
			flight.AddState("Charging", null, 0, "", 1f, true);
			flight.AddState("Flying", null, 0, "", 1f, true);
			flight.AddTransition("Idle", "Charging", "EnterCharging");
			flight.AddTransition("Charging", "Flying", "ExitCharging");
			flight.AddTransition("Idle", "Flying", "EnterFlying");

			MissileMinionController Missile(MissileMinionTypeParams type, float y)
			{
				GameObject enemy = Enemy("Missile minion", 1);
				enemy.transform.position = new Vector3(0f, y, 0f);
				enemy.AddComponent<DynamicMaterial>();
				Animator animator = enemy.GetComponentInChildren<Animator>(true);
				animator.runtimeAnimatorController = flight;
				animator.AddBehaviour<SendObjectEventForStateEnter>("Flying");
				MissileMinionController missile = Controller<MissileMinionController>(enemy);
				missile.EngineEffectsAttachPoint = animator.transform;
				missile.Params.Direction = Level2DDirection.Right;
				missile.Params.TypeParams = type;
				FSM launch = new FSM();
				launch.AddActionState("Launch").AddAction(new ExecuteFunction_MissileMinionController_StartMoving());
				enemy.AddComponent<FSMOwner>().behaviour = launch;
				enemy.SetActive(true);
				return missile;
			}
			MissileMinionController slow = Missile(charging, 0f);
			MissileMinionController fast = Missile(direct, 5f);
			Frames(1);
			Assert.Equal(1f, slow.transform.forward.x, 3);
			Assert.Same(slow.EngineEffectsAttachPoint, slow.GetComponentInChildren<Destroy>().transform.parent);

			Seconds(0.4f);
			Assert.Equal(0f, slow.transform.position.x, 3);
			Assert.True(fast.transform.position.x > 1f);
			Seconds(0.5f);
			Assert.True(slow.transform.position.x > 0.5f);
			Assert.Equal(0f, slow.transform.position.y, 3);
		}

		[Fact]
		public void ENM_02_DeathAnimationFollowsTheKillingAttackThenTheEnemyGoes()
		{
			AttackData(AttackTypes.JumpOn, EAttackables.Enemy, 1);
			AnimationClip Clip(float end)
			{
				AnimationClip clip = new AnimationClip();
				clip.AddEvent(new AnimationEvent { functionName = "EndFlag", stringParameter = "DeathEnd", time = end });
				return clip;
			}
			RuntimeAnimatorController deaths = new RuntimeAnimatorController();
			deaths.AddState("Walk");
			deaths.AddState("Death", Clip(0.5f));
			deaths.AddState("Squashed", Clip(0.2f));
			deaths.AddTransition(null, "Death", "Death");
			deaths.AddTransition(null, "Squashed", "Squashed");
			EnemyDeath Beetle(float x)
			{
				GameObject enemy = Enemy("Beetle", 1);
				enemy.transform.position = new Vector3(x, 0f, 0f);
				Animator animator = enemy.GetComponentInChildren<Animator>(true);
				animator.runtimeAnimatorController = deaths;
				animator.gameObject.AddComponent<AnimationEventHandler>();
				enemy.AddComponent<Attackable>().Type = EAttackables.Enemy;
				BoxCollider body = enemy.AddComponent<BoxCollider>();
				enemy.AddComponent<AttackableCollider>();
				enemy.AddComponent<Destroy>();
				Controller<EnemyController>(enemy).Colliders.Add(body);
				EnemyDeath death = enemy.AddComponent<EnemyDeath>();
				death.enabled = false;
				death.DeathTrigger = "Death";
				death.DeathTriggerByType = new List<EnemDeathTrigger> { new EnemDeathTrigger { Type = AttackTypes.JumpOn, Trigger = "Squashed" } };
				death.DeathAnimEndEvent = "DeathEnd";
				return death;
			}
			EnemyDeath squashed = Beetle(0f);
			squashed.gameObject.SetActive(true);
			EnemyDeath scripted = Beetle(10f);
			scripted.DestroyOnAnimEndEvent = false;
			FSM script = new FSM();
			ActionState dying = script.AddActionState("Dying");
			dying.AddAction(new InitEnemyDeathSequence());
			dying.AddTransition(script.AddActionState("Dead"));
			scripted.gameObject.AddComponent<FSMOwner>().behaviour = script;
			GameObject feet = new GameObject("Player feet");
			feet.SetActive(false);
			feet.transform.position = new Vector3(0f, 5f, 0f);
			feet.AddComponent<Attacker>();
			feet.AddComponent<BoxCollider>().isTrigger = true;
			feet.AddComponent<Attack>().AttackType = AttackTypes.JumpOn;
			feet.SetActive(true);
			Frames(2);
			Assert.False(squashed.enabled);

			feet.transform.position = new Vector3(0f, 0.5f, 0f);
			Frames(2);
			Assert.True(squashed.GetComponent<EnemyController>().IsDead);
			Assert.True(squashed.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Squashed"));
			Assert.True(squashed != null);
			Seconds(0.3f);
			Assert.True(squashed == null);

			scripted.gameObject.SetActive(true);
			Frames(2);
			Assert.True(scripted.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Death"));
			Assert.Equal("Dying", scripted.GetComponent<FSMOwner>().currentRootStateName);
			Seconds(0.6f);
			Assert.Equal("Dead", scripted.GetComponent<FSMOwner>().previousRootStateName);
			Assert.True(scripted.Finished);
			Assert.True(scripted != null);
		}

		[Fact]
		public void ENM_03_HolderSpawnsItsEnemyNearThePlayerAndKeepsItKilledWhenFar()
		{
			Add<GameObjectPooler>("Pooler");
			Add<TimedCallbackManager>("TimedCallbackManager");
			PlayerLogic player = TestPlayer.Build(new Vector3(100f, 0f, 0f));
			player.GetComponent<Rigidbody>().useGravity = false;
			GameObject prefab = Enemy("Beetle", 1);
			prefab.AddComponent<PoolableGameObject>();
			prefab.AddComponent<Destroy>();
			prefab.AddComponent<ObjectReset>();
			prefab.AddComponent<ResetOnEnable>();
			prefab.GetComponent<HealthArmour>().MaxArmour = 1;
			Controller<EnemyController>(prefab).TriggerableComponents.Add(prefab.AddComponent<EnemyLeaning>());

			GameObject holderObject = new GameObject("Beetle holder");
			holderObject.SetActive(false);
			holderObject.transform.position = new Vector3(3f, 1f, 0f);
			holderObject.AddComponent<Rigidbody>().isKinematic = true;
			holderObject.AddComponent<ObjectEventDispatcher>();
			holderObject.AddComponent<TriggerAreaObserver>().Trigger = Area(holderObject.transform);
			Enemy2DPrefabHolder holder = holderObject.AddComponent<Enemy2DPrefabHolder>();
			holder.PrefabReference = prefab;
			GameObject respawn = new GameObject("Respawn switch");
			respawn.SetActive(false);
			respawn.transform.SetParent(holderObject.transform, false);
			FSM again = new FSM();
			again.AddActionState("Respawn").AddAction(new ReinstantiateEnemy());
			respawn.AddComponent<FSMOwner>().behaviour = again;
			List<EnemyController> spawned = new List<EnemyController>();
			EventDispatcher<EnemySpawnedEvent>.Subscribe(e => spawned.Add(e.Enemy));
			holderObject.SetActive(true);
			Frames(3);
			Assert.Empty(spawned);

			player.transform.position = new Vector3(4f, 0f, 0f);
			Frames(3);
			Assert.Single(spawned);
			Assert.Equal(new Vector3(3f, 1f, 0f), spawned[0].transform.position);
			Assert.Same(holderObject.transform, spawned[0].transform.parent);
			Assert.True(spawned[0].GetComponent<EnemyLeaning>().enabled);

			spawned[0].Kill();
			respawn.SetActive(true);
			Frames(3);
			Assert.Equal(2, spawned.Count);
			Assert.False(spawned[1].IsDead);
			Assert.True(spawned[1].gameObject.activeInHierarchy);

			spawned[1].GetComponent<Health>().SubtractHealth(1);
			spawned[1].Kill();
			player.transform.position = new Vector3(30f, 0f, 0f);
			Seconds(2f);
			Assert.True(spawned[1].gameObject.activeSelf);
			player.transform.position = new Vector3(60f, 0f, 0f);
			Seconds(1.5f);
			Assert.False(spawned[1].gameObject.activeSelf);
			Assert.True(holder.IsEnemyKilled);
			Assert.True(holder.InstanceState.ArmourDepleted);

			player.transform.position = new Vector3(4f, 0f, 0f);
			Seconds(0.5f);
			Assert.Equal(2, spawned.Count);
		}

		static TriggerArea Area(Transform holder)
		{
			GameObject area = new GameObject("Proximity area");
			area.SetActive(false);
			area.transform.SetParent(holder, false);
			area.AddComponent<BoxCollider>().isTrigger = true;
			area.transform.localScale = new Vector3(10f, 10f, 10f);
			TriggerArea trigger = area.AddComponent<ProximityTriggerArea>();
			area.SetActive(true);
			return trigger;
		}

		[Fact]
		public void ENM_22_ExpanderAimerHomesOnThePlayerInItsBoxThenReturns()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic player = TestPlayer.Build(new Vector3(20f, 0f, 0f));
			player.GetComponent<Rigidbody>().useGravity = false;
			GameObject enemy = Enemy("Expander aimer", 1);
			PlayerTargetTracker tracker = enemy.AddComponent<PlayerTargetTracker>();
			TargetHoming homing = enemy.AddComponent<TargetHoming>();
			homing.Target = tracker;
			homing.Speed = 3f;
			homing.RotationSmoothness = 0.2f;
			homing.enabled = false;
			ExpanderAimerController aimer = Controller<ExpanderAimerController>(enemy);
			aimer.PlayerTracker = tracker;
			aimer.Params.MovementAreaW = 8f;
			aimer.Params.MovementAreaH = 6f;
			aimer.Params.InitialPositionOffset = new Vector2(0f, 1f);
			FSM graph = new FSM();
			ActionState watch = graph.AddActionState("Watch");
			ActionState home = graph.AddActionState("Home");
			home.AddAction(new NodeCanvas.Tasks.Actions.SetProperty_TargetHoming_enabled { value = true });
			home.AddAction(new SetProperty_ExpanderAimerController_RestorePosition { value = false });
			ActionState back = graph.AddActionState("Return");
			back.AddAction(new NodeCanvas.Tasks.Actions.SetProperty_TargetHoming_enabled { value = false });
			back.AddAction(new SetProperty_ExpanderAimerController_RestorePosition { value = true });
			back.AddAction(new SetProperty_ExpanderAimerController_RestoreRotation { value = true });
			watch.AddTransition(home, new CheckProperty_ExpanderAimerController_PlayerDetected { value = true });
			home.AddTransition(back, new CheckProperty_ExpanderAimerController_PlayerDetected { value = false });
			back.AddTransition(home, new CheckProperty_ExpanderAimerController_PlayerDetected { value = true });
			enemy.AddComponent<FSMOwner>().behaviour = graph;
			enemy.SetActive(true);
			Seconds(0.5f);
			Assert.Equal(new Vector3(0f, 1f, 0f), enemy.transform.position);
			Assert.False(homing.enabled);

			player.transform.position = new Vector3(3.5f, 2f, 0f);
			Seconds(1f);
			Assert.True(homing.enabled);
			Assert.True(enemy.transform.position.x > 1f);
			Assert.True(enemy.transform.forward.x > 0.5f);

			player.transform.position = new Vector3(4.5f, 1f, 0f);
			Seconds(3f);
			Assert.Equal("Return", enemy.GetComponent<FSMOwner>().currentRootStateName);
			Assert.False(homing.enabled);
			Assert.InRange(Vector3.Distance(enemy.transform.position, new Vector3(0f, 1f, 0f)), 0f, 1.1f);
			Assert.True(enemy.transform.forward.z < -0.9f);
		}

		[Fact]
		public void ENM_15_BomberWarnsThenFiresItsBeamsWhichStopAtScenery()
		{
			Add<GameObjectPooler>("Pooler");
			AttackData(AttackTypes.BomberLaser, EAttackables.Player, 1);
			GameObject wall = new GameObject("Wall");
			wall.layer = Layers.LayerUnusedA.ID;
			wall.transform.position = new Vector3(5.5f, 0f, 0f);
			wall.AddComponent<BoxCollider>();
			AttackableCollider inFront = Target("In front of the wall", 3);
			inFront.transform.position = new Vector3(3f, 0f, 0f);
			AttackableCollider behind = Target("Behind the wall", 3);
			behind.transform.position = new Vector3(8f, 0f, 0f);
			AttackableCollider above = Target("Above", 3);
			above.transform.position = new Vector3(0f, 20f, 0f);

			GameObject enemy = Enemy("Bomber", 1);
			enemy.AddComponent<Attacker>();
			RuntimeAnimatorController spin = new RuntimeAnimatorController();
			spin.AddState("Bomber_Idle");
			spin.AddLayer("Rotation", 1f);
			spin.AddState("Bomber_360", null, 1, "", 0f);
			enemy.GetComponentInChildren<Animator>(true).runtimeAnimatorController = spin;
			BomberController bomber = Controller<BomberController>(enemy);
			bomber.Params.Angle = 10f;
			bomber.Params.RotationAngle = 90f;
			bomber.Params.ActiveBeams = new BomberController.BeamConfiguration { Up = true, Right = true };
			bomber.Warnings = new BomberController.BeamSet();
			bomber.Attacks = new BomberController.BeamSet();
			GameObject Beam(string name, Vector2 direction)
			{
				GameObject warning = new GameObject(name + " warning");
				warning.transform.SetParent(enemy.transform, false);
				GameObject ray = new GameObject(name + " beam");
				ray.transform.SetParent(enemy.transform, false);
				ray.AddComponent<LineRenderer>();
				GameObject hit = new GameObject(name + " beam attack");
				hit.SetActive(false);
				hit.transform.SetParent(ray.transform, false);
				hit.AddComponent<BoxCollider>().isTrigger = true;
				BomberRay beam = ray.AddComponent<BomberRay>();
				beam.Direction = direction;
				beam.HitMask = Layers.LayerUnusedA.Mask;
				beam.BoundAttack = hit.AddComponent<Attack>();
				beam.BoundAttack.AttackType = AttackTypes.BomberLaser;
				return warning;
			}
			bomber.Warnings.Up = Beam("Up", Vector2.up);
			bomber.Attacks.Up = enemy.transform.Find("Up beam").gameObject;
			bomber.Warnings.Down = Beam("Down", Vector2.down);
			bomber.Attacks.Down = enemy.transform.Find("Down beam").gameObject;
			bomber.Warnings.Left = Beam("Left", Vector2.left);
			bomber.Attacks.Left = enemy.transform.Find("Left beam").gameObject;
			bomber.Warnings.Right = Beam("Right", Vector2.right);
			bomber.Attacks.Right = enemy.transform.Find("Right beam").gameObject;
			FSM graph = new FSM();
			ActionState rest = graph.AddActionState("Rest");
			rest.AddAction(new ExecuteFunction_BomberController_SetAttacksActive { activeValue = false });
			ActionState charge = graph.AddActionState("Charge");
			charge.AddAction(new ExecuteFunction_BomberController_SetWarningsActive { activeValue = true });
			ActionState fire = graph.AddActionState("Fire");
			fire.AddAction(new ExecuteFunction_BomberController_SetWarningsActive { activeValue = false });
			fire.AddAction(new ExecuteFunction_BomberController_SetAttacksActive { activeValue = true });
			rest.AddTransition(charge, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Charge" });
			charge.AddTransition(fire, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Fire" });
			fire.AddTransition(rest, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Rest" });
			FSMOwner owner = enemy.AddComponent<FSMOwner>();
			owner.behaviour = graph;
			enemy.SetActive(true);
			Frames(2);
			Assert.False(bomber.Attacks.Right.activeSelf);
			Assert.False(bomber.Warnings.Up.activeSelf);

			owner.SendEvent("Charge");
			Frames(1);
			Assert.True(bomber.Warnings.Up.activeSelf && bomber.Warnings.Right.activeSelf);
			Assert.False(bomber.Warnings.Down.activeSelf || bomber.Warnings.Left.activeSelf);
			Assert.Equal(3, inFront.GetComponent<Health>().CurrentHealth);

			owner.SendEvent("Fire");
			Frames(3);
			Assert.False(bomber.Warnings.Up.activeSelf);
			Assert.True(bomber.Attacks.Up.activeSelf && bomber.Attacks.Right.activeSelf && !bomber.Attacks.Left.activeSelf);
			Assert.Equal(5f, bomber.Attacks.Right.GetComponent<LineRenderer>().GetPosition(1).x, 3);
			Assert.Equal(50f, bomber.Attacks.Up.GetComponent<LineRenderer>().GetPosition(1).y, 3);
			Assert.Equal(2, inFront.GetComponent<Health>().CurrentHealth);
			Assert.Equal(3, behind.GetComponent<Health>().CurrentHealth);
			Assert.Equal(2, above.GetComponent<Health>().CurrentHealth);

			owner.SendEvent("Rest");
			Frames(1);
			Assert.False(bomber.Attacks.Right.activeSelf);
			Assert.False(enemy.GetComponent<Attacker>().IsAttacking);
			Animator model = enemy.GetComponentInChildren<Animator>();
			float turned = model.GetCurrentAnimatorStateInfo(1).normalizedTime;
			Assert.InRange(turned, 10f / 360f, 0.1f);
			Seconds(1f);
			Assert.Equal(turned + 0.25f, model.GetCurrentAnimatorStateInfo(1).normalizedTime, 2);
		}

		[Fact]
		public void ENM_16_FrogHopsInArcsFallsWithItsAttackAndTurnsAtAWall()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			Add<AttackDataManager>("AttackDataManager");
			GameObject ground = new GameObject("Ground");
			ground.transform.position = new Vector3(0f, -0.5f, 0f);
			ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 4f);
			GameObject enemy = Enemy("Frog", 1);
			enemy.transform.position = new Vector3(0f, 0.5f, 0f);
			enemy.GetComponent<Rigidbody>().useGravity = true;
			enemy.AddComponent<BoxCollider>();
			Animator animator = enemy.GetComponentInChildren<Animator>(true);
			RuntimeAnimatorController hops = new RuntimeAnimatorController();
			hops.AddState("Frog_Idle");
			hops.AddState("Frog_Jump_Fall", new AnimationClip { name = "Frog_Jump_Fall" });
			animator.runtimeAnimatorController = hops;
			FaceDirectionTransform face = enemy.AddComponent<FaceDirectionTransform>();
			face.TransformToRotate = animator.transform;
			face.RotationSpeed = 720f;
			face.ForwardInfluece = 0f;
			GameObject belly = new GameObject("Belly slam");
			belly.layer = Layers.LayerAttack.ID;
			belly.transform.SetParent(enemy.transform, false);
			belly.AddComponent<SphereCollider>().isTrigger = true;
			Attack slam = belly.AddComponent<Attack>();
			slam.AttackType = AttackTypes.BossGeneric;
			enemy.AddComponent<Attacker>();
			FrogController frog = Controller<FrogController>(enemy);
			frog.JumpDistance = new Vector2(3f, 2f);
			frog.SecondJumpCurve = new AnimationCurve();
			frog.CanFlipDirection = true;
			frog.FallAttack = slam;
			frog.FaceDirection = face;
			frog.Params.Direction = Level2DDirection.Right;
			FSM graph = new FSM();
			ActionState rest = graph.AddActionState("Rest");
			ActionState hop = graph.AddActionState("Hop");
			hop.AddAction(new ExecuteFunction_FrogController_JumpIntro());
			hop.AddAction(new ExecuteFunction_FrogController_Jump());
			ActionState rise = graph.AddActionState("Rise");
			ActionState fall = graph.AddActionState("Fall");
			fall.AddAction(new ExecuteFunction_FrogController_Fall());
			rest.AddTransition(hop, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Hop" });
			hop.AddTransition(rise);
			rise.AddTransition(fall, new CheckProperty_FrogController_IsFalling { value = true });
			fall.AddTransition(rest, new CheckProperty_FrogController_IsGrounded { value = true });
			FSMOwner owner = enemy.AddComponent<FSMOwner>();
			owner.behaviour = graph;
			enemy.SetActive(true);
			Frames(5);
			Assert.True(frog.IsGrounded);
			Assert.Equal(1f, animator.transform.forward.x, 3);

			owner.SendEvent("Hop");
			Seconds(0.3f);
			Assert.False(frog.IsGrounded);
			Assert.True(enemy.transform.position.y > 1.5f);
			Assert.False(slam.IsActive());
			Seconds(0.5f);
			Assert.Equal("Fall", owner.currentRootStateName);
			Assert.True(slam.IsActive());
			Seconds(1f);
			Assert.Equal("Rest", owner.currentRootStateName);
			Assert.InRange(enemy.transform.position.x, 3f, 4.5f);
			Assert.InRange(enemy.transform.position.y, 0.4f, 0.6f);
			Assert.False(slam.IsActive());

			GameObject wall = new GameObject("Wall");
			wall.transform.position = new Vector3(6.5f, 5f, 0f);
			wall.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 4f);
			owner.SendEvent("Hop");
			Seconds(2f);
			Assert.Equal("Rest", owner.currentRootStateName);
			Assert.Equal(Level2DDirection.Left, face.RotatingToDirection);
			Assert.True(enemy.transform.position.x < 5f);
		}

		[Fact]
		public void ENM_12_PropellerMinionReloadsItsSpikeAndDropsItOnTargetsBelow()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject main = new GameObject("Main Camera");
			main.SetActive(false);
			main.transform.position = new Vector3(0f, 3f, -20f);
			main.AddComponent<Camera>();
			main.AddComponent<CameraScreenScale>().enabled = false;
			main.AddComponent<ThreeEyedGames.DecaliciousRenderer>();
			main.AddComponent<CameraShakeManager>();
			main.AddComponent<CameraManager>();
			main.SetActive(true);
			GameObject ground = new GameObject("Ground");
			ground.transform.position = new Vector3(0f, -0.5f, 0f);
			ground.AddComponent<BoxCollider>().size = new Vector3(40f, 1f, 4f);
			GameObject target = new GameObject("Player");
			target.layer = Layers.LayerPlayer.ID;
			target.transform.position = new Vector3(10f, 1f, 0f);
			target.AddComponent<CapsuleCollider>();
			GameObject spike = new GameObject("Spike");
			spike.SetActive(false);
			spike.AddComponent<Rigidbody>();
			spike.AddComponent<SphereCollider>().radius = 0.3f;
			spike.AddComponent<PoolableGameObject>();
			spike.AddComponent<Destroy>();
			spike.AddComponent<DestroyOnHit>();
			spike.AddComponent<PropellerMinionDropSpike>().Animator = spike.AddComponent<Animator>();

			PropellerSpikeEnabler Minion(string name, float x, bool useSpike)
			{
				GameObject enemy = Enemy(name, 1);
				enemy.transform.position = new Vector3(x, 5f, 0f);
				PropellerStaticController minion = Controller<PropellerStaticController>(enemy);
				GameObject hold = new GameObject("Spike hold");
				hold.transform.SetParent(enemy.transform, false);
				hold.transform.localPosition = new Vector3(0f, -0.6f, 0f);
				GameObject below = new GameObject("Spike trigger");
				below.layer = Layers.LayerOnlyCollidesWithPlayer.ID;
				below.transform.SetParent(enemy.transform, false);
				BoxCollider area = below.AddComponent<BoxCollider>();
				area.isTrigger = true;
				area.center = new Vector3(0f, -3f, 0f);
				area.size = new Vector3(1f, 6f, 2f);
				below.AddComponent<ObjectSpawner>().ObjectPrefab = spike;
				PropellerMinionDropSpikeTrigger drop = below.AddComponent<PropellerMinionDropSpikeTrigger>();
				drop.FireSpeed = 5f;
				drop.CooldownTimeSeconds = 0.5f;
				drop.SpikeParentTransform = hold.transform;
				drop.EnemyRoot = minion;
				drop.SpikeTweenDuration = 0.2f;
				PropellerSpikeEnabler enabler = enemy.AddComponent<PropellerSpikeEnabler>();
				enabler.DropSpikeTrigger = drop;
				enabler.Params.UseDropSpike = useSpike;
				enemy.SetActive(true);
				return enabler;
			}
			PropellerSpikeEnabler armed = Minion("Propeller minion", 0f, true);
			PropellerSpikeEnabler plain = Minion("Propeller minion without spike", 4f, false);
			int spikes = 0;
			armed.GetComponent<ObjectEventDispatcher>().Subscribe<ObjectSpawnedEvent>(e => spikes++);
			Seconds(0.5f);
			Assert.False(plain.DropSpikeTrigger.gameObject.activeSelf);
			Rigidbody held = armed.GetComponentInChildren<PropellerMinionDropSpike>().GetComponent<Rigidbody>();
			Assert.Equal(new Vector3(0f, 4.4f, 0f), held.transform.position);
			Assert.True(held.isKinematic);
			Assert.True(armed.GetComponentInChildren<Animator>().GetBool("HasSpike"));

			target.transform.position = new Vector3(0f, 1f, 0f);
			Frames(3);
			Assert.Null(held.transform.parent);
			Assert.False(held.isKinematic);
			Assert.False(armed.GetComponentInChildren<Animator>().GetBool("HasSpike"));
			Seconds(0.4f);
			Assert.False(held.gameObject.activeSelf);
			Assert.Equal(1, spikes);
			Seconds(0.4f);
			Assert.Equal(2, spikes);
			Assert.False(armed.GetComponentInChildren<Animator>().GetBool("HasSpike"));

			target.transform.position = new Vector3(10f, 1f, 0f);
			Seconds(1.5f);
			Assert.Equal(3, spikes);
			Assert.True(armed.GetComponentInChildren<Animator>().GetBool("HasSpike"));
		}

		[Fact]
		public void ENM_11_GuardMinionChargesThePlayerInRangeThenReturnsHome()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			AttackData(AttackTypes.BossGeneric, EAttackables.Player, 1);
			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(20f, 0f, 0f);
			player.AddComponent<CapsuleCollider>();
			GameObject enemy = Enemy("Minion", 2);
			enemy.transform.position = new Vector3(0f, 0f, 0f);
			enemy.AddComponent<UnityEngine.AI.NavMeshAgent>();
			enemy.AddComponent<Attacker>();
			Animator animator = enemy.GetComponentInChildren<Animator>(true);
			animator.gameObject.AddComponent<AnimationEventHandler>();
			AnimationClip scared = new AnimationClip();
			scared.AddEvent(new AnimationEvent { functionName = "EndFlag", stringParameter = "ScaredAnimEnd", time = 0.5f });
			RuntimeAnimatorController moves = new RuntimeAnimatorController();
			moves.AddState("MinionLocomotion");
			moves.AddState("MinionScared", scared);
			animator.runtimeAnimatorController = moves;
			SphereCollider Sense(string name)
			{
				GameObject sense = new GameObject(name);
				sense.transform.SetParent(enemy.transform, false);
				SphereCollider area = sense.AddComponent<SphereCollider>();
				area.isTrigger = true;
				sense.AddComponent<EnemyControllerTriggerEventSender>();
				return area;
			}
			MinionController minion = Controller<MinionController>(enemy);
			minion.PlayerEnterTrigger = Sense("Player enter");
			minion.PlayerExitTrigger = Sense("Player exit");
			GameObject fists = new GameObject("Fists");
			fists.transform.SetParent(enemy.transform, false);
			fists.layer = Layers.LayerAttack.ID;
			fists.AddComponent<SphereCollider>().isTrigger = true;
			minion.Attack = fists.AddComponent<Attack>();
			minion.Attack.AttackType = AttackTypes.BossGeneric;
			minion.Params = new MinionController.CustomParams { Guard = true, PlayerEnterTriggerRadius = 4f, PlayerExitTriggerRadius = 8f };
			minion.AttackingStoppingDistance = 1f;
			enemy.SetActive(true);
			UnityEngine.AI.NavMeshAgent agent = enemy.GetComponent<UnityEngine.AI.NavMeshAgent>();
			Seconds(0.5f);
			Assert.Equal(4f, minion.PlayerEnterTrigger.radius);
			Assert.False(agent.enabled);

			player.transform.position = new Vector3(6f, 0f, 0f);
			Seconds(0.5f);
			Assert.Equal(Vector3.zero, enemy.transform.position);
			player.transform.position = new Vector3(3.5f, 0f, 0f);
			Seconds(0.3f);
			Assert.Equal(Vector3.zero, enemy.transform.position);
			Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("MinionScared"));
			Assert.True(enemy.transform.forward.x > 0.5f);
			Seconds(1.5f);
			Assert.True(agent.enabled);
			Assert.InRange(enemy.transform.position.x, 2.3f, 2.6f);

			player.transform.position = new Vector3(12f, 0f, 0f);
			Seconds(0.3f);
			Assert.True(enemy.transform.position.x < 2.3f);
			Seconds(2f);
			Assert.False(agent.enabled);
			Assert.InRange(enemy.transform.position.x, 0f, 1.5f);
		}

		[Fact]
		public void ENM_23_FloaterPaddlesToThePlayerAndDropsDepthChargesThatExplode()
		{
			Add<GameObjectPooler>("Pooler");
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject water = new GameObject("Water");
			water.layer = Layers.LayerWater.ID;
			water.transform.position = new Vector3(0f, -5f, 0f);
			BoxCollider volume = water.AddComponent<BoxCollider>();
			volume.isTrigger = true;
			volume.size = new Vector3(40f, 10f, 4f);
			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(20f, 3f, 0f);
			player.AddComponent<CapsuleCollider>();
			GameObject Pooled(string name)
			{
				GameObject pooled = new GameObject(name);
				pooled.SetActive(false);
				pooled.AddComponent<PoolableGameObject>();
				return pooled;
			}
			GameObject blast = Pooled("Depth charge blast");
			GameObject charge = Pooled("Depth charge");
			charge.AddComponent<Rigidbody>();
			charge.AddComponent<SphereCollider>().radius = 0.3f;
			charge.AddComponent<Destroy>();
			charge.AddComponent<RigidbodyMover>();
			charge.AddComponent<ObjectEventDispatcher>();
			charge.AddComponent<Attacker>();
			charge.AddComponent<Projectile>();
			UnderwaterProjectileModifier underwater = charge.AddComponent<UnderwaterProjectileModifier>();
			underwater.GravityScalar = 0.1f;
			underwater.SpeedScalar = 0.5f;
			underwater.DirectionScalar = 1f;
			GameObject glow = new GameObject("Glow");
			glow.transform.SetParent(charge.transform, false);
			glow.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Standard"));
			glow.AddComponent<TweenRendererMaterialFloat>().PropertyName = "_Glow";
			FloaterDepthCharge depthCharge = charge.AddComponent<FloaterDepthCharge>();
			depthCharge.ExplosionAttack = blast;
			depthCharge.ExplosionFX = Pooled("Depth charge splash");

			GameObject enemy = Enemy("Floater", 1);
			enemy.transform.position = new Vector3(0f, 0.5f, 0f);
			ObjectSpawner Hand(string name, float x)
			{
				GameObject hand = new GameObject(name);
				hand.transform.SetParent(enemy.transform, false);
				hand.transform.localPosition = new Vector3(x, 0f, 0f);
				ObjectSpawner spawner = hand.AddComponent<ObjectSpawner>();
				spawner.ObjectPrefab = charge;
				return spawner;
			}
			GameObject sense = new GameObject("Player trigger");
			sense.transform.SetParent(enemy.transform, false);
			sense.AddComponent<BoxCollider>().isTrigger = true;
			FloaterController floater = Controller<FloaterController>(enemy);
			floater.PlayerTrigger = sense.AddComponent<EnemyControllerTriggerEventSender>();
			floater.LeftHandSpawner = Hand("Left hand", -0.5f);
			floater.RightHandSpawner = Hand("Right hand", 0.5f);
			floater.Params = new FloaterController.CustomParams { LeftLimit = 5f, RightLimit = 5f, DetectionAreaSize = new Vector2(12f, 20f), DepthChargeLifeTime = 1f };
			floater.MovementSpeed = 0.1f;
			floater.MovementMomentum = 0.5f;
			floater.MaxSpeed = 3f;
			floater.DirectionChangeStrength = 1f;
			floater.StopPaddlingFactor = 0.5f;
			floater.DeathChargesNumber = 2;
			FSM graph = new FSM();
			ActionState paddle = graph.AddActionState("Paddle");
			ActionState drop = graph.AddActionState("Drop");
			drop.AddAction(new ExecuteFunction_FloaterController_StartChargeDrop());
			drop.AddAction(new ExecuteFunction_FloaterController_ShowCharge());
			drop.AddAction(new ExecuteFunction_FloaterController_DropCharge());
			paddle.AddTransition(drop, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Drop" });
			drop.AddTransition(paddle);
			FSMOwner owner = enemy.AddComponent<FSMOwner>();
			owner.behaviour = graph;
			enemy.SetActive(true);
			Seconds(1f);
			Assert.Equal(new Vector3(12f, 20f, 5f), ((BoxCollider)floater.PlayerTrigger.Collider).size);
			Assert.Equal(0f, enemy.transform.position.x, 3);

			player.transform.position = new Vector3(4f, 3f, 0f);
			Seconds(1f);
			Assert.True(floater.PlayerDetected);
			Assert.InRange(enemy.transform.position.x, 0.5f, 5.2f);

			owner.SendEvent("Drop");
			Frames(2);
			FloaterDepthCharge dropped = System.Array.Find(Object.FindObjectsOfType<FloaterDepthCharge>(), c => c != depthCharge);
			Assert.Null(dropped.transform.parent);
			Seconds(0.5f);
			Assert.True(dropped.IsInWater);
			Assert.True(dropped.transform.position.y < 0f);
			Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), g => g != blast && g.name.StartsWith("Depth charge blast"));
			Seconds(1f);
			Assert.False(dropped.gameObject.activeSelf);
			Assert.Single(System.Array.FindAll(Object.FindObjectsOfType<GameObject>(), g => g != blast && g.name.StartsWith("Depth charge blast")));

			floater.Kill();
			Frames(1);
			Assert.Equal(2, System.Array.FindAll(Object.FindObjectsOfType<FloaterDepthCharge>(), c => c != depthCharge && c.gameObject.activeSelf).Length);
		}

		[Fact]
		public void ENM_13_MiniminionsWalkStopAtAnEdgeOrWallAndTheJumperJumpsWithThePlayer()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			Add<EnemyBehaviourInitialiser>("Enemy behaviours");
			GameObject Block(string name, Vector3 centre, Vector3 size)
			{
				GameObject block = new GameObject(name);
				block.transform.position = centre;
				block.AddComponent<BoxCollider>().size = size;
				return block;
			}
			Block("Ground", new Vector3(-2f, -0.5f, 0f), new Vector3(16f, 1f, 4f));
			Block("Pit floor", new Vector3(12f, -2.5f, 0f), new Vector3(12f, 1f, 4f));
			Block("Wall", new Vector3(-8.5f, 2f, 0f), new Vector3(1f, 4f, 4f));
			Block("Ledge", new Vector3(40f, -0.5f, 0f), new Vector3(6f, 1f, 4f));
			MiniminionDirectionalController Minion(MiniminionTypeBehaviour type, float x, Level2DDirection direction)
			{
				GameObject enemy = Enemy("Miniminion", 1);
				enemy.transform.position = new Vector3(x, 0f, 0f);
				enemy.GetComponent<Rigidbody>().useGravity = true;
				enemy.AddComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
				enemy.AddComponent<DynamicMaterial>();
				enemy.AddComponent<TargetInSightTracker>();
				enemy.AddComponent<Attacker>();
				enemy.GetComponentInChildren<Animator>(true).gameObject.AddComponent<AnimationEventHandler>();
				Transform Point(string name, Vector3 local)
				{
					Transform point = new GameObject(name).transform;
					point.SetParent(enemy.transform, false);
					point.localPosition = local;
					return point;
				}
				FloorDetection floor = enemy.AddComponent<FloorDetection>();
				floor.DetectionOrigin = Point("Floor check", new Vector3(0f, 0.2f, 0.8f));
				floor.DetectionDistance = 5f;
				floor.SceneryCheckLayerMask = Layers.LayerDefault.Mask;
				MiniminionDirectionalController minion = Controller<MiniminionDirectionalController>(enemy);
				minion.ForwardRaycastTransform = Point("Wall check", new Vector3(0f, 0.5f, 0.5f));
				minion.EdgeDetectionRaycastTransform = floor.DetectionOrigin;
				minion.WallLayerMask = Layers.LayerDefault.Mask;
				minion.SpeedUpStrength = 10f;
				minion.Tooth = new GameObject[0];
				minion.ChargeDirectionalAttack = enemy.AddComponent<DirectionalAttackActivator>();
				minion.Params.Direction = direction;
				minion.Params.TypeBehaviour = type;
				type.Speed = 2f;
				type.ChecksForEdge = true;
				FSM graph = new FSM();
				ActionState walk = graph.AddActionState("Walk");
				walk.AddAction(new ExecuteFunction_MiniminionDirectionalController_Move());
				ActionState turn = graph.AddActionState("Turn");
				turn.AddAction(new ExecuteFunction_MiniminionDirectionalController_PrepareToTurn());
				if (!(type is MiniminionTypeBehaviourJumper))
					walk.AddTransition(turn, new CheckProperty_MiniminionDirectionalController_ShouldTurnAround { value = true });
				enemy.AddComponent<FSMOwner>().behaviour = graph;
				enemy.SetActive(true);
				return minion;
			}
			MiniminionDirectionalController toEdge = Minion(ScriptableObject.CreateInstance<MiniminionTypeBehaviourRegular>(), 2f, Level2DDirection.Right);
			MiniminionDirectionalController toWall = Minion(ScriptableObject.CreateInstance<MiniminionTypeBehaviourRegular>(), -4f, Level2DDirection.Left);
			MiniminionTypeBehaviourJumper jumperType = ScriptableObject.CreateInstance<MiniminionTypeBehaviourJumper>();
			jumperType.UseJumpType = MiniminionTypeBehaviourJumper.UseJumpTypeEnum.JumpWhenPlayerJumps;
			jumperType.JumpForceCurve = AnimationCurve.Linear(0f, 1f, 0.5f, 0f);
			jumperType.JumpForce = 10f;
			MiniminionDirectionalController jumper = Minion(jumperType, -2f, Level2DDirection.Right);
			MiniminionDirectionalController toDrop = Minion(ScriptableObject.CreateInstance<MiniminionTypeBehaviourRegular>(), 40f, Level2DDirection.Right);
			Seconds(1f);
			Assert.True(toEdge.Moving && toEdge.Grounded);
			Assert.True(toEdge.transform.position.x > 3f);
			Assert.True(toWall.transform.position.x < -5f);

			EventDispatcher<PlayerJumpEvent>.Dispatch();
			Seconds(0.3f);
			Assert.True(jumper.Jumping);
			Assert.True(jumper.transform.position.y > 0.5f);
			Seconds(2.5f);
			Assert.False(jumper.Jumping);
			Assert.True(jumper.Moving && jumper.Grounded);

			Assert.False(toEdge.Moving);
			Assert.Equal("Turn", toEdge.GetComponent<FSMOwner>().previousRootStateName);
			Assert.InRange(toEdge.transform.position.x, 4.5f, 6f);
			Assert.False(toWall.Moving);
			Assert.InRange(toWall.transform.position.x, -7.5f, -6.5f);
			Assert.False(toDrop.Moving);
			Assert.InRange(toDrop.transform.position.x, 41.5f, 43f);
			Assert.InRange(toDrop.transform.position.y, -0.1f, 0.1f);
		}

		[Fact]
		public void ENM_18_CrabPatrolsItsPathIsOpenOnlyFromAboveAndPunchesThePlayer()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic player = TestPlayer.Build(new Vector3(-12f, 0.5f, 0f));
			player.GetComponent<Rigidbody>().useGravity = false;
			GameObject route = new GameObject("Crab route");
			route.SetActive(false);
			PointsPath path = route.AddComponent<PointsPath>();
			foreach (float x in new[] { -5f, 5f })
			{
				Transform point = new GameObject("Route point").transform;
				point.position = new Vector3(x, 0f, 0f);
				path.Points.Add(point);
			}
			path.PathLength = 10f;
			route.SetActive(true);

			GameObject enemy = Enemy("Crab", 2);
			enemy.transform.position = new Vector3(-5f, 0f, 0f);
			BoxCollider shell = enemy.AddComponent<BoxCollider>();
			PathFollowerAgent agent = enemy.AddComponent<PathFollowerAgent>();
			agent.Params = new PathFollower.InitialiseParams { Path = path, TraversalParams = new PathTraversalParams { Type = PathTraversalParams.TypeEnum.TimeSeconds, TimeSeconds = 2f }, StartRunning = true };
			GameObject fist = new GameObject("Punch trigger");
			fist.transform.SetParent(enemy.transform, false);
			BoxCollider reach = fist.AddComponent<BoxCollider>();
			reach.isTrigger = true;
			reach.size = new Vector3(3f, 1f, 2f);
			CrabPunch punch = enemy.AddComponent<CrabPunch>();
			punch.PunchTrigger = fist.AddComponent<CrabPunchTriggerEventSender>();
			GameObject vulnerability = new GameObject("Vulnerability");
			vulnerability.transform.SetParent(enemy.transform, false);
			vulnerability.transform.localPosition = new Vector3(0f, 0.5f, 0f);
			CrabController crab = Controller<CrabController>(enemy);
			crab.Colliders.Add(shell);
			crab.Vulnerability = vulnerability.transform;
			crab.VulnerableAngle = 30f;
			crab.MinPathInterval = 0.3f;
			crab.WaitTime = 0.2f;
			crab.PlayerTracker = enemy.AddComponent<PlayerTargetTracker>();
			enemy.SetActive(true);
			Seconds(1f);
			Assert.InRange(enemy.transform.position.x, -1f, 1f);
			Assert.True(shell.enabled && punch.Enabled);
			Seconds(1.2f);
			Assert.InRange(enemy.transform.position.x, 4.5f, 5.2f);
			Seconds(1f);
			Assert.True(enemy.transform.position.x < 4.5f);

			player.transform.position = enemy.transform.position + new Vector3(0.5f, 4f, 0f);
			Frames(2);
			Assert.False(shell.enabled);
			Assert.False(punch.Enabled);
			Assert.False(punch.HasToPunch);

			player.transform.position = enemy.transform.position + new Vector3(1f, 0.5f, 0f);
			Frames(3);
			Assert.True(shell.enabled);
			Assert.True(punch.HasToPunch);
			EventDispatcher<PlayerKilledEvent>.Dispatch();
			Assert.False(punch.HasToPunch);
		}

		[Fact]
		public void ENM_10_PatrollerTurnsAndWalksToEachPointAndDropDownSpiderSensesThePlayerBelow()
		{
			RuntimeAnimatorController legs = new RuntimeAnimatorController();
			legs.AddState("Idle");
			legs.AddLayer("Turn", 0f);
			legs.AddState("Turn", null, 1);
			GameObject enemy = Enemy("Spider patroller", 1);
			enemy.GetComponentInChildren<Animator>(true).runtimeAnimatorController = legs;
			SpiderPatrollerController patroller = Controller<SpiderPatrollerController>(enemy);
			patroller.PatrolPoints = new Transform[2];
			for (int i = 0; i < 2; i++)
			{
				patroller.PatrolPoints[i] = new GameObject("Patrol point").transform;
				patroller.PatrolPoints[i].position = new Vector3(0f, i == 0 ? 3f : -3f, 0f);
			}
			FSM patrol = new FSM();
			ActionState next = patrol.AddActionState("Next point");
			next.AddAction(new ExecuteFunction_SpiderPatrollerController_PrepareToNextMove());
			ActionState turn = patrol.AddActionState("Turn");
			turn.repeatStateActions = true;
			turn.AddAction(new ExecuteFunction_SpiderPatrollerController_LookToNextPoint());
			ActionState walk = patrol.AddActionState("Walk");
			walk.AddAction(new ExecuteFunction_SpiderPatrollerController_Move());
			ActionState walking = patrol.AddActionState("Walking");
			walking.repeatStateActions = true;
			walking.AddAction(new ExecuteFunction_SpiderPatrollerController_UpdateMovement());
			next.AddTransition(turn);
			turn.AddTransition(walk, new CheckProperty_SpiderPatrollerController_IsRotating { value = false });
			walk.AddTransition(walking);
			walking.AddTransition(next, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Next" });
			enemy.AddComponent<FSMOwner>().behaviour = patrol;
			enemy.GetComponent<Rigidbody>().isKinematic = true;
			enemy.SetActive(true);
			Seconds(2.5f);
			Assert.True(Vector3.Distance(new Vector3(0f, 3f, 0f), enemy.transform.position) <= 0.05f);
			Assert.False(patroller.IsMoving);
			Assert.True(enemy.transform.up.y > 0.99f);

			enemy.GetComponent<FSMOwner>().SendEvent("Next");
			Seconds(0.3f);
			Assert.True(enemy.transform.position.y > 2.9f);
			Assert.True(patroller.IsRotating);
			Seconds(4f);
			Assert.True(Vector3.Distance(new Vector3(0f, -3f, 0f), enemy.transform.position) <= 0.05f);
			Assert.True(enemy.transform.up.y < -0.99f);

			GameObject dropper = Enemy("Drop-down spider", 1);
			dropper.transform.position = new Vector3(10f, 6f, 0f);
			GameObject below = new GameObject("Drop trigger");
			below.transform.SetParent(dropper.transform, false);
			BoxCollider sense = below.AddComponent<BoxCollider>();
			sense.isTrigger = true;
			sense.center = new Vector3(0f, -3f, 0f);
			sense.size = new Vector3(2f, 6f, 2f);
			below.AddComponent<EnemyControllerTriggerEventSender>();
			SpiderDropDownController drop = Controller<SpiderDropDownController>(dropper);
			drop.Params = new SpiderDropDownController.CustomParams { MaxDropDistance = 4f, UseTrigger = true };
			dropper.SetActive(true);
			GameObject player = new GameObject("Player");
			player.layer = Layers.LayerPlayer.ID;
			player.transform.position = new Vector3(14f, 1f, 0f);
			player.AddComponent<CapsuleCollider>();
			Frames(2);
			Assert.False(drop.PlayerDetected);
			player.transform.position = new Vector3(10f, 1f, 0f);
			Frames(2);
			Assert.True(drop.PlayerDetected);

			new ExecuteFunction_SpiderDropDownController_PrepareToDrop().ExecuteAction(dropper.transform, null);
			dropper.transform.position = new Vector3(10f, 2f, 0f);
			Assert.True(drop.HasReachedMaxDistance);
			Assert.Equal(new Vector3(0f, 4f, 0f), drop.GetReturnVector());
		}

		[Fact]
		public void ENM_09_SnailCrawlsAlongTheGroundAndClimbsTheWallAhead()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GameObject ground = new GameObject("Ground");
			ground.transform.position = new Vector3(0f, -0.5f, 0f);
			ground.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 4f);
			GameObject wall = new GameObject("Wall");
			wall.transform.position = new Vector3(5.5f, 5f, 0f);
			wall.AddComponent<BoxCollider>().size = new Vector3(1f, 10f, 4f);
			GameObject enemy = Enemy("Snail", 1);
			enemy.AddComponent<Attackable>();
			SnailController snail = Controller<SnailController>(enemy);
			enemy.GetComponent<GroundTracker>().GroundMask = Layers.LayerDefault.Mask;
			enemy.GetComponent<SnailSurfaceWalk>().Speed = 1.5f;
			snail.Params.Direction = Level2DDirection.Right;
			FSM crawl = new FSM();
			crawl.AddActionState("Crawl").AddAction(new ExecuteFunction_SnailController_Resume());
			enemy.AddComponent<FSMOwner>().behaviour = crawl;
			enemy.SetActive(true);
			Seconds(1f);
			Assert.True(snail.IsWalking);
			Assert.InRange(enemy.transform.position.x, 1f, 2f);
			Assert.Equal(0f, enemy.transform.position.y, 2);

			Seconds(6f);
			Assert.True(snail.Tracker.WallDetected || enemy.transform.up.x < -0.9f);
			Assert.InRange(enemy.transform.position.x, 4.8f, 5.1f);
			Assert.True(enemy.transform.position.y > 1f);
		}

		[Fact]
		public void ENM_17_ChaserKeepsToItsViewportPointSeesThePlayerInItsAreaAndReturnsHome()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic player = TestPlayer.Build(new Vector3(30f, 0f, 0f));
			player.GetComponent<Rigidbody>().useGravity = false;
			GameObject view = new GameObject("Main Camera");
			view.SetActive(false);
			view.transform.position = new Vector3(0f, 0f, -20f);
			view.AddComponent<Camera>();
			view.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
			view.SetActive(true);
			GameObject enemy = Enemy("Chaser", 1);
			PlayerTargetTracker tracker = enemy.AddComponent<PlayerTargetTracker>();
			KeepOnScreen keep = enemy.AddComponent<KeepOnScreen>();
			keep.ViewportPosition = new Vector2(0.75f, 0.5f);
			keep.Speed = 0.1f;
			keep.PlayerTracker = tracker;
			GameObject trigger = new GameObject("Player trigger");
			trigger.transform.SetParent(enemy.transform, false);
			ChaserController chaser = Controller<ChaserController>(enemy);
			chaser.PlayerTracker = tracker;
			chaser.PlayerTrigger = trigger.AddComponent<BoxCollider>();
			chaser.PlayerTrigger.isTrigger = true;
			chaser.Speed = 3f;
			chaser.Params = new ChaserController.CustomParams { MovementAreaW = 20f, MovementAreaH = 10f, ActivationTriggerOffset = new Vector2(2f, 0f), ActivationTriggerSize = new Vector2(4f, 6f) };
			FSM graph = new FSM();
			ActionState home = graph.AddActionState("Return home");
			home.repeatStateActions = true;
			home.AddAction(new ExecuteFunction_ChaserController_RestorePosition());
			graph.AddActionState("Chase");
			graph.states[1].AddTransition(home, new NodeCanvas.Tasks.Conditions.CheckEvent { eventName = "Lost" });
			graph.startState = graph.states[1];
			enemy.AddComponent<FSMOwner>().behaviour = graph;
			enemy.SetActive(true);
			Frames(1);
			Assert.Equal(new Vector3(4f, 6f, 5f), trigger.transform.localScale);
			Assert.False(chaser.DetectsPlayer);

			Seconds(3f);
			Vector3 point;
			ViewportUtils.Get2DPositionFromViewportPos(keep.ViewportPosition, out point);
			Assert.True(point.x > 3f);
			Assert.True(Vector3.Distance(point, enemy.transform.position) < 0.3f);
			player.transform.position = new Vector3(5f, 2f, 0f);
			Assert.True(chaser.DetectsPlayer);

			keep.enabled = false;
			enemy.GetComponent<FSMOwner>().SendEvent("Lost");
			Seconds(2f);
			Assert.InRange(enemy.transform.position.x, 3f, 5f);
			Seconds(2.5f);
			Assert.True(enemy.transform.position.magnitude < 0.2f);
		}
	}
}
