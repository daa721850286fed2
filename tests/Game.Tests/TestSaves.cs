using UnityEngine;

namespace Game.Tests
{
	// The boot scene's SavegameManager with its setup assets: the given 2D worlds (each of the given levels), no other
	// worlds, the overworld's bee guards, no tonics.
	static class TestSaves
	{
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
			saves.TonicLookup.Tonics = new Tonic[0];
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
