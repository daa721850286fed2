using UnityEngine;

namespace Game.Tests
{
	// The boot scene's SavegameManager with its setup assets: the given 2D worlds (each of the given levels), no other
	// worlds, the overworld's bee guards, no tonics but the game-ending reward.
	static class TestSaves
	{
		// The boot scene's save services: the system manager with the game's own Steam storage, the stat and tonic managers.
		public static SavegameManager Services(params WorldData[] levelWorlds)
		{
			new GameObject("SystemManager").AddComponent<SystemManager>();
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			new GameObject("GameStatManager").AddComponent<GameStatManager>();
			SavegameManager saves = Manager(levelWorlds);
			GameObject tonics = new GameObject("TonicManager");
			tonics.SetActive(false);
			tonics.AddComponent<TonicManager>().TonicLookup = saves.TonicLookup;
			tonics.SetActive(true);
			return saves;
		}

		public static SavegameManager Manager(params WorldData[] levelWorlds)
		{
			GameObject holder = new GameObject("SavegameManager");
			holder.SetActive(false);
			SavegameManager saves = holder.AddComponent<SavegameManager>();
			saves.WorldSetup2DLevels = Worlds(levelWorlds);
			saves.WorldSetupKillBaddies = Worlds();
			saves.WorldSetupEscapePuzzles = Worlds();
			saves.WorldSetupCollection = Worlds();
			saves.WorldSetupFinalBoss = Worlds();
			saves.BeeGuardDataListOverworld = ScriptableObject.CreateInstance<BeeGuardDataList>();
			for (int i = 0; i < BeeGuardData.MaxOverworldBees; i++)
			{
				BeeGuardData bee = ScriptableObject.CreateInstance<BeeGuardData>();
				bee.name = "Bee" + i;
				saves.BeeGuardDataListOverworld.beeGuards[i] = bee;
			}
			saves.TonicLookup = ScriptableObject.CreateInstance<TonicLookup>();
			saves.SpecialGameEndingRewardTonic = ScriptableObject.CreateInstance<Tonic>();
			saves.SpecialGameEndingRewardTonic.Guid = "reward";
			saves.TonicLookup.Tonics = new[] { saves.SpecialGameEndingRewardTonic };
			holder.SetActive(true);
			return saves;
		}

		public static WorldData World(int levels)
		{
			WorldData world = ScriptableObject.CreateInstance<WorldData>();
			world.levels = new LevelData[levels];
			for (int i = 0; i < levels; i++)
				world.levels[i] = new LevelData { trowzaTokenMaximum = 3 };
			return world;
		}

		static WorldSetup Worlds(params WorldData[] worlds)
		{
			WorldSetup setup = ScriptableObject.CreateInstance<WorldSetup>();
			setup.worlds = worlds;
			return setup;
		}
	}
}
