/*
 * Holds the persistent game progress and turns it into gzip-compressed JSON bytes and back. Create
 * builds a blank save sized from the SavegameManager singleton's world setups, so that singleton
 * must exist first. Loading builds such a blank save, overwrites it from the decompressed JSON,
 * then upgrades older versions through FixupSavegame. The nested classes are the serialisable
 * records for worlds, levels, challenge types and the overworld, and each world record unlocks its
 * first level on construction.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

[Serializable]
public class Savegame
{
    /// <summary>
    /// Current format version; a load whose saved version is lower is upgraded to this by
    /// FixupSavegame.
    /// </summary>
    private static readonly int versionNumber = 9;

    /// <summary>
    /// The gzip header bytes 0x1F 0x8B as BitConverter.ToUInt16 reads them on a little-endian
    /// machine; data not starting with them is treated as uncompressed text.
    /// </summary>
    private const ushort GZIP_LEAD_BYTES = 0x8b1f;
    /// <summary>
    /// Overwritten by the loaded JSON; if the JSON has no version field, the value stays at the
    /// current version and no fixup runs.
    /// </summary>
    public int version = versionNumber;

    [Serializable]
    public class GameStats
    {
        public string[] names = new string[0];
        public int[] values = new int[0];
    }

    [Serializable]
    public class Player
    {
        public int playtime;
        public int TrowzaTokenCount;
        public int QuillCount;
        public int ButterflyCount;
        public int TonicIngredientsCount;
        public string[] EquippedTonicGuids = new string[TonicManager.NumberOfEquippableTonics];
    }

    public enum CollectionStatus
    {
        NotSpawned,
        Spawned,
        Collected
    }

    [Serializable]
    public class CollectionData
    {
        /// <summary>
        /// A new array starts with every entry at NotSpawned, the enum's zero value.
        /// </summary>
        public CollectionStatus[] ItemsCollectionStatus;
        public int TotalValue;

        /// <summary>
        /// Leaves ItemsCollectionStatus null; only the counted constructor sizes it.
        /// </summary>
        private CollectionData()
        {
            
        }

        public CollectionData(int itemCount)
        {
            ItemsCollectionStatus = new CollectionStatus[itemCount];
        }
    }

    [Serializable]
    public class Level2DSaveData
    {
        public bool IsUnlocked;
        /// <summary>
        /// Starts at float.MaxValue, so any finished time compares as smaller until one is stored.
        /// </summary>
        public float BestTime = float.MaxValue;
        public int Attempts;
        public int SuccessfulAttempts;
        public int LevelBeatenHandledCount;

        /// <summary>
        /// Sized by the maximum token pickups per state, not by anything in the level setup.
        /// </summary>
        public CollectionData TrowzaTokensCollected = new CollectionData(TrowzaTokenPickup.MaxTrowzaTokenPickupsPerState);
    }

    [Serializable]
    public class FurthestPointSaveData
    {
        public int SequenceIndex;
        public float TimeValue;
        public int TotalSequences;
        public Vector3 FurthestPoint = Vector3.zero;
    }

    [Serializable]
    public class Level2D
    {
        public int BestQuillCount;
        public int TotalQuills;
        public Level2DSaveData CommonData = new Level2DSaveData();
        public bool IsSecretUnlocked;
        public bool HasViewedBee;
    }

    [Serializable]
    public class World2D
    {
        public Level2D[] Levels;
        public bool IsStrengthTestDefeated;
        public bool IsLocked = true;

        private World2D()
        {

        }

        /// <summary>
        /// numLevels must be at least 1, since level 0 is unlocked by index; every level gets a
        /// fresh record while the world itself stays locked.
        /// </summary>
        public World2D(int numLevels)
        {
            Levels = new Level2D[numLevels];

            for (int i = 0; i < Levels.Length; ++i)
            {
                Levels[i] = new Level2D();
            }

            Levels[0].CommonData.IsUnlocked = true;
        }
    };

    [Serializable]
    public class KillBaddiesChallengeLevel2D
    {
        public Level2DSaveData CommonData = new Level2DSaveData();
    }

    [Serializable]
    public class EscapePuzzleChallengeLevel2D
    {
        public Level2DSaveData CommonData = new Level2DSaveData();
        public bool HasViewedBee;
    }

    [Serializable]
    public class FinalBossChallengeLevel2D
    {
        public Level2DSaveData CommonData = new Level2DSaveData();
        public FurthestPointSaveData FurthestPointData = new FurthestPointSaveData();

        public bool HasCompletedBossEncounter;
        public int FewestBeesLost = BeeGuardData.MaxBeeGuards;
    }

    [Serializable]
    public class CollectionChallengeLevel2D
    {
        public Level2DSaveData CommonData = new Level2DSaveData();
        public int BestQuillCount;
        public int TotalQuills;
        public bool HasViewedBee;
    }

    [Serializable]
    public class KillBaddiesChallengeWorld2D
    {
        public KillBaddiesChallengeLevel2D[] Levels;
        public bool IsLocked = true;
        private KillBaddiesChallengeWorld2D()
        {

        }

        public KillBaddiesChallengeWorld2D(int numLevels)
        {
            Levels = new KillBaddiesChallengeLevel2D[numLevels];

            for (int i = 0; i < Levels.Length; ++i)
            {
                Levels[i] = new KillBaddiesChallengeLevel2D();
            }

            Levels[0].CommonData.IsUnlocked = true;
        }
    };

    [Serializable]
    public class FinalBossChallengeWorld2D
    {
        public FinalBossChallengeLevel2D[] Levels;
        public bool IsLocked = true;
        private FinalBossChallengeWorld2D()
        {

        }

        public FinalBossChallengeWorld2D(int numLevels)
        {
            Levels = CreateLevels(numLevels);

            Levels[0].CommonData.IsUnlocked = true;
        }

        /// <summary>
        /// Returns numLevels fresh records with no level unlocked; FixupSavegame also uses it to
        /// pad older saves, so levels it adds there come in locked.
        /// </summary>
        public static FinalBossChallengeLevel2D[] CreateLevels(int numLevels)
        {
            FinalBossChallengeLevel2D[] levels = new FinalBossChallengeLevel2D[numLevels];
            for (int i = 0; i < levels.Length; ++i)
            {
                levels[i] = new FinalBossChallengeLevel2D();
            }

            return levels;
        }
    };

    [Serializable]
    public class EscapePuzzleChallengeWorld2D
    {
        public EscapePuzzleChallengeLevel2D[] Levels;
        public bool IsLocked = true;
        private EscapePuzzleChallengeWorld2D()
        {

        }

        public EscapePuzzleChallengeWorld2D(int numLevels)
        {
            Levels = new EscapePuzzleChallengeLevel2D[numLevels];

            for (int i = 0; i < Levels.Length; ++i)
            {
                Levels[i] = new EscapePuzzleChallengeLevel2D();
            }

            Levels[0].CommonData.IsUnlocked = true;
        }
    };

    [Serializable]
    public class CollectionChallengeWorld2D
    {
        public CollectionChallengeLevel2D[] Levels;
        public bool IsLocked = true;
        private CollectionChallengeWorld2D()
        {

        }

        public CollectionChallengeWorld2D(int numLevels)
        {
            Levels = new CollectionChallengeLevel2D[numLevels];

            for (int i = 0; i < Levels.Length; ++i)
            {
                Levels[i] = new CollectionChallengeLevel2D();
            }

            Levels[0].CommonData.IsUnlocked = true;
        }
    };

    [Serializable]
    public class BeeguardSaveData
    {
        public bool IsRescued;
        public bool HasViewedBee;
    }

    [Serializable]
    public class OverworldSaveData
    {
        public int TotalButterfliesCollected;
        public int TotalQuills;

        /// <summary>
        /// Null until InitData sizes it by the number of tonics in the lookup.
        /// </summary>
        public CollectionData TonicIngredientsCollected;

        public bool[] PaywallsLocked = new bool[6];

        /// <summary>
        /// The constructor fills every entry, so none is null after construction.
        /// </summary>
        public BeeguardSaveData[] BeeguardSaveData = new BeeguardSaveData[BeeGuardData.MaxOverworldBees];

        public OverworldSaveData()
        {
            for(int i = 0; i < PaywallsLocked.Length; ++i)
            {
                PaywallsLocked[i] = true;
            }

            for(int i = 0; i < BeeguardSaveData.Length; ++i)
            {
                BeeguardSaveData[i] = new BeeguardSaveData();
            }
        }
    };

    public GameStats gamestats = new GameStats();
    public Player player = new Player();
    public World2D[] Worlds2D;
    public KillBaddiesChallengeWorld2D[] KillBaddiesChallengeWorlds2D;
    public EscapePuzzleChallengeWorld2D[] EscapePuzzleChallengeWorlds2D;
    public CollectionChallengeWorld2D[] CollectionChallengeWorlds2D;
    public FinalBossChallengeWorld2D[] FinalBossChallengeWorlds2D;
    public SerialisedObjectStateDataDictionary serialisedObjects = new SerialisedObjectStateDataDictionary();
    public SerialisedBlackboardVariablesDataDictionary serialisedBlackboardVariables = new SerialisedBlackboardVariablesDataDictionary();

    public OverworldSaveData OverWorldData = new OverworldSaveData();

    public int FewestBeeGuardsLost = -1; //-1 = NOT THERE/FAIL
    public List<TonicSaveData> Tonics = new List<TonicSaveData>();

	/// <summary>
	/// Private, so a Savegame is only built through Create, which runs InitData to size the arrays.
	/// </summary>
	private Savegame()
    {
        
    }

    public static Savegame Create()
    {
        Savegame self = new Savegame();

        self.InitData();

        return self;
    }

    /// <summary>
    /// Returns the save text: null for null input or an IOException while reading, the bytes
    /// decoded straight as UTF-8 when there is no gzip header, otherwise the inflated bytes decoded
    /// as UTF-8.
    /// </summary>
    public static string Decompress(byte[] data)
    {
	    if (data == null) // dont remove protection here as we will want to overwrite our save if loading failed
        {
            return null;
        }
        try
        {
            // The length check runs first so BitConverter never reads past a one-byte array;
            // uncompressed saves, such as plain JSON starting with '{', take this branch.
            if (data.Length < 2 || BitConverter.ToUInt16(data, 0) != GZIP_LEAD_BYTES)
            {
                return Encoding.UTF8.GetString(data);
            }

            using (MemoryStream sourceStream = new MemoryStream(data))
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream stream = new GZipStream(sourceStream, CompressionMode.Decompress))
                {
                    byte[] buffer = new byte[65535];
                    int read;

                    // Copies in 65535-byte chunks until Read returns 0; that last pass writes zero
                    // bytes.
                    do
                    {
                        read = stream.Read(buffer, 0, buffer.Length);

                        ms.Write(buffer, 0, read);

                    } while (read > 0);
                }

                return System.Text.Encoding.UTF8.GetString(ms.ToArray());
            }
        }
        catch (IOException)
        {
            return null;
        }
    }

    public static byte[] Compress(string s)
    {
        byte[] inputString = Encoding.UTF8.GetBytes(s);

        byte[] b;

        using (MemoryStream outputStream = new MemoryStream())
        {
            using (GZipStream stream = new GZipStream(outputStream, CompressionMode.Compress))
            {
                stream.Write(inputString, 0, inputString.Length);
                // Closing the gzip stream flushes its final block and footer into outputStream, so
                // the array must be read after this; MemoryStream.ToArray still works once closed.
                stream.Close();
                b = outputStream.ToArray();
                return b;
            }
        }
    }

    public byte[] SaveToString()
    {
        // Pretty-printed JSON, then gzip; Decompress accepts both this output and uncompressed
        // JSON.
        string s = JsonUtility.ToJson(this, true);
        byte[] b = Compress(s);
        return b;
    }

    public static Savegame LoadFromString(byte[] data)
    {
        if (data == null)
        {
            return null;
        }
        else if(data.Length == 0)
        {
            return null;
        }

        // Built first so fields absent from the JSON keep their fresh defaults; arrays present in
        // the JSON replace the ones built here and keep their saved lengths.
        Savegame self = Create();

        try
        {
            JsonUtility.FromJsonOverwrite(Decompress(data), self);
        }
        catch (ArgumentException)
        {
            return null;
        }

        // Only saves older than the current version are upgraded; a newer version is loaded
        // unchanged.
        if (self.version < versionNumber)
        {
            FixupSavegame(self, versionNumber);
        }

        return self;
    }

    /// <summary>
    /// Reads five world setups from the SavegameManager singleton and creates one world record per
    /// setup world, with one level record per setup level. For example, 2D worlds of 3 and 4 levels
    /// give Worlds2D of length 2 with level arrays of 3 and 4, each with level 0 unlocked.
    /// </summary>
    void InitData()
    {
        WorldData[] worlds = MonoBehaviourSingleton<SavegameManager>.instance.WorldSetup2DLevels.worlds;
        int numWorlds = worlds.Length;

        Worlds2D = new World2D[numWorlds];

        for (int i = 0; i < Worlds2D.Length; ++i)
        {
            var probablyTheRightLength = worlds[i].levels.Length;
            Worlds2D[i] = new World2D(probablyTheRightLength);
        }

        worlds = MonoBehaviourSingleton<SavegameManager>.instance.WorldSetupKillBaddies.worlds;
        numWorlds = worlds.Length;

        KillBaddiesChallengeWorlds2D = new KillBaddiesChallengeWorld2D[numWorlds];

        for (int i = 0; i < KillBaddiesChallengeWorlds2D.Length; ++i)
        {
            var probablyTheRightLength = worlds[i].levels.Length;
            KillBaddiesChallengeWorlds2D[i] = new KillBaddiesChallengeWorld2D(probablyTheRightLength);
        }

        worlds = MonoBehaviourSingleton<SavegameManager>.instance.WorldSetupEscapePuzzles.worlds;
        numWorlds = worlds.Length;

        EscapePuzzleChallengeWorlds2D = new EscapePuzzleChallengeWorld2D[numWorlds];

        for (int i = 0; i < EscapePuzzleChallengeWorlds2D.Length; ++i)
        {
            var probablyTheRightLength = worlds[i].levels.Length;
            EscapePuzzleChallengeWorlds2D[i] = new EscapePuzzleChallengeWorld2D(probablyTheRightLength);
        }

        worlds = MonoBehaviourSingleton<SavegameManager>.instance.WorldSetupCollection.worlds;
        numWorlds = worlds.Length;

        CollectionChallengeWorlds2D = new CollectionChallengeWorld2D[numWorlds];

        for (int i = 0; i < CollectionChallengeWorlds2D.Length; ++i)
        {
            // The value is the setup world's level count, giving one collection record per level.
            int numTrowzaTokens = worlds[i].levels.Length;
            CollectionChallengeWorlds2D[i] = new CollectionChallengeWorld2D(numTrowzaTokens);
        }

        worlds = MonoBehaviourSingleton<SavegameManager>.instance.WorldSetupFinalBoss.worlds;
        numWorlds = worlds.Length;

        FinalBossChallengeWorlds2D = new FinalBossChallengeWorld2D[numWorlds];

        for (int i = 0; i < FinalBossChallengeWorlds2D.Length; ++i)
        {
            int numBosses = worlds[i].levels.Length;
            FinalBossChallengeWorlds2D[i] = new FinalBossChallengeWorld2D(numBosses);
        }

        // One collection slot per tonic in the lookup, each starting NotSpawned.
        OverWorldData.TonicIngredientsCollected = new CollectionData(MonoBehaviourSingleton<SavegameManager>.instance.TonicLookup.Tonics.Length);
    }

    /// <summary>
    /// Applies each upgrade whose threshold the save's version is at or below, oldest first, so a
    /// version 7 save gets both steps; setting the version last means a re-saved game skips them on
    /// its next load.
    /// </summary>
    static void FixupSavegame(Savegame savegame, int newVersion)
    {
        // Changing Devil Of Details tonic guid
        if (savegame.version <= 7)
        {
            // Rewrites matching tonic guids in place; other tonics are untouched.
            foreach (TonicSaveData tonic in savegame.Tonics)
            {
                if (tonic.guid == "01b24155-9fe4-4aee-990e-42a71efa30ea")
                {
                    tonic.guid = "f1e10bea-0276-4dce-908f-bc93951c132b";
                }
            }
        }

        // Fix a null ref for the final challenge,
        // its because new bosses were added and the world data didn't sync E.g. we have levels with data and levels without it
        if(savegame.version <= 8)
        {
            var worlds = MonoBehaviourSingleton<SavegameManager>.instance.WorldSetupFinalBoss.worlds;

            // Loaded arrays keep their saved lengths, so boss worlds saved with fewer levels than
            // the current setup are padded here.
            for (int worldIndex = 0; worldIndex < savegame.FinalBossChallengeWorlds2D.Length; ++worldIndex)
            {
                var data = savegame.FinalBossChallengeWorlds2D[worldIndex];
                int savedLevelCount = data.Levels.Length;
                int requiredLevelCount = worlds[worldIndex].levels.Length;

                // Only grows arrays; a save with as many or more levels is left as is.
                if(savedLevelCount < requiredLevelCount)
                {
                    UnityEngine.Debug.LogWarningFormat("Adding {0} extra level items for Boss world {1}", requiredLevelCount - savedLevelCount, worldIndex);
                    // E.g. 3 saved levels and 5 required: five fresh records are made, the first 3
                    // are replaced by the saved ones, and the last 2 stay fresh and locked.
                    var levels = FinalBossChallengeWorld2D.CreateLevels(requiredLevelCount);

                    Array.Copy(data.Levels, levels, savedLevelCount);

                    data.Levels = levels;
                }
            }
        }

        // Done after all steps so each check above sees the version the save was loaded with.
        savegame.version = newVersion;
    }
};
