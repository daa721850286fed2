/*
 * Tracks which tonics sit in a fixed number of equip slots and which are active. It also reads and
 * writes each tonic's unlocked, purchased and viewed flags through the savegame manager's
 * per-tonic records. Awake sizes the slots, counts overworld tonics for achievement thresholds and
 * subscribes to level-end and 2D-exit events. Start then fills the slots from saved guids.
 * Activation adds a tonic to the active list at once, but deactivation removes it only when the
 * tonic calls back. Every change dispatches one reused ActiveTonicsChangedEvent carrying the
 * recomputed quill multiplier.
 */
using System.Collections.Generic;
using UnityEngine;

public class TonicManager : DestroyableMonoBehaviourSingleton<TonicManager>
{
    /// <summary>
    /// Slot count. It sizes mEquipTonics and bounds the saved-slot loop in
    /// InitialiseEquippedTonics.
    /// </summary>
    public static readonly int NumberOfEquippableTonics = 4;

    public TonicLookup TonicLookup;
    /// <summary>
    /// When set, IsTonicAvailable treats every DLC tonic as available, and that carries into the
    /// unlocked, purchased and viewed checks.
    /// </summary>
    public DevBool DebugShowDLCTonics;

    /// <summary>
    /// Active tonics, including ones still deactivating. An entry leaves only when
    /// OnTonicDeactivated runs.
    /// </summary>
    private List<Tonic> mActiveTonics = new List<Tonic>();
    /// <summary>
    /// Buffer reused by GetInavlidTonicsFromEquippedForThisTonic. It is cleared on each call, so a
    /// caller must copy the returned list to keep it past the next call.
    /// </summary>
    private List<Tonic> mIncompatibleTonics = new List<Tonic>();

    /// <summary>
    /// Equip slots indexed like the saved slots; a null entry is an empty slot.
    /// </summary>
    private Tonic[] mEquipTonics;

    /// <summary>
    /// Built once in Awake, so every DeactivateTonic call passes the same delegate instance instead
    /// of converting the method group again.
    /// </summary>
    private System.Action<Tonic> mOnTonicDeactivated;

    /// <summary>
    /// Number of lookup tonics flagged OverworldTonic. It is the threshold for the all-unlock and
    /// all-purchase achievements.
    /// </summary>
    private int mTotalOverworldTonics;

    /// <summary>
    /// One event object reused for every dispatch; its multiplier is overwritten just before each
    /// dispatch.
    /// </summary>
    private ActiveTonicsChangedEvent mActiveTonicsChangedEvent = new ActiveTonicsChangedEvent();

    public Tonic[] EquipTonics
    {
        get { return mEquipTonics; }
    }

    public float QuillMultiplier
    {
        // Recomputed from the equip slots on every read, so it counts equipped tonics whether or
        // not they are active.
        get { return CalculateQuillMultiplier(EquipTonics); }
    }

    protected override void Awake()
    {
        base.Awake();

        // The slots must exist before Start runs SetupTonics and before any slot query.
        mEquipTonics = new Tonic[NumberOfEquippableTonics];

        for(int i = 0; i < TonicLookup.Tonics.Length; i++)
        {
            if(TonicLookup.Tonics[i].OverworldTonic)
            {
                ++mTotalOverworldTonics;
            }
        }

        mOnTonicDeactivated = OnTonicDeactivated;

        EventDispatcher<LevelEndSequenceStartedEvent>.Subscribe(OnLevelEndSequenceStarted);
        EventDispatcher<SceneTransitionExited2DLevel>.Subscribe(OnSceneTransitionExited2DLevel);
    }

    void Start()
    {
        SetupTonics();
    }

    protected override void OnDestroy()
    {
        EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe(OnLevelEndSequenceStarted);
        EventDispatcher<SceneTransitionExited2DLevel>.Unsubscribe(OnSceneTransitionExited2DLevel);

        base.OnDestroy();
    }

    private void OnSceneTransitionExited2DLevel(SceneTransitionExited2DLevel ev)
    {
        // Leaving a 2D level deactivates every active tonic except those flagged
        // ActivateImmediately.
        DeactivateAllTonics();
    }

    public bool IsTonicActive(Tonic tonic)
    {
        return mActiveTonics.Contains(tonic);
    }

    public Tonic GetActiveTonicOfType(Tonic.TonicType tonicType)
    {
        // Returns the first active tonic of the given type in activation order, or null if there
        // is none.
        for(int i = 0; i < mActiveTonics.Count; i++)
        {
            Tonic tonic = mActiveTonics[i];
            if(tonic.Type == tonicType)
            {
                return tonic;
            }
        }

        return null;
    }

    public void SetupTonics()
    {
        // Without a SavegameManager nothing is loaded and every slot stays empty.
        if(MonoBehaviourSingleton<SavegameManager>.exists)
        {
            // Save records are initialised before the slots are read, because
            // InitialiseEquippedTonics looks up the saved guids.
            MonoBehaviourSingleton<SavegameManager>.instance.InitialiseTonicSaveData(TonicLookup.Tonics);

            InitialiseEquippedTonics();
        }
    }

    private TonicSaveData GetTonicSaveData(Tonic tonic)
    {
        return MonoBehaviourSingleton<SavegameManager>.instance.GetTonicSaveData(tonic);
    }

    public bool IsTonicUnlocked(Tonic tonic)
    {
        TonicSaveData tonicSaveData = GetTonicSaveData(tonic);
        // A saved flag alone is not enough. A DLC tonic whose DLC is not unlocked reports false
        // even if it was saved as unlocked; the same holds for purchased and viewed.
        return tonicSaveData.unlocked && IsTonicAvailable(tonic);
    }

    public bool IsTonicPurchased(Tonic tonic)
    {
        TonicSaveData tonicSaveData = GetTonicSaveData(tonic);
        return tonicSaveData.purchased && IsTonicAvailable(tonic);
    }

    public bool IsTonicViewed(Tonic tonic)
    {
        TonicSaveData tonicSaveData = GetTonicSaveData(tonic);
        return tonicSaveData.viewed && IsTonicAvailable(tonic);
    }

    public bool IsTonicAvailable(Tonic tonic)
    {
        TonicSaveData tonicSaveData = GetTonicSaveData(tonic);
        // A tonic is available if its DLC is unlocked in save data, if it belongs to no DLC
        // (EDlc.Invalid), or if the debug flag is set.
        return tonicSaveData.dlcUnlocked || tonic.DLC == EDlc.Invalid || DebugShowDLCTonics;
    }

    public bool IsSpecialTonicAndHidden(Tonic tonic)
    {
        // The special ending reward stays hidden only while it is still locked.
        return tonic == MonoBehaviourSingleton<SavegameManager>.instance.SpecialGameEndingRewardTonic && !GetTonicSaveData(tonic).unlocked;
    }

    public void PurchaseTonic(Tonic tonic)
    {
        // Spends the tonic's UnlockPrice, marks it purchased, checks achievements, then saves the
        // slot in a coroutine run on CoroutineHelper.
        MonoBehaviourSingleton<SavegameManager>.instance.SpendQuills(tonic.UnlockPrice);

        TonicSaveData tonicSaveData = GetTonicSaveData(tonic);
        tonicSaveData.purchased = true;

        CheckTonicAchievements();
        MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(MonoBehaviourSingleton<SavegameManager>.instance.SaveSlot());
    }

    /// <summary>
    /// Clears only the flag. It refunds no quills and does not save.
    /// </summary>
    public void SetTonicAsNotPurchased(Tonic tonic)
    {
        TonicSaveData tonicSaveData = GetTonicSaveData(tonic);
        tonicSaveData.purchased = false;
    }

    /// <summary>
    /// When saveAction is false, the unlock stays in memory until something else saves the slot.
    /// </summary>
    public void UnlockTonic(Tonic tonic, bool saveAction)
    {
        TonicSaveData tonicSaveData = GetTonicSaveData(tonic);
        tonicSaveData.unlocked = true;

        CheckTonicAchievements();
        if(saveAction)
        {
            MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(MonoBehaviourSingleton<SavegameManager>.instance.SaveSlot());
        }
    }

    private void CheckTonicAchievements()
    {
        SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
        int unlockCount = savegameManager.GetOWUnlockedTonicsCount();
        int purchaseCount = savegameManager.GetAllPurchasedTonicsCount();

        StatsImpl stats = SystemManager.Stats;

        // Example with 25 overworld tonics: 20 unlocked and 20 purchased grant the 20-tonic
        // achievement but neither all-tonic achievement.
        if(unlockCount >= 20 && purchaseCount >= 20)
        {
            stats.SetAchievement(EAchievements.ACHIEVEMENT_20_TONICS);
        }

        if(unlockCount >= mTotalOverworldTonics)
        {
            stats.SetAchievement(EAchievements.ACHIEVEMENT_ALL_TONIC_UNLOCK);
        }

        if(purchaseCount >= mTotalOverworldTonics)
        {
            stats.SetAchievement(EAchievements.ACHIEVEMENT_ALL_TONIC_PURCHASE);
        }

        // The stat is overwritten with the current unlock count on every check.
        stats.SetStat(EStats.STAT_TONICS, unlockCount);
    }

    private void CheckTonicSlotAchievements()
    {
        int usedTonicSlots = 0;

        for (int i = 0; i < mEquipTonics.Length; i++)
        {
            if (mEquipTonics[i] != null)
                ++usedTonicSlots;
        }

        StatsImpl stats = SystemManager.Stats;

        // Only exact counts match. A full four-slot loadout grants only the 4-slot achievement,
        // not the 2-slot and 3-slot ones.
        if (usedTonicSlots == 2)
            stats.SetAchievement(EAchievements.ACHIEVEMENT_TONIC_SLOTS_2);
        else if (usedTonicSlots == 3)
            stats.SetAchievement(EAchievements.ACHIEVEMENT_TONIC_SLOTS_3);
        else if (usedTonicSlots == 4)
            stats.SetAchievement(EAchievements.ACHIEVEMENT_TONIC_SLOTS_4);
    }

    public void SetTonicAsViewed(Tonic tonic)
    {
        TonicSaveData tonicSaveData = GetTonicSaveData(tonic);
        tonicSaveData.viewed = true;
    }

    public void ActivateTonic(Tonic tonic)
    {
        // An already active tonic is ignored, so there are no duplicate entries, no second
        // Activate and no event.
        if(IsTonicActive(tonic))
        {
            return;
        }

        mActiveTonics.Add(tonic);
        tonic.Activate();

        GameStatManager gameStatManager = DestroyableMonoBehaviourSingleton<GameStatManager>.instance;
        // TonicFirstUse is set to 1 on every activation, not only the first.
        gameStatManager.SetGameStat(EGameStats.TonicFirstUse, 1);

        mActiveTonicsChangedEvent.NewQuillMultiplier = QuillMultiplier;
        EventDispatcher<ActiveTonicsChangedEvent>.Dispatch(mActiveTonicsChangedEvent);
    }

    public void ActivateAllEquippedTonic()
    {
        // Collects the non-null slots in slot order.
        List<Tonic> equippedTonics = new List<Tonic>();

        for(int i = 0; i < mEquipTonics.Length; i++)
        {
            if(mEquipTonics[i] != null)
            {
                equippedTonics.Add(mEquipTonics[i]);
            }
        }

        // The list is handed to the combo lookup before activation, so whatever the list holds
        // afterwards is what gets activated.
        TonicLookup.TonicComboLookup.ReplaceTonicCombosWithOverrides(equippedTonics);

        for(int i = 0; i < equippedTonics.Count; i++)
        {
            ActivateTonic(equippedTonics[i]);
        }
    }

    public void DeactivateAllEquippedTonic()
    {
        for(int i = 0; i < mEquipTonics.Length; i++)
        {
            if(mEquipTonics[i] != null)
            {
                // Tonics flagged ActivateImmediately are skipped and stay active.
                if(!mEquipTonics[i].ActivateImmediately)
                {
                    DeactivateTonic(mEquipTonics[i]);
                }
            }
        }
    }

    public void DeactivateTonic(Tonic tonic)
    {
        if(!IsTonicActive(tonic))
        {
            return;
        }

        // The tonic is not removed here; removal waits for the callback. Until then IsTonicActive
        // stays true, so a second call passes this check again.
        tonic.Deactivate(mOnTonicDeactivated);
        mActiveTonicsChangedEvent.NewQuillMultiplier = QuillMultiplier;
        EventDispatcher<ActiveTonicsChangedEvent>.Dispatch(mActiveTonicsChangedEvent);
    }

    void OnTonicDeactivated(Tonic tonic)
    {
        mActiveTonics.Remove(tonic);
    }

    public bool TonicsAreDeactivating()
    {
        for(int i = 0; i < mActiveTonics.Count; ++i)
        {
            if(mActiveTonics[i].IsDeactivating)
            {
                return true;
            }
        }

        return false;
    }

    public bool TonicsAreActivating()
    {
        for(int i = 0; i < mActiveTonics.Count; ++i)
        {
            if(mActiveTonics[i].IsActivating)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Resolves each saved slot guid by a linear search of the lookup. An empty guid leaves that
    /// slot as it is.
    /// </summary>
    public void InitialiseEquippedTonics()
    {
        SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
        for(int i = 0; i < NumberOfEquippableTonics; i++)
        {
            string guid = savegameManager.GetEquippedTonicGuid(i);

            if(guid != string.Empty)
            {
                for(int iTonic = 0; iTonic < TonicLookup.Tonics.Length; iTonic++)
                {
                    Tonic tonic = TonicLookup.Tonics[iTonic];

                    if(guid == tonic.Guid)
                    {
                        // An unavailable tonic leaves the slot empty in memory; its saved guid is
                        // not cleared here.
                        if(IsTonicAvailable(tonic))
                        {
                            EquipTonics[i] = TonicLookup.Tonics[iTonic];

                            // Only ActivateImmediately tonics activate at load; the rest wait for
                            // ActivateAllEquippedTonic.
                            if(tonic.ActivateImmediately)
                            {
                                ActivateTonic(tonic);
                            }

                            // The loop breaks only after an available match. If a matching tonic
                            // is unavailable, the search continues to later lookup entries.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The slot index must be 0 to 3 or the array throws. No compatibility check is made here. The
    /// guid is saved and the equip achievement is set on every call.
    /// </summary>
    public void EquipTonic(Tonic tonic, int slotIndex)
    {
        mEquipTonics[slotIndex] = tonic;

        MonoBehaviourSingleton<SavegameManager>.instance.EquipTonic(slotIndex, tonic.Guid);

        StatsImpl stats = SystemManager.Stats;
        stats.SetAchievement(EAchievements.ACHIEVEMENT_TONIC_EQUIP);
    }

    public void UnequipTonic(int index)
    {
        mEquipTonics[index] = null;

        // The saved guid is cleared to an empty string, which InitialiseEquippedTonics reads as an
        // empty slot.
        MonoBehaviourSingleton<SavegameManager>.instance.EquipTonic(index, string.Empty);
    }

    public int GetTonicSlotIndex(Tonic tonic)
    {
        // Returns -1 early, because searching for null would otherwise match the first empty slot.
        if(tonic == null)
        {
            return -1;
        }

        for(int i = 0; i < mEquipTonics.Length; ++i)
        {
            if(mEquipTonics[i] == tonic)
            {
                return i;
            }
        }

        return -1;
    }

    public Tonic GetEquippedTonicAtIndex(int index)
    {
        return mEquipTonics[index];
    }

    public bool IsTonicEquipped(Tonic tonic)
    {
        return GetTonicSlotIndex(tonic) != -1;
    }

    public void DeactivateAllTonics()
    {
        // Iterates backwards because a tonic's deactivation callback may remove it from
        // mActiveTonics during the loop; going backwards keeps the unvisited indices valid.
        for(int i = mActiveTonics.Count - 1; i >= 0; --i)
        {
            if (!mActiveTonics[i].ActivateImmediately)
            {
                DeactivateTonic(mActiveTonics[i]);
            }
        }
    }

    public static float CalculateQuillMultiplier(IEnumerable<Tonic> tonics)
    {
        float multiplier = 1.0f;

        // The Unity bool conversion skips null and destroyed tonics, so empty slots add nothing.
        foreach (Tonic tonic in tonics)
        {
            if (tonic)
            {
                multiplier += tonic.QuillMultiplier;
            }
        }

        // Example: slots with 0.5 and -0.25 plus an empty slot give 1 + 0.5 - 0.25 = 1.25. A sum
        // below zero is clamped to 0.
        multiplier = Mathf.Max(multiplier, 0.0f);

        return multiplier;
    }

    public bool CheckTonicCombinationIsValidWithEquipped(Tonic tonic)
    {
        List<Tonic> incompatibleTonics = GetInavlidTonicsFromEquippedForThisTonic(tonic);

        return incompatibleTonics.Count == 0;
    }

    public List<Tonic> GetInavlidTonicsFromEquippedForThisTonic(Tonic tonic)
    {
        mIncompatibleTonics.Clear();

        for (int i = 0; i < mEquipTonics.Length; i++)
        {
            Tonic equippedSlot = mEquipTonics[i];
            // Skips the slot holding this same tonic. Empty slots are still passed to
            // IsTonicCombinationValid.
            if (equippedSlot != tonic)
            {
                if (!TonicLookup.TonicCompatibility.IsTonicCombinationValid(equippedSlot, tonic))
                {
                    mIncompatibleTonics.Add(equippedSlot);
                }
            }
        }

        return mIncompatibleTonics;
    }

    private void OnLevelEndSequenceStarted(LevelEndSequenceStartedEvent ev)
    {
        WorldInfo worldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
        // Slot achievements are checked only in 2D scenes with no challenge type.
        if (worldInfo.IsScene2D && worldInfo.worldData.challengeType == WorldData.ChallengeType.None)
        {
            CheckTonicSlotAchievements();
        }
    }

    public int GetMaximmumAvailableTonics()
    {
        int output = 0;

        Tonic specialEndingRewardTonic = MonoBehaviourSingleton<SavegameManager>.instance.SpecialGameEndingRewardTonic;

        for (int i = 0; i < TonicLookup.Tonics.Length; i++)
        {
            Tonic tonic = TonicLookup.Tonics[i];
            // Counts available tonics while always leaving out the special ending reward.
            if (IsTonicAvailable(tonic) && tonic != specialEndingRewardTonic)
            {
                output++;
            }
        }

        return output;
    }
}
