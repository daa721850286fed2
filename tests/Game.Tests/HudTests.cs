using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HudTests : TestScene
	{
		[Fact]
		public void HUD_02_ScreenFadeToBlack()
		{
			HudSilhouetteController fade = UiTests.HudSilhouette();
			Canvas canvas = fade.Canvas;
			Frames(3);
			Assert.False(canvas.enabled);
			Assert.True(fade.IsFadeIn);

			List<string> heard = new List<string>();
			EventDispatcher<FadeOutStart>.EventCallback outStart = e => heard.Add("FadeOutStart");
			EventDispatcher<FadeOutEnd>.EventCallback outEnd = e => heard.Add("FadeOutEnd");
			EventDispatcher<FadeInStart>.EventCallback inStart = e => heard.Add("FadeInStart");
			EventDispatcher<FadeInEnd>.EventCallback inEnd = e => heard.Add("FadeInEnd");
			EventDispatcher<FadeOutStart>.Subscribe(outStart);
			EventDispatcher<FadeOutEnd>.Subscribe(outEnd);
			EventDispatcher<FadeInStart>.Subscribe(inStart);
			EventDispatcher<FadeInEnd>.Subscribe(inEnd);

			bool pausedDuringFade = false;
			bool blackWhenActed = false;
			fade.DoActionBehindScreenFade(() =>
			{
				heard.Add("Action");
				blackWhenActed = fade.IsFadeOut && canvas.enabled;
			});
			Frames(1);
			pausedDuringFade = Singleton<PauseController>.instance.IsPaused;
			Assert.True(fade.IsAnimating);
			Seconds(1.5f);

			EventDispatcher<FadeOutStart>.Unsubscribe(outStart);
			EventDispatcher<FadeOutEnd>.Unsubscribe(outEnd);
			EventDispatcher<FadeInStart>.Unsubscribe(inStart);
			EventDispatcher<FadeInEnd>.Unsubscribe(inEnd);
			Assert.True(pausedDuringFade);
			Assert.False(Singleton<PauseController>.instance.IsPaused);
			Assert.True(blackWhenActed);
			Assert.Equal(new[] { "FadeOutStart", "FadeOutEnd", "Action", "FadeInStart", "FadeInEnd" }, heard);
			Assert.False(canvas.enabled);
			Assert.True(fade.IsFadeIn);
		}

		internal static T Counter<T>(string name) where T : HudCounterController
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			ViewAnimator(go);
			GameObject text = new GameObject("Count");
			text.transform.SetParent(go.transform, false);
			text.AddComponent<TMPro.TextMeshProUGUI>();
			T counter = go.AddComponent<T>();
			counter.counterText = text.AddComponent<UITextController>();
			return counter;
		}

		// The show/hide and update animator of a HUD view, with the state behaviours that report to its controller.
		internal static void ViewAnimator(GameObject go)
		{
			go.AddComponent<CanvasGroup>();
			AnimationClip updating = new AnimationClip { name = "Updating" };
			updating.SetCurve("", typeof(RectTransform), "m_LocalScale.x", AnimationCurve.Linear(0f, 1f, 0.2f, 1f));
			updating.AddEvent(new AnimationEvent { time = 0.1f, functionName = "OnUIAnimEventUpdateContentEvent" });
			updating.AddEvent(new AnimationEvent { time = 0.19f, functionName = "OnUIAnimEventHudCounterCheckTarget" });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Hidden");
			controller.AddState("Showing", new AnimationClip { name = "FadeIn" });
			controller.AddState("Shown");
			controller.AddState("Hiding");
			UiTests.ShowHideTransitions(controller);
			int update = controller.AddLayer("Update", 1f);
			controller.AddState("UpdateIdle", null, update);
			controller.AddState("Updating", updating, update);
			controller.AddTransition(null, "Updating", "update", -1f, 0f, update);
			controller.AddTransition("Updating", "UpdateIdle", null, 1f, 0f, update);
			Animator animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			animator.AddBehaviour<UIAnimStateHiddenBehaviour>("Hidden");
			animator.AddBehaviour<UIAnimStateShownBehaviour>("Shown");
			animator.AddBehaviour<UIAnimStateUpdateIdleBehaviour>("UpdateIdle", update);
			animator.AddBehaviour<UIAnimStateUpdatingBehaviour>("Updating", update);
		}

		[Fact]
		public void HUD_03_CounterCountsUpToItsTarget()
		{
			HudCounterController counter = Counter<HudCounterController>("Quill counter");
			TMPro.TMP_Text text = counter.GetComponentInChildren<TMPro.TMP_Text>(true);
			counter.gameObject.SetActive(true);
			Frames(3);
			Assert.False(counter.gameObject.activeSelf);
			counter.SetCounter(3, false);
			Assert.Equal("3", text.text);

			counter.AddValueToCounter(2);
			Assert.True(counter.gameObject.activeSelf);
			List<string> shown = new List<string>();
			for (int i = 0; i < 120 && counter.gameObject.activeSelf; i++)
			{
				Frames(1);
				if (shown.Count == 0 || shown[shown.Count - 1] != text.text)
				{
					shown.Add(text.text);
				}
			}
			Assert.Equal(new[] { "3", "4", "5" }, shown);
			Assert.False(counter.gameObject.activeSelf);
		}

		[Fact]
		public void HUD_05_QuillMultiplierShowsTheEquippedTonicsBonusIn2DLevels()
		{
			WorldInfo world = Add<WorldInfo>("World info");
			world.IsScene2D = true;
			Tonic tonic = ScriptableObject.CreateInstance<Tonic>();
			tonic.QuillMultiplier = 0.5f;
			GameObject tonicsObject = new GameObject("TonicManager");
			tonicsObject.SetActive(false);
			TonicManager tonics = tonicsObject.AddComponent<TonicManager>();
			tonics.TonicLookup = ScriptableObject.CreateInstance<TonicLookup>();
			tonics.TonicLookup.Tonics = new[] { tonic };
			tonicsObject.SetActive(true);
			GameObject label = new GameObject("Quill multiplier");
			label.SetActive(false);
			TMPro.TMP_Text text = label.AddComponent<TMPro.TextMeshProUGUI>();
			label.AddComponent<UITextController>();
			label.AddComponent<HudQuillCounterMultiplierController>();
			label.SetActive(true);
			Frames(2);

			tonics.EquipTonics[0] = tonic;
			EventDispatcher<StartLevelEvent>.Dispatch(new StartLevelEvent());
			Assert.True(label.activeSelf);
			Assert.Equal("1.5x", text.text);

			tonics.EquipTonics[0] = null;
			EventDispatcher<CancelTonicMenuContainerEvent>.Dispatch(new CancelTonicMenuContainerEvent());
			Assert.False(label.activeSelf);
			Assert.Equal(string.Empty, text.text);

			tonics.EquipTonics[0] = tonic;
			world.IsScene2D = false;
			EventDispatcher<StartLevelEvent>.Dispatch(new StartLevelEvent());
			Assert.False(label.activeSelf);
		}

		[Fact]
		public void HUD_07_ChallengeCounterShowsProgressOutOfItsMaximum()
		{
			HudChallengeProgressController counter = Counter<HudChallengeProgressController>("Challenge counter");
			GameObject icon = new GameObject("Icon");
			icon.transform.SetParent(counter.transform, false);
			UnityEngine.UI.Image image = icon.AddComponent<UnityEngine.UI.Image>();
			counter.ChallengeIcon = icon.AddComponent<UIImageController>();
			TMPro.TMP_Text text = counter.GetComponentInChildren<TMPro.TMP_Text>(true);
			counter.gameObject.SetActive(true);
			Frames(3);
			Sprite sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);

			counter.Init(5, sprite);
			Assert.Equal("0/5", text.text);
			Assert.Same(sprite, image.sprite);
			counter.AddValueToCounter(1);
			Seconds(0.5f);
			Assert.Equal("1/5", text.text);
		}

		[Fact]
		public void HUD_06_StandingInAnInfoVolumeShowsTheButterflyCounter()
		{
			Add<SystemManager>("SystemManager");
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			SavegameManager saves = TestSaves.Manager();
			saves.NewGame(0);
			saves.CollectButterfly(4);
			GameObject hud = new GameObject("HUD");
			hud.SetActive(false);
			HudController controller = hud.AddComponent<HudController>();
			HudCounterController counter = Counter<HudCounterController>("Butterfly counter");
			counter.transform.SetParent(hud.transform, false);
			controller.butterflyCounterController = counter;
			TMPro.TMP_Text text = counter.GetComponentInChildren<TMPro.TMP_Text>(true);
			counter.gameObject.SetActive(true);
			hud.SetActive(true);
			GameObject volume = new GameObject("Butterfly info");
			volume.SetActive(false);
			volume.AddComponent<BoxCollider>().isTrigger = true;
			volume.AddComponent<ButterflyInfoTrigger>();
			volume.SetActive(true);
			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(5f, 0f, 0f);
			player.AddComponent<SphereCollider>().radius = 0.5f;
			player.AddComponent<Rigidbody>().isKinematic = true;
			Frames(3);
			Assert.False(counter.gameObject.activeSelf);

			player.transform.position = Vector3.zero;
			Frames(3);
			Assert.True(counter.gameObject.activeSelf);
			Assert.Equal("4", text.text);

			player.transform.position = new Vector3(5f, 0f, 0f);
			Seconds(1.5f);
			Assert.False(counter.gameObject.activeSelf);
		}
	

		class SpendDone : IUICollectibleTweenControllerDelegate
		{
			public int Finished;

			public void OnTweenFinish()
			{
				Finished++;
			}
		}

		[Fact]
		public void HUD_04_QuillIconsFlyIntoTheCounterAndOutWhenSpent()
		{
			Add<SystemManager>("SystemManager");
			TestSaves.Manager().NewGame(0);
			CamTests.MainCamera();
			Add<GameObjectPooler>("GameObjectPooler");
			Add<TimedCallbackManager>("TimedCallbackManager");
			GameObject icon = new GameObject("Quill icon");
			icon.SetActive(false);
			icon.AddComponent<UnityEngine.UI.Image>();
			icon.AddComponent<UIImageController>();
			icon.AddComponent<PoolableGameObject>();
			icon.AddComponent<CollectibleHUDTween>();
			GameObject hud = new GameObject("HUD");
			hud.SetActive(false);
			HudController controller = hud.AddComponent<HudController>();
			HudCounterController counter = Counter<HudCounterController>("Quill counter");
			counter.transform.SetParent(hud.transform, false);
			counter.CounterImageRect = new GameObject("Quill image").AddComponent<RectTransform>();
			counter.CounterImageRect.SetParent(counter.transform, false);
			counter.CounterImageRect.position = new Vector3(50f, 600f, 0f);
			CollectibleTweenController tweens = UiTests.View<CollectibleTweenController>("Quill tweens", hud.transform);
			tweens.CounterController = counter;
			tweens.CollectibleTweenPrefab = icon;
			tweens.CollectibleHUDTweenParams = new TweenParams { Mode = TweenMode.Once, Duration = 0.5f };
			tweens.CollectibleReferenceScale = Vector2.one;
			tweens.ReturnToPoolDelay = 0.1f;
			controller.quillCounterController = counter;
			controller.quillTweenController = tweens;
			counter.gameObject.SetActive(true);
			tweens.gameObject.SetActive(true);
			hud.SetActive(true);
			Frames(3);
			TMPro.TMP_Text text = counter.GetComponentInChildren<TMPro.TMP_Text>(true);

			controller.TweenQuillieToHud(new Vector3(0f, 0f, 0f), Vector3.one, 1);
			controller.TweenQuillieToHud(new Vector3(1f, 0f, 0f), Vector3.one, 5);
			Assert.Equal(2, tweens.transform.childCount);
			Assert.True(counter.gameObject.activeSelf);
			Seconds(0.25f);
			Vector3 halfway = tweens.transform.GetChild(0).position;
			Assert.True(halfway.y > 0f && halfway.y < 600f);
			Assert.Equal("0", text.text);
			Seconds(3f);
			Assert.Equal("6", text.text);
			Assert.Equal(0, tweens.transform.childCount);

			SpendDone spend = new SpendDone();
			controller.SpendQuillies(new Vector3(0f, 0f, 0f), 4, 2, spend);
			Seconds(0.1f);
			Assert.Equal(2, System.Array.FindAll(tweens.GetComponentsInChildren<CollectibleHUDTween>(), t => !t.IsCollecting).Length);
			Assert.Equal(0, spend.Finished);
			Seconds(3f);
			Assert.Equal(1, spend.Finished);
			Assert.Equal("2", text.text);
		}
	

		[Fact]
		public void HUD_01_HudShowsTheLevelSplashCountersAndCoinSlotsOnItsEvents()
		{
			UiTests.English("Tree Top Hollow");
			SystemManager.Stats = new SteamStatsImpl();
			SavegameManager saves = TestSaves.Manager(TestSaves.World(2));
			saves.WorldSetup2DLevels.text = UiTests.Lines(0);
			Add<PickupManager>("PickupManager");
			GameObject hud = new GameObject("HUD");
			hud.SetActive(false);
			HudController controller = hud.AddComponent<HudController>();
			HudCounterController quills = Counter<HudCounterController>("Quill counter");
			quills.transform.SetParent(hud.transform, false);
			controller.quillCounterController = quills;
			HudCounterController coins = Counter<HudCounterController>("Coin counter");
			coins.transform.SetParent(hud.transform, false);
			controller.trowzaTokenCounterController = coins;
			controller.beeGuardCounterController = Counter<HudCounterController>("Bee counter");
			controller.beeGuardCounterController.transform.SetParent(hud.transform, false);
			HudSplashController splash = UiTests.View<HudSplashController>("Level splash", hud.transform);
			splash.TitleText = UiTests.Label("Title", splash.transform);
			splash.SubtitleText = UiTests.Label("Subtitle", splash.transform);
			splash.DisplayTime = 1f;
			controller.levelSplashController = splash;
			UILevelCollectedCoinsViewController slots = UiTests.View<UILevelCollectedCoinsViewController>("Coin slots", hud.transform);
			slots.CoinSlots = new UIImageController[3];
			slots.CoinSprites = new Sprite[3];
			for (int i = 0; i < 3; i++)
			{
				GameObject slot = new GameObject("Slot" + i);
				slot.transform.SetParent(slots.transform, false);
				slot.AddComponent<UnityEngine.UI.Image>();
				slots.CoinSlots[i] = slot.AddComponent<UIImageController>();
				slots.CoinSprites[i] = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
			}
			slots.EmptySlotSprite = Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
			controller.levelCollectedCoinsViewController = slots;
			foreach (Transform child in hud.transform)
				child.gameObject.SetActive(true);
			saves.NewGame(0);
			hud.SetActive(true);
			Frames(3);
			GameObject level = new GameObject("World info");
			level.SetActive(false);
			WorldInfo world = level.AddComponent<WorldInfo>();
			world.worldID.worldSetup = saves.WorldSetup2DLevels;
			world.levelState = LevelState.State1;
			level.SetActive(true);
			saves.CollectTrowzaToken(1, LevelState.State1, 1);
			Seconds(0.8f);
			Assert.True(splash.IsShowing);
			Assert.Equal("Tree Top Hollow", UiTests.Shown(splash.TitleText));
			Seconds(1.5f);
			Assert.False(splash.IsVisible);

			EventDispatcher<StartLevelEvent>.Dispatch(new StartLevelEvent());
			Assert.Same(slots.EmptySlotSprite, slots.CoinSlots[0].GetComponent<UnityEngine.UI.Image>().sprite);
			Assert.Same(slots.CoinSprites[1], slots.CoinSlots[1].GetComponent<UnityEngine.UI.Image>().sprite);
			Assert.Equal("1", coins.GetComponentInChildren<TMPro.TMP_Text>(true).text);
			EventDispatcher<TrowzaTokenPickupResetEvent>.Dispatch(new TrowzaTokenPickupResetEvent { Identifier = 2, HasBeenCollected = true });
			Assert.Same(slots.CoinSprites[2], slots.CoinSlots[2].GetComponent<UnityEngine.UI.Image>().sprite);
			controller.beeGuardCounterController = null;
			EventDispatcher<StartLevelEvent>.Dispatch(new StartLevelEvent());
			Assert.Same(slots.EmptySlotSprite, slots.CoinSlots[2].GetComponent<UnityEngine.UI.Image>().sprite);

			Assert.False(quills.gameObject.activeSelf);
			EventDispatcher<QuillHUDShow>.Dispatch(new QuillHUDShow { Display = true });
			Seconds(0.6f);
			Assert.True(quills.IsShowing);
			Assert.False(coins.gameObject.activeSelf);
			EventDispatcher<QuillHUDShow>.Dispatch(new QuillHUDShow { Display = false });
			Seconds(1.5f);
			Assert.False(quills.gameObject.activeSelf);
		}
	}
}
