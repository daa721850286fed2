/*
 * Game-specific profile that adds per-player crouch and roll toggles, audio and dialogue options,
 * boss-level flags and tonic unlocks to ProfileBase. UpdateFromSavegame copies figures from the
 * SavegameManager's current savegame into the preview for saveSlot and merges unlocked tonics into
 * UnlockedTonics, matched by guid. UpdateSavegameTonicData copies in the other direction, from the
 * profile into a savegame tonic. GetSavegameSummary turns a slot's stored preview into menu text
 * without that savegame being loaded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Profile : ProfileBase
{
	[Serializable]
	public class SavegamePreview
	{
		public int playtime;

		public int totalCoinsCollected;

		public int beeGuardsRescued;

		public int tonicsUnlocked;

		public int tonicMaximum;
	}

	public int shortSpeech;

	public bool ClassicDialogueEnabled;

	public bool Enable8BitSound;

	public bool DidBeatBossLevelOnFirstAttempt;

	public bool DidBeatBossLevelWithZeroBees;

	public bool TextScrollSFX = true;

	/// <summary>
	/// Indexed by player id 0 to 3; any other id throws IndexOutOfRangeException in the accessors
	/// below.
	/// </summary>
	public int[] crouchToggleMultiplayer = new int[4];

	public int[] rollToggleMultiplayer = new int[4];

	public List<TonicSaveData> UnlockedTonics = new List<TonicSaveData>();

	/// <summary>
	/// One preview per save slot, indexed by saveSlot and by the slot passed to GetSavegameSummary.
	/// </summary>
	public SavegamePreview[] savegamePreview = new SavegamePreview[5];

	public Profile()
	{
		for (int i = 0; i < savegamePreview.Length; i++)
		{
			savegamePreview[i] = new SavegamePreview();
		}
	}

	public int GetCrouchToggle(int playerID)
	{
		return crouchToggleMultiplayer[playerID];
	}

	public int GetRollToggle(int playerID)
	{
		return rollToggleMultiplayer[playerID];
	}

	public void SetCrouchToggle(int playerID, int value)
	{
		crouchToggleMultiplayer[playerID] = value;
	}

	public void SetRollToggle(int playerID, int value)
	{
		rollToggleMultiplayer[playerID] = value;
	}

	public override void UpdateFromSavegame()
	{
		UpdateSavegamePreview();
		UpdateUnlockedTonicsFromSavegame();
	}

	private void UpdateSavegamePreview()
	{
		SavegameManager instance = MonoBehaviourSingleton<SavegameManager>.instance;
		// Writes into the slot this profile currently uses, replacing that slot's earlier preview.
		SavegamePreview savegamePreview = this.savegamePreview[saveSlot];
		savegamePreview.playtime = instance.savegame.player.playtime;
		savegamePreview.totalCoinsCollected = instance.GetTotalTrowzerTokensCollected();
		savegamePreview.beeGuardsRescued = instance.GetAllBeeGuardCount();
		savegamePreview.tonicsUnlocked = instance.GetAllUnlockedTonicsCount();
		savegamePreview.tonicMaximum = DestroyableMonoBehaviourSingleton<TonicManager>.instance.GetMaximmumAvailableTonics();
	}

	private void UpdateUnlockedTonicsFromSavegame()
	{
		List<TonicSaveData> tonics = MonoBehaviourSingleton<SavegameManager>.instance.savegame.Tonics;
		for (int i = 0; i < tonics.Count; i++)
		{
			UpdateUnlockedTonicSaveData(tonics[i]);
		}
	}

	private void UpdateUnlockedTonicSaveData(TonicSaveData savegameTonicData)
	{
		// Locked tonics are skipped, so an entry already in UnlockedTonics is never removed here.
		if (savegameTonicData.unlocked)
		{
			TonicSaveData tonicSaveData = GetUnlockedTonicSaveData(savegameTonicData.guid);
			// The first time a guid is seen, an entry is added so later merges find it.
			if (tonicSaveData == null)
			{
				TonicSaveData tonicSaveData2 = new TonicSaveData();
				tonicSaveData2.guid = savegameTonicData.guid;
				tonicSaveData = tonicSaveData2;
				UnlockedTonics.Add(tonicSaveData);
			}
			tonicSaveData.UpdateData(savegameTonicData);
		}
	}

	private TonicSaveData GetUnlockedTonicSaveData(string tonicGuid)
	{
		for (int i = 0; i < UnlockedTonics.Count; i++)
		{
			TonicSaveData tonicSaveData = UnlockedTonics[i];
			if (tonicSaveData.guid == tonicGuid)
			{
				return tonicSaveData;
			}
		}
		return null;
	}

	public void UpdateSavegameTonicData(TonicSaveData savegameTonicData)
	{
		TonicSaveData unlockedTonicSaveData = GetUnlockedTonicSaveData(savegameTonicData.guid);
		if (unlockedTonicSaveData != null)
		{
			// Only tonics the profile already holds are copied into the savegame; an unknown guid
			// leaves it unchanged.
			savegameTonicData.UpdateData(unlockedTonicSaveData);
		}
	}

	public override string GetSavegameSummary(int slot, string format)
	{
		CollectiblesInfo collectiblesTotals = MonoBehaviourSingleton<SavegameManager>.instance.collectiblesTotals;
		SavegamePreview savegamePreview = this.savegamePreview[slot];
		int playtime = savegamePreview.playtime;
		// Playtime is split as seconds: 7384 gives 7384 / 3600 = 2 hours and 7384 / 60 % 60 = 123
		// % 60 = 3 minutes.
		int hours = playtime / 3600;
		int minutes = playtime / 60 % 60;
		int totalCoinsCollected = savegamePreview.totalCoinsCollected;
		int trowzaTokenMaximum = collectiblesTotals.TrowzaTokenMaximum;
		int beeGuardsRescued = savegamePreview.beeGuardsRescued;
		int beeGuardMaximum = collectiblesTotals.BeeGuardMaximum;
		int tonicsUnlocked = savegamePreview.tonicsUnlocked;
		int tonicsMaximum = collectiblesTotals.TonicsMaximum;
		// The format string receives placeholders {0} hours through {7} tonic maximum, in the
		// order listed; the maxima come from collectiblesTotals, not from the stored preview.
		return string.Format(format, hours, minutes, totalCoinsCollected, trowzaTokenMaximum, beeGuardsRescued, beeGuardMaximum, tonicsUnlocked, tonicsMaximum);
	}
}
