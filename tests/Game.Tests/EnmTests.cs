using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EnmTests : TestScene
	{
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

			health.SubtractHealth(3);
			Assert.Equal(0, armour.CurrentArmour);
			Assert.Equal(1, armourDepleted);
			Assert.Equal(2, health.CurrentHealth);

			health.Invulnerable = true;
			health.SubtractHealth(5);
			Assert.Equal(2, health.CurrentHealth);
			health.Invulnerable = false;
			health.SubtractHealth(5);
			Assert.True(health.IsDead());
			Assert.Equal(new[] { 3, 2, 0 }, healthChanges);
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
			GameObject shot = new GameObject("Spit");
			shot.SetActive(false);
			shot.AddComponent<Rigidbody>().useGravity = false;
			shot.AddComponent<PoolableGameObject>();
			shot.AddComponent<Destroy>();
			shot.AddComponent<RigidbodyMover>();
			Projectile prefab = shot.AddComponent<Projectile>();
			prefab.MaxLifeTime = 0.5f;
			prefab.Params.Speed = 10f;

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
		}
	}
}
