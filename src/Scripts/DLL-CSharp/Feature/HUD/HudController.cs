/*
 * Keeps the HUD's pickup counters, collectible tweens, challenge widgets and splash banners in
 * step with the game. Start seeds the counters from the savegame totals and subscribes to level,
 * pickup, HUD-visibility and death events, and OnDestroy unsubscribes the same set. Counter values
 * come from the savegame totals, except quills in a 2D scene, which use the per-level tally from
 * PickupManager; the 2D level coin view is filled from WorldInfo. Event handlers mostly delegate
 * to the public update, show and tween methods, which other code can also call directly.
 */
using System;
using UnityEngine;

public class HudController : HudControllerBase<HudController>
{
	/// <summary>
	/// Counters may be left unassigned in a scene: every use of these five is null-checked except
	/// ResetQuillie, while the big bee guard counter is always used directly.
	/// </summary>
	public HudCounterController quillCounterController;
	public HudCounterController trowzaTokenCounterController;
	public HudCounterController butterflyCounterController;
	public HudCounterController tonicIngredientsCounterController;
	public HudCounterController beeGuardCounterController;
	public HudCounterController bigBeeGuardCounterController;

	public CollectibleTweenController quillTweenController;
	public CollectibleTweenController beeTweenController;
	public CollectibleTweenController trowzaGoldTweenController;
	public CollectibleSlotTweenController trowza2DLevelTweenController;

	public HudCounterController levelSpecificCounterController;
	public HudChallengeProgressController challengeProgressController;
	public HudChallengeSplashController challengeSplashController;

	public HudSplashController levelSplashController;
	public HudSplashController bossSplashController;

	/// <summary>
	/// Per-level coin view: reset at level start, rebuilt in 2D levels without a challenge, updated
	/// one coin at a time on token resets, and shown only in the pause menu of such levels.
	/// </summary>
	public UILevelCollectedCoinsViewController levelCollectedCoinsViewController;

	private void Start()
	{
		SavegameManager savegameManager = MonoBehaviourSingleton<SavegameManager>.instance;
		if (quillCounterController != null)
		{
			quillCounterController.SetCounter(savegameManager.GetAllQuillCount(), false);
		}

		if (trowzaTokenCounterController != null)
		{
			trowzaTokenCounterController.SetCounter(savegameManager.GetAllTrowzaTokenCount(), false);
		}

		if (butterflyCounterController != null)
		{
			butterflyCounterController.SetCounter(savegameManager.GetAllButterflyCount(), false);
		}

		if (tonicIngredientsCounterController != null)
		{
			tonicIngredientsCounterController.SetCounter(savegameManager.GetAllTonicIngredientsCount(), false);
		}

		if (beeGuardCounterController != null)
		{
			beeGuardCounterController.SetCounter(savegameManager.GetAllBeeGuardCount(), false);
		}

		// Each subscription here has a matching Unsubscribe in OnDestroy; add or remove events in
		// both places together.
		EventDispatcher<StartLevelEvent>.Subscribe(this.OnStartLevelEvent);
		EventDispatcher<PickupsReset>.Subscribe(this.OnPickupsReset);
		EventDispatcher<LevelEndSequenceStartedEvent>.Subscribe(this.OnLevelEndSequenceStartedEvent);
		EventDispatcher<TrowzaTokenPickupResetEvent>.Subscribe(this.OnTrowzaTokenPickupResetEvent);
		EventDispatcher<TrowzerHUDShow>.Subscribe(this.OnTrowzerHUDShow);
		EventDispatcher<QuillHUDShow>.Subscribe(this.OnQuillHUDShow);
		EventDispatcher<ButterflyHUDShow>.Subscribe(this.OnButterflyHUDShow);
		EventDispatcher<TonicIngredientsHUDShow>.Subscribe(this.OnTonicIngredientsHUDShow);
		EventDispatcher<BeeGuardHUDShow>.Subscribe(this.OnBeeGuardHUDShow);
		EventDispatcher<PlayerKilledEvent>.Subscribe(this.OnPlayerKilledEvent);
	}

	protected override void OnDestroy()
	{
		EventDispatcher<StartLevelEvent>.Unsubscribe(this.OnStartLevelEvent);
		EventDispatcher<PickupsReset>.Unsubscribe(this.OnPickupsReset);
		EventDispatcher<LevelEndSequenceStartedEvent>.Unsubscribe(this.OnLevelEndSequenceStartedEvent);
		EventDispatcher<TrowzaTokenPickupResetEvent>.Unsubscribe(this.OnTrowzaTokenPickupResetEvent);
		EventDispatcher<TrowzerHUDShow>.Unsubscribe(this.OnTrowzerHUDShow);
		EventDispatcher<QuillHUDShow>.Unsubscribe(this.OnQuillHUDShow);
		EventDispatcher<ButterflyHUDShow>.Unsubscribe(this.OnButterflyHUDShow);
		EventDispatcher<TonicIngredientsHUDShow>.Unsubscribe(this.OnTonicIngredientsHUDShow);
		EventDispatcher<BeeGuardHUDShow>.Unsubscribe(this.OnBeeGuardHUDShow);
		EventDispatcher<PlayerKilledEvent>.Unsubscribe(this.OnPlayerKilledEvent);

		base.OnDestroy();
	}

	private void OnStartLevelEvent(StartLevelEvent ev)
	{
		// Clears the coins picked up in any earlier attempt before all counters and the coin view
		// are refreshed.
		this.levelCollectedCoinsViewController.ResetPickedUpCoins();
		this.UpdateAllPickupCounters(false);
	}

	private void OnPickupsReset(PickupsReset ev)
	{
		// A reset that reached a checkpoint leaves the HUD alone; any other reset cancels pickup
		// tweens and re-reads all counts.
		if (!ev.ReachedCheckpoint)
		{
			ResetPickupCounters();
		}
	}

	private void OnLevelEndSequenceStartedEvent(LevelEndSequenceStartedEvent ev)
	{
		CancelAllPickupTweens();
	}

	private void ResetPickupCounters()
	{
		CancelAllPickupTweens();
		UpdateAllPickupCounters(false);
	}

	/// <summary>
	/// Only the quill and 2D-level token tweens are cancelled. This runs on level end, on player
	/// death, on pickup resets without a checkpoint and when the pause menu opens in a 3D scene.
	/// </summary>
	public void CancelAllPickupTweens()
	{
		this.quillTweenController.CancelAllTweens();
		this.trowza2DLevelTweenController.CancelAllTweens();
	}

	private void OnTrowzaTokenPickupResetEvent(TrowzaTokenPickupResetEvent ev)
	{
		// Sets one coin slot, chosen by identifier, to collected or not, instead of rebuilding the
		// whole view.
		this.levelCollectedCoinsViewController.SetCoinPickedUp(ev.Identifier, ev.HasBeenCollected);
	}

	private void OnTrowzerHUDShow(TrowzerHUDShow eventParams)
	{
		ShowTrowzerCounter(eventParams.Display);
	}

	private void OnQuillHUDShow(QuillHUDShow eventParams)
	{
		ShowQuillCounter(eventParams.Display);
	}

	private void OnButterflyHUDShow(ButterflyHUDShow eventParams)
	{
		ShowButterflyCounter(eventParams.Display);
	}

	private void OnTonicIngredientsHUDShow(TonicIngredientsHUDShow eventParams)
	{
		ShowTonicIngredientsCounter(eventParams.Display);
	}

	void OnBeeGuardHUDShow(BeeGuardHUDShow eventParams)
	{
		ShowBeeGuardCounter(eventParams.Display);
	}

	private void OnPlayerKilledEvent(PlayerKilledEvent eventParams)
	{
		CancelAllPickupTweens();
	}

	/// <summary>
	/// Refreshes the five counters and the 2D coin view with one show flag; the big bee guard and
	/// challenge counters are not touched.
	/// </summary>
	private void UpdateAllPickupCounters(bool shouldShow)
	{
		UpdateQuillCounter(shouldShow);
		UpdateTrowzaTokenCounter(shouldShow);
		UpdateButterflyCounter(shouldShow);
		UpdateTonicIngredientsCounter(shouldShow);
		UpdateBeeGuardCounter(shouldShow);
		UpdateLevelCollectedCoins(shouldShow);
	}

	public void UpdateQuillCounter(bool shouldShow)
	{
		// Needs both the quill counter and WorldInfo, because the source of the count depends on
		// whether the scene is 2D.
		if (this.quillCounterController != null && DestroyableMonoBehaviourSingleton<WorldInfo>.exists)
		{
			if(DestroyableMonoBehaviourSingleton<WorldInfo>.instance.IsScene2D)
			{
				// In a 2D scene the count is the level tally and is not refreshed while paused;
				// elsewhere it is the savegame total.
				if(!Singleton<PauseController>.instance.IsPaused)
				{
					this.quillCounterController.SetCounter(PickupManager.instance.GetAmountCollected(PickupType.Quill), shouldShow);
				}
			}
			else
			{
				this.quillCounterController.SetCounter(MonoBehaviourSingleton<SavegameManager>.instance.GetAllQuillCount(), shouldShow);
			}
		}
	}

	public void TweenQuillieToHud(Vector3 quilliePosition, Vector3 quillieScale, int quillieValue)
	{
		this.quillTweenController.TweenCollectibleToHud(quilliePosition, quillieScale, quillieValue);
	}

	public void SpendQuillies(Vector3 quillieEndPosition, int amount, int valuePerCollectible, IUICollectibleTweenControllerDelegate collectibleTweenControllerDelegate)
	{
		this.quillTweenController.SpendCollectible(quillieEndPosition, amount, valuePerCollectible, collectibleTweenControllerDelegate, 0.2f, 0.05f, false);
	}

	public void RemoveQuillie(int amount)
	{
		this.quillTweenController.RemoveCollectible(amount, 0.1f, false, false);
	}

	public void ResetQuillie()
	{
		// Unlike UpdateQuillCounter, this always uses the level tally with the show flag true,
		// whatever the scene or pause state.
		this.quillCounterController.SetCounter(DestroyableMonoBehaviourSingleton<PickupManager>.instance.GetAmountCollected(PickupType.Quill), true);
	}

	public void SetBigBeeGuardCounter(int beeGuardCount, bool shouldShow, bool infinite)
	{
		this.bigBeeGuardCounterController.SetCounter(beeGuardCount, shouldShow);
		// A hidden big counter is shown whenever the armour is not infinite, even when shouldShow
		// is false.
		if (!this.bigBeeGuardCounterController.IsShowing && !infinite)
		{
			this.bigBeeGuardCounterController.Show(false);
		}
	}

	public void UpdateBeeGuardCounter(bool shouldShow)
	{
		if (this.beeGuardCounterController != null)
		{
			this.beeGuardCounterController.SetCounter(MonoBehaviourSingleton<SavegameManager>.instance.GetAllBeeGuardCount(), shouldShow);
		}
	}

	public void UpdateBigBeeGuardCounter(bool shouldShow)
	{
		PlayerBeeGuardArmour theBeeGuardArmour = DestroyableMonoBehaviourSingleton<PlayerManager>.instance.GetPlayer(0).MyPlayerBeeGuardArmour;
		this.bigBeeGuardCounterController.SetCounter(theBeeGuardArmour.CurrentArmour, shouldShow);
		// Hides only when shouldShow is false, the counter is up and the armour of player 0 is not
		// infinite; with infinite armour a counter that is showing stays up.
		if (!shouldShow && this.bigBeeGuardCounterController.IsShowing && !theBeeGuardArmour.Infinite)
		{
			this.bigBeeGuardCounterController.Hide(true);
		}
	}

	public void UpdateTrowzaTokenCounter(bool shouldShow)
	{
		if (this.trowzaTokenCounterController != null)
		{
			this.trowzaTokenCounterController.SetCounter(MonoBehaviourSingleton<SavegameManager>.instance.GetAllTrowzaTokenCount(), shouldShow);
		}
	}

	public void TweenTrowzerTokenToHud(Vector3 trowzerPosition, Vector3 trowzerScale, int tokenValue, int identifier)
	{
		this.trowza2DLevelTweenController.TweenCollectibleToHud(trowzerPosition, trowzerScale, tokenValue, identifier);
	}

	public void UpdateButterflyCounter(bool shouldShow)
	{
		if (this.butterflyCounterController != null)
		{
			this.butterflyCounterController.SetCounter(MonoBehaviourSingleton<SavegameManager>.instance.GetAllButterflyCount(), shouldShow);
		}
	}

	public void UpdateTonicIngredientsCounter(bool shouldShow)
	{
		if (this.tonicIngredientsCounterController != null)
		{
			// This counter is refreshed with the unlocked tonic count, while Start seeds it with
			// the tonic ingredient total.
			this.tonicIngredientsCounterController.SetCounter(MonoBehaviourSingleton<SavegameManager>.instance.GetAllUnlockedTonicsCount(), shouldShow);
		}
	}

	private void UpdateLevelCollectedCoins(bool shouldShow)
	{
		WorldInfo theWorldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		// Rebuilds the coin view only in a 2D level without a challenge and while not paused;
		// otherwise the view keeps its contents.
		if(theWorldInfo.IsScene2D
			&& theWorldInfo.worldData.challengeType == WorldData.ChallengeType.None
			&& !Singleton<PauseController>.instance.IsPaused)
		{
			levelCollectedCoinsViewController.SetupCollectedCoins(theWorldInfo.worldID, theWorldInfo.levelState);
		}
	}

	public void ShowTrowzerCounter(bool shouldShow)
	{
		ShowCounter(this.trowzaTokenCounterController, shouldShow);
	}

	public void ShowQuillCounter(bool shouldShow)
	{
		ShowCounter(this.quillCounterController, shouldShow);
	}

	public void ShowButterflyCounter(bool shouldShow)
	{
		ShowCounter(this.butterflyCounterController, shouldShow);
	}

	public void ShowTonicIngredientsCounter(bool shouldShow)
	{

		ShowCounter(this.tonicIngredientsCounterController, shouldShow);
	}

	public void ShowBeeGuardCounter(bool shouldShow)
	{
		ShowCounter(this.beeGuardCounterController, shouldShow);
	}

	/// <summary>
	/// A null counter is ignored, so the Show methods do nothing in scenes that omit that counter.
	/// </summary>
	private void ShowCounter(HudCounterController hudCounterController, bool shouldShow)
	{
		if (hudCounterController != null)
		{
			hudCounterController.SetVisible(shouldShow);
		}
	}

	private void ShowLevelCollectedCoins(bool shouldShow)
	{
		this.levelCollectedCoinsViewController.SetVisible(shouldShow);
	}

	public void InitChallengeCounter(int maxValue, Sprite sprite)
	{
		if (this.challengeProgressController != null)
		{
			this.challengeProgressController.Init(maxValue, sprite);
		}
	}

	public void ShowChallengeCounter(bool shouldShow)
	{
		// The challenge progress counter goes through the same null-tolerant ShowCounter path as
		// the pickup counters.
		ShowCounter(this.challengeProgressController, shouldShow);
	}

	public void ShowChallengeProgress(int curValue)
	{
		if (this.challengeProgressController != null)
		{
			this.challengeProgressController.SetCounter(curValue, true);
		}
	}

	public void ShowChallengeSplash(WorldData.ChallengeType challengeType)
	{
		if (this.challengeSplashController != null)
		{
			this.challengeSplashController.ShowSplash(challengeType);
		}
	}

	public void ShowLevelSplash(string text)
	{
		// Level splashes have no subtitle line, so the subtitle is empty.
		this.ShowSplash(this.levelSplashController, text, string.Empty);
	}

	public void ShowBossSplash(string bossName, string strapLine)
	{
		this.ShowSplash(this.bossSplashController, bossName, strapLine);
	}

	private void ShowSplash(HudSplashController splashController, string title, string subtitle)
	{
		// Uses Unity's object truth test, so an unassigned or destroyed splash controller is
		// skipped.
		if (splashController)
		{
			splashController.ShowSplash(title, subtitle);
		}
	}

	public void ShowPauseMenuHUDElements(bool shouldShow)
	{
		WorldInfo theWorldInfo = DestroyableMonoBehaviourSingleton<WorldInfo>.instance;
		// Opening the menu first refreshes all counters with the show flag false, and in a 3D
		// scene also cancels pickup tweens.
		if(shouldShow)
		{
			UpdateAllPickupCounters(false);

			if(!theWorldInfo.IsScene2D)
			{
				CancelAllPickupTweens();
			}
		}

		// Quills are toggled in 3D scenes and in 2D levels without a challenge; in a 2D challenge
		// level the quill counter keeps its state.
		if (!theWorldInfo.IsScene2D)
		{
			this.ShowQuillCounter(shouldShow);
		}
		else
		{
			if(theWorldInfo.worldData.challengeType == WorldData.ChallengeType.None)
			{
				this.ShowQuillCounter(shouldShow);
			}
		}


		// These four counters are toggled in every scene.
		this.ShowTrowzerCounter(shouldShow);
		this.ShowButterflyCounter(shouldShow);
		this.ShowTonicIngredientsCounter(shouldShow);
		this.ShowBeeGuardCounter(shouldShow);

		// The coin view shows only when the menu opens in a 2D level without a challenge, and is
		// hidden in every other case.
		this.ShowLevelCollectedCoins(shouldShow
			&& theWorldInfo.IsScene2D
			&& theWorldInfo.worldData.challengeType == WorldData.ChallengeType.None);
	}
}
