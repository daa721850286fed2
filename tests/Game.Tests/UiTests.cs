using System.Collections.Generic;
using System.Reflection;
using NodeCanvas.StateMachines;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	public class UiTests : TestScene
	{
		// A view as the UI prefabs hold it: UIViewController with the show/hide animator controller, whose Shown and
		// Hidden states carry the UIAnimState behaviours. The object starts inactive so its fields can be set before Awake.
		internal static UIViewController View(string name, Transform parent = null)
		{
			return View<UIViewController>(name, parent);
		}

		// The HUD's silhouette that fades the screen to black and back: its canvas and its shown silhouette view.
		internal static HudSilhouetteController HudSilhouette()
		{
			GameObject hud = new GameObject("HUD silhouette");
			hud.SetActive(false);
			Canvas canvas = hud.AddComponent<Canvas>();
			View("Silhouette", hud.transform).gameObject.SetActive(true);
			HudSilhouetteController fade = hud.AddComponent<HudSilhouetteController>();
			fade.Canvas = canvas;
			hud.SetActive(true);
			return fade;
		}

		// A view's show/hide triggers into its states, and the fades on to the shown and hidden states.
		internal static void ShowHideTransitions(RuntimeAnimatorController controller)
		{
			controller.AddTransition(null, "Hidden", "hideImmediate");
			controller.AddTransition(null, "Shown", "showImmediate");
			controller.AddTransition(null, "Showing", "show");
			controller.AddTransition(null, "Hiding", "hide");
			controller.AddTransition("Showing", "Shown", null, 1f);
			controller.AddTransition("Hiding", "Hidden", null, 1f);
		}

		internal static T View<T>(string name, Transform parent = null) where T : UIViewController
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			go.transform.SetParent(parent, false);
			CanvasGroup group = go.AddComponent<CanvasGroup>();
			AnimationClip fadeIn = new AnimationClip { name = "FadeIn" };
			fadeIn.SetCurve("", typeof(CanvasGroup), "m_Alpha", AnimationCurve.Linear(0f, 0f, 0.5f, 1f));
			AnimationClip fadeOut = new AnimationClip { name = "FadeOut" };
			fadeOut.SetCurve("", typeof(CanvasGroup), "m_Alpha", AnimationCurve.Linear(0f, 1f, 0.5f, 0f));
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Init");
			controller.AddState("Hidden");
			controller.AddState("Showing", fadeIn);
			controller.AddState("Shown");
			controller.AddState("Hiding", fadeOut);
			ShowHideTransitions(controller);
			Animator animator = go.AddComponent<Animator>();
			animator.runtimeAnimatorController = controller;
			animator.AddBehaviour<UIAnimStateHiddenBehaviour>("Hidden");
			animator.AddBehaviour<UIAnimStateShownBehaviour>("Shown");
			return go.AddComponent<T>();
		}

		[Fact]
		public void UI_02_UIElementHelpers()
		{
			GameObject menu = new GameObject("Menu");
			menu.SetActive(false);
			Canvas canvas = menu.AddComponent<Canvas>();
			canvas.sortingOrder = 2;
			menu.AddComponent<UICanvasSortOrderOverride>();
			UIViewController options = View("Options", menu.transform);
			UIViewController credits = View("Credits", menu.transform);
			UIViewControllerContainer container = menu.AddComponent<UIViewControllerContainer>();
			container.ContainerSectionList = new[] { new UIViewControllerContainer.ContainerSection { Canvas = canvas, ViewControllers = new[] { options, credits } } };
			menu.SetActive(true);
			options.gameObject.SetActive(true);
			credits.gameObject.SetActive(true);
			Frames(3);
			Assert.False(options.gameObject.activeSelf);
			Assert.False(canvas.enabled);

			options.Show();
			Assert.True(canvas.enabled);
			Assert.True(options.IsTransitioning);
			Seconds(0.6f);
			Assert.True(options.IsShowing);
			Assert.False(options.IsTransitioning);
			credits.Show();
			options.Hide();
			Seconds(0.6f);
			Assert.False(options.gameObject.activeSelf);
			Assert.True(canvas.enabled);
			credits.Hide();
			Seconds(0.6f);
			Assert.False(credits.IsVisible);
			Assert.False(canvas.enabled);

			GameObject plainObject = new GameObject("Plain view");
			plainObject.AddComponent<CanvasGroup>();
			UIViewController plain = plainObject.AddComponent<UIViewController>();
			Frames(1);
			plain.Show();
			Assert.False(plain.IsTransitioning);
			Assert.True(plain.IsShowing);
			plain.Hide();
			Assert.False(plain.IsVisible);

			GameObject pause = new GameObject("Pause");
			pause.AddComponent<Canvas>().sortingOrder = 7;
			UICanvasSortOrderOverride sortOrder = menu.GetComponent<UICanvasSortOrderOverride>();
			sortOrder.SetCanvasSortOrderOverride(pause.GetComponent<Canvas>());
			Assert.Equal(8, canvas.sortingOrder);
			sortOrder.ResetCanvasSortOrderOverride();
			Assert.Equal(2, canvas.sortingOrder);

			EventSystem events = Add<EventSystem>("EventSystem");
			GameObject highlight = new GameObject("Highlight");
			highlight.SetActive(false);
			GameObject button = new GameObject("Button");
			button.AddComponent<UIActivateObjectOnSelection>().ObjectToActivate = highlight;
			events.SetSelectedGameObject(button);
			Assert.True(highlight.activeSelf);
			events.SetSelectedGameObject(null);
			Assert.False(highlight.activeSelf);

			GameObject title = new GameObject("Title");
			title.SetActive(false);
			title.transform.localPosition = new Vector3(0f, 10f, 0f);
			title.AddComponent<TextMeshProUGUI>();
			SimpleTweener slide = title.AddComponent<SimpleTweener>();
			slide.TweenerType = SimpleTweenerType.Position;
			slide.Target = new Vector3(0f, -10f, 0f);
			slide.Params = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.OutQuad, Duration = 0.25f };
			UITextController text = title.AddComponent<UITextController>();
			Frames(1);
			text.PlayAnimation();
			Assert.True(text.Visible);
			Seconds(0.5f);
			Assert.Equal(0f, title.transform.localPosition.y, 3);
			text.PlayAnimation();
			Assert.Equal(10f, title.transform.localPosition.y, 3);
			Seconds(0.5f);
			Assert.Equal(0f, title.transform.localPosition.y, 3);
		}

		[Fact]
		public void UI_05_MessageBoxAnswersTheHighestPriorityQuestionFirst()
		{
			Add<SystemManager>("System");
			Add<EventSystem>("EventSystem");
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			GameObject root = new GameObject("MessageBox");
			root.SetActive(false);
			Canvas canvas = root.AddComponent<Canvas>();
			GameObject question = new GameObject("Question");
			question.transform.SetParent(root.transform, false);
			TextMeshProUGUI questionText = question.AddComponent<TextMeshProUGUI>();
			MessageBoxController box = root.AddComponent<MessageBoxController>();
			box.m_questionText = question.AddComponent<UITextController>();
			box.AKMessgaeBoxOpen = new AK.Wwise.Event();
			box.AKMessgaeBoxClose = new AK.Wwise.Event();
			box.AKMessgaeBoxUpdate = new AK.Wwise.Event();
			UIViewController view = View("Dialog", root.transform);
			view.gameObject.SetActive(true);
			root.SetActive(true);
			Frames(3);
			Assert.False(canvas.enabled);

			int shown = 0, hidden = 0;
			EventDispatcher<MessageBoxShownEvent>.Subscribe(e => shown++);
			EventDispatcher<MessageBoxHiddenEvent>.Subscribe(e => hidden++);
			string answers = "";
			box.Show("Quit to hub?", () => answers += "quit", () => answers += "stay");
			box.Show("Restart level?", () => answers += "restart", null, new MessageBoxParams { priority = 10 });
			Assert.Equal(2, shown);
			Assert.True(canvas.enabled);
			Assert.Equal("Quit to hub?", questionText.text);
			Seconds(0.6f);
			Assert.True(view.IsShowing);

			pad.SetButtonState(RewiredConsts.Action.MenuCancel, true);
			Frames(3);
			pad.SetButtonState(RewiredConsts.Action.MenuCancel, false);
			Assert.Equal("stay", answers);
			Assert.False(box.isEmpty);

			pad.SetButtonState(RewiredConsts.Action.MenuSubmit, true);
			Frames(3);
			pad.SetButtonState(RewiredConsts.Action.MenuSubmit, false);
			Assert.Equal("stayrestart", answers);
			Assert.True(box.isEmpty);
			Seconds(0.6f);
			Assert.Equal(1, hidden);
			Assert.False(canvas.enabled);
			Assert.False(view.gameObject.activeSelf);

			box.Show("Delete save?", () => box.Show("Save deleted", () => answers += "ok"));
			Seconds(0.6f);
			pad.SetButtonState(RewiredConsts.Action.MenuSubmit, true);
			Frames(3);
			pad.SetButtonState(RewiredConsts.Action.MenuSubmit, false);
			Frames(1);
			Assert.False(box.isEmpty);
			pad.SetButtonState(RewiredConsts.Action.MenuSubmit, true);
			Frames(3);
			pad.SetButtonState(RewiredConsts.Action.MenuSubmit, false);
			Assert.Equal("stayrestartok", answers);
			Assert.True(box.isEmpty);
		}

		static UIImageController TabImage(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			go.AddComponent<Image>();
			return go.AddComponent<UIImageController>();
		}

		[Fact]
		public void UI_01_TabBarSkipsLockedTabsAndShowsBadges()
		{
			Add<SystemManager>("System");
			CamTests.MainCamera();
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.AnyInput);
			GameObject menuObject = new GameObject("PauseMenu");
			menuObject.SetActive(false);
			GameObject bar = new GameObject("Tabs");
			bar.transform.SetParent(menuObject.transform, false);
			bar.AddComponent<CanvasGroup>();
			UITabController tabs = bar.AddComponent<UITabController>();
			tabs.HideOnStart = false;
			tabs.AKTabLeft = new AK.Wwise.Event();
			tabs.AKTabRight = new AK.Wwise.Event();
			PauseMenuController menu = menuObject.AddComponent<PauseMenuController>();
			menu.TabControllerObject = bar;
			menu.Background = View("Background", menuObject.transform);
			menu.Title = View("Title", menuObject.transform);
			foreach (string name in new[] { "Map", "Bees", "Options" })
			{
				GameObject tab = new GameObject(name);
				tab.transform.SetParent(bar.transform, false);
				UITabItemController item = tab.AddComponent<UITabItemController>();
				item.TabSelectImage = TabImage(name + " selected", tab.transform);
				item.TabNotificationImage = TabImage(name + " badge", tab.transform);
				item.Active = name != "Bees";
				tabs.UITabs.Add(item);
				UiMenuScreenController screen = View<UiMenuScreenController>(name + " screen", menuObject.transform);
				screen.gameObject.SetActive(true);
				menu.ParentMenuScreens.Add(screen);
			}
			menuObject.SetActive(true);
			Frames(2);
			menu.PushScreen(menu.ParentMenuScreens[0], true);
			tabs.SetInitialTab(0);
			tabs.SetTabNotificationImages(2, 3);
			tabs.SetTabNotificationImages(0, 0);

			pad.SetButtonState(RewiredConsts.Action.MenuTabRight, true);
			Frames(1);
			pad.SetButtonState(RewiredConsts.Action.MenuTabRight, false);
			Frames(1);
			Assert.Same(menu.ParentMenuScreens[2], menu.GetTopOfStack());
			Assert.Equal(0f, tabs.UITabs[0].TabSelectImage.GetComponent<Image>().color.a);
			Assert.Equal(1f, tabs.UITabs[2].TabSelectImage.GetComponent<Image>().color.a);
			Assert.Equal(1f, tabs.UITabs[2].TabNotificationImage.GetComponent<Image>().color.a);
			Assert.Equal(0f, tabs.UITabs[0].TabNotificationImage.GetComponent<Image>().color.a);

			EventDispatcher<MessageBoxShownEvent>.Dispatch();
			pad.SetButtonState(RewiredConsts.Action.MenuTabLeft, true);
			Frames(1);
			pad.SetButtonState(RewiredConsts.Action.MenuTabLeft, false);
			Frames(1);
			Assert.Same(menu.ParentMenuScreens[2], menu.GetTopOfStack());
			EventDispatcher<MessageBoxHiddenEvent>.Dispatch();
			pad.SetButtonState(RewiredConsts.Action.MenuTabRight, true);
			Frames(1);
			Assert.Same(menu.ParentMenuScreens[0], menu.GetTopOfStack());
			Assert.False(menu.ParentMenuScreens[2].IsShowing);
		}

		static GameObject Button(string name, Transform parent)
		{
			GameObject button = new GameObject(name);
			button.transform.SetParent(parent, false);
			return button;
		}

		static void FirstSelected(UiMenuScreenControllerBase screen, GameObject item)
		{
			typeof(UiMenuScreenControllerBase).GetField("m_firstSelected", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, item);
		}

		[Fact]
		public void UI_07_OptionsScreenPushedOverMainAndPoppedBack()
		{
			EventSystem events = Add<EventSystem>("EventSystem");
			GameObject menuObject = new GameObject("PauseMenu");
			menuObject.SetActive(false);
			UiMenuController menu = menuObject.AddComponent<UiMenuController>();
			UiMenuScreenController main = View<UiMenuScreenController>("Main", menuObject.transform);
			GameObject resume = Button("Continue", main.transform);
			GameObject optionsItem = Button("Options", main.transform);
			FirstSelected(main, resume);
			PauseOptionsScreenController options = View<PauseOptionsScreenController>("Options", menuObject.transform);
			GameObject creditsItem = Button("Credits", options.transform);
			FirstSelected(options, creditsItem);
			main.gameObject.SetActive(true);
			options.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(2);
			int creditsShown = 0, creditsHidden = 0;
			EventDispatcher<CreditsShowEvent>.Subscribe(e => creditsShown++);
			EventDispatcher<CreditsHideEvent>.Subscribe(e => creditsHidden++);

			menu.PushScreen(main, true);
			Frames(2);
			Assert.True(main.IsShowing);
			Assert.Same(resume, events.currentSelectedGameObject);

			events.SetSelectedGameObject(optionsItem);
			menu.PushScreen(options);
			Seconds(0.6f);
			Assert.Same(options, menu.GetTopOfStack());
			Assert.True(options.IsShowing);
			Assert.False(main.gameObject.activeSelf);
			Assert.Same(creditsItem, events.currentSelectedGameObject);
			options.OnShowCredits();
			Assert.Equal(1, creditsShown);

			menu.PopScreen(options);
			Frames(2);
			Assert.Equal(1, creditsHidden);
			Assert.False(options.gameObject.activeSelf);
			Assert.True(main.IsShowing);
			Assert.Same(optionsItem, events.currentSelectedGameObject);

			menu.PopScreen(main);
			Frames(2);
			Assert.True(menu.IsEmpty());
			Assert.False(main.gameObject.activeSelf);
		}

		class ListSelection : IUIMultiListSelectionDelegate
		{
			public readonly List<string> Calls = new List<string>();

			public void OnSelectionChange(int itemIndex, int listIndex)
			{
				Calls.Add("select " + listIndex + ":" + itemIndex);
			}

			public void OnSelectionSubmit(int itemIndex, int listIndex)
			{
				Calls.Add("submit " + listIndex + ":" + itemIndex);
			}

			public void OnSelectionCancel(int listIndex)
			{
				Calls.Add("cancel " + listIndex);
			}
		}

		static UIMenuMultiListController List(string name, int count, ListSelection selection)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			UIMenuMultiListController list = go.AddComponent<UIMenuMultiListController>();
			list.Contents = go.transform;
			list.selectDelegate = selection;
			for (int i = 0; i < count; i++)
			{
				GameObject item = Button(name + " " + i, go.transform);
				item.AddComponent<Button>();
				UIMenuListItemController controller = item.AddComponent<UIMenuListItemController>();
				list.ListItems.Add(controller);
			}
			go.SetActive(true);
			for (int i = 0; i < count; i++)
				list.ListItems[i].SetItem(i, null, name + " " + i);
			return list;
		}

		[Fact]
		public void UI_04_LinkedListsNavigateAroundHiddenItemsAndRememberTheSelection()
		{
			EventSystem events = Add<EventSystem>("EventSystem");
			ListSelection selection = new ListSelection();
			UIMenuMultiListController tonics = List("Tonics", 3, selection);
			UIMenuMultiListController slots = List("Slots", 2, selection);
			tonics.NextListSelectionController = slots;
			slots.PreviousListSelectionController = tonics;
			tonics.ListItems[1].gameObject.SetActive(false);
			slots.SetListNavigation(1);
			tonics.SetListNavigation(0);
			Assert.Same(tonics.ListItems[2].Selectable, tonics.ListItems[0].Selectable.navigation.selectOnDown);
			Assert.Same(tonics.ListItems[0].Selectable, tonics.ListItems[2].Selectable.navigation.selectOnUp);
			Assert.Same(slots.ListItems[0].Selectable, tonics.ListItems[0].Selectable.navigation.selectOnRight);

			events.SetSelectedGameObject(slots.ListItems[1].gameObject);
			events.SetSelectedGameObject(tonics.ListItems[2].gameObject);
			Assert.Same(slots.ListItems[1].Selectable, tonics.ListItems[2].Selectable.navigation.selectOnRight);
			Assert.Same(tonics.ListItems[0].Selectable, slots.ListItems[1].Selectable.navigation.selectOnLeft);
			ExecuteEvents.Execute(tonics.ListItems[2].gameObject, new BaseEventData(events), ExecuteEvents.submitHandler);
			ExecuteEvents.Execute(tonics.ListItems[2].gameObject, new BaseEventData(events), ExecuteEvents.cancelHandler);
			Assert.Equal(new[] { "select 1:0", "select 0:0", "select 1:1", "select 0:2", "submit 0:2", "cancel 0" }, selection.Calls);
		}

		static Sprite Art()
		{
			return Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
		}

		[Fact]
		public void UI_03_LocalisedImageFollowsTheProfileLanguage()
		{
			SystemManager system = Add<SystemManager>("SystemManager");
			system.NewProfile();
			system.SetProfileLanguage(SystemLanguage.Japanese);
			GameObject logo = new GameObject("Logo");
			logo.SetActive(false);
			Image image = logo.AddComponent<Image>();
			LocalisedImage localised = logo.AddComponent<LocalisedImage>();
			localised.westernImage = Art();
			localised.chineseImage = Art();
			localised.japaneseImage = Art();
			localised.koreanImage = Art();
			logo.SetActive(true);
			Frames(1);
			Assert.Same(localised.japaneseImage, image.sprite);

			system.SetProfileLanguage(SystemLanguage.German);
			system.ReloadText();
			Assert.Same(localised.westernImage, image.sprite);
		}

		[Fact]
		public void UI_03_ButtonGlyphFollowsThePadPluggedIn()
		{
			GameObject rewired = new GameObject("Rewired Input Manager");
			rewired.SetActive(false);
			Rewired.InputManager input = rewired.AddComponent<Rewired.InputManager>();
			input.userData.keyboardMaps.Add(new Rewired.Data.Mapping.ControllerMap_Editor { actionElementMaps = { new Rewired.ActionElementMap { actionId = 35, elementIdentifierId = (int)KeyCode.Space } } });
			input.userData.joystickMaps.Add(new Rewired.Data.Mapping.ControllerMap_Editor { joystickGuid = Rewired.GamepadTemplate.TypeGuid, actionElementMaps = { new Rewired.ActionElementMap { actionId = 35, elementIdentifierId = 4 } } });
			rewired.SetActive(true);
			BootTests.AddSteamSystemManager("english");
			BootTests.AddTextManager((SystemLanguage.English, "en_gb", new[] { "Jump" }));
			Sprite key = Art();
			Sprite button = Art();
			ButtonMapper glyphs = ScriptableObject.CreateInstance<ButtonMapper>();
			glyphs.controller = new[] {
				new ButtonMapper.Controller { type = ButtonMapper.Controller.Type.Keyboard, spriteAsset = new TMP_SpriteAsset { spriteInfoList = { new TMP_Sprite { sprite = key } } }, mappings = new[] { new ButtonMapper.Mapping { elementName = "space" } } },
				new ButtonMapper.Controller { type = ButtonMapper.Controller.Type.Controller, spriteAsset = new TMP_SpriteAsset { spriteInfoList = { new TMP_Sprite { sprite = button } } }, mappings = new[] { new ButtonMapper.Mapping { elementName = "Action Bottom Row 1" } } } };
			TextManager.instance.buttonMapper = glyphs;
			SpriteRenderer prompt = Add<SpriteRenderer>("Jump prompt");
			prompt.gameObject.AddComponent<ControllerButtonSpriteHelper>();
			Frames(1);
			Assert.Same(key, prompt.sprite);

			Rewired.ReInput.ConnectJoystick("Pad");
			Assert.Same(button, prompt.sprite);
		}

		internal static UITextController Label(string name, Transform parent)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent, false);
			go.AddComponent<TextMeshProUGUI>();
			return go.AddComponent<UITextController>();
		}

		static PaywallUnlockHelper Paywall(int identifier, int cost)
		{
			GameObject go = new GameObject("Paywall" + identifier);
			go.SetActive(false);
			PaywallUnlockHelper paywall = go.AddComponent<PaywallUnlockHelper>();
			paywall.Identifier = identifier;
			typeof(PaywallUnlockHelper).GetField("mUnlockCost", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(paywall, cost);
			go.SetActive(true);
			return paywall;
		}

		[Fact]
		public void UI_16_PaywallInfoShowsTheCostOfTheChosenPaywallAgainstTheCoins()
		{
			TestSaves.Manager().NewGame(0);
			PaywallInfoController info = View<PaywallInfoController>("PaywallInfo");
			info.PaywallCoinCost = Label("Cost", info.transform);
			info.PlayerCoinCount = Label("Coins", info.transform);
			info.PaywallCostInfo = new GameObject("CostInfo");
			info.TrowzerTrailerInfo = new GameObject("TrailerInfo");
			info.TrowzerTrailerIndex = 9;
			info.gameObject.SetActive(true);
			Paywall(2, 40);
			Paywall(9, 0);
			Frames(1);

			info.SetPaywallInfo(2);
			Assert.Equal("40", info.PaywallCoinCost.GetComponent<TextMeshProUGUI>().text);
			Assert.Equal("0", info.PlayerCoinCount.GetComponent<TextMeshProUGUI>().text);
			Assert.True(info.PaywallCostInfo.activeSelf);
			Assert.False(info.TrowzerTrailerInfo.activeSelf);

			info.SetPaywallInfo(9);
			Assert.False(info.PaywallCostInfo.activeSelf);
			Assert.True(info.TrowzerTrailerInfo.activeSelf);
		}

		// The boot scene's system manager with an English profile and the text manager holding the given English lines.
		internal static SystemManager English(params string[] lines)
		{
			SystemManager system = new GameObject("SystemManager").AddComponent<SystemManager>();
			system.NewProfile();
			system.SetProfileLanguage(SystemLanguage.English);
			BootTests.AddTextManager((SystemLanguage.English, "en_gb", lines));
			return system;
		}

		internal static TextData Lines(params int[] indices)
		{
			TextData data = ScriptableObject.CreateInstance<TextData>();
			data.data = new TextData.Item[indices.Length];
			for (int i = 0; i < indices.Length; i++)
				data.data[i] = new TextData.Item { index = indices[i] };
			return data;
		}

		[Fact]
		public void UI_18_ChallengeGoalBannerShowsTheGoalAndATimerForTimedLevels()
		{
			English("Collect 50 quills", "Defeat every baddie");

			UIChallengeLevelGoalViewController goal = View<UIChallengeLevelGoalViewController>("Goal");
			goal.ChallengeGoalText = Label("GoalText", goal.transform);
			GameObject timer = new GameObject("Timer");
			timer.transform.SetParent(goal.transform, false);
			timer.AddComponent<Image>();
			goal.ChallengeGoalTimerIcon = timer.AddComponent<UIImageController>();
			goal.gameObject.SetActive(true);
			Frames(2);

			WorldData world = TestSaves.World(2);
			world.levels[1].isTimed = true;
			world.ChallengeGoalText = new LocalisedTextObject { TextData = Lines(1), LocalisedTextIndex = 0 };
			goal.ShowChallengeGoalInfo(world, LevelState.State2);
			Assert.True(goal.IsShowing);
			Assert.Equal("Defeat every baddie", goal.ChallengeGoalText.GetComponent<TextMeshProUGUI>().text);
			Assert.True(timer.activeSelf);
			goal.ShowChallengeGoalInfo(world, LevelState.State1);
			Assert.False(timer.activeSelf);

			goal.ShowChallengeGoalInfo(TestSaves.World(1), LevelState.State1);
			Frames(3);
			Assert.False(goal.IsVisible);
		}

		[Fact]
		public void UI_10_StatsScreenListsEachPublicStatWithItsProfileValue()
		{
			SystemManager system = English("Jumps", "Quills collected", "Deaths");
			Add<EventSystem>("EventSystem");
			system.profile.globalStats[0] = 812;
			system.profile.globalStats[1] = 34;
			GameObject itemPrefab = new GameObject("StatItem");
			itemPrefab.SetActive(false);
			StatItemController item = itemPrefab.AddComponent<StatItemController>();
			item.statName = Button("Name", itemPrefab.transform).AddComponent<Text>();
			item.statValue = Button("Value", itemPrefab.transform).AddComponent<Text>();

			GameObject menuObject = new GameObject("Frontend");
			menuObject.SetActive(false);
			UiMenuController menu = menuObject.AddComponent<UiMenuController>();
			FrontendStatsScreenController stats = View<FrontendStatsScreenController>("Stats", menuObject.transform);
			stats.m_contentTransform = Button("Content", stats.transform).transform;
			stats.m_statItemPrefab = itemPrefab;
			stats.m_publicStatData = ScriptableObject.CreateInstance<PublicStatSetup>();
			stats.m_publicStatData.text = Lines(0, 2);
			stats.m_publicStatData.data = new[] { new PublicStatSetup.Setup { nameIndex = 1 }, new PublicStatSetup.Setup { nameIndex = 0 } };
			FirstSelected(stats, stats.m_contentTransform.gameObject);
			stats.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(2);

			menu.PushScreen(stats, true);
			Frames(2);
			Assert.Equal(2, stats.m_contentTransform.childCount);
			StatItemController second = stats.m_contentTransform.GetChild(1).GetComponent<StatItemController>();
			Assert.Equal("Jumps", second.statName.text);
			Assert.Equal("34", second.statValue.text);
			Assert.Equal("Deaths", stats.m_contentTransform.GetChild(0).GetComponent<StatItemController>().statName.text);

			stats.OnCancel(null);
			Frames(3);
			Assert.True(menu.IsEmpty());
		}
	

		// The UI scene's event system with the Rewired input module reading the menu actions of the input manager's data
		// from the system player, as a pad fills them.
		internal static Rewired.Player Pad()
		{
			Rewired.ReInput.mapping.AddAction(new Rewired.InputAction(RewiredConsts.Action.MenuMovementHorizontal, "Horizontal Menu", Rewired.InputActionType.Axis));
			Rewired.ReInput.mapping.AddAction(new Rewired.InputAction(RewiredConsts.Action.MenuMovementVertical, "Vertical Menu", Rewired.InputActionType.Axis));
			Rewired.ReInput.mapping.AddAction(new Rewired.InputAction(RewiredConsts.Action.MenuSubmit, "Menu Submit", Rewired.InputActionType.Button));
			Rewired.ReInput.mapping.AddAction(new Rewired.InputAction(RewiredConsts.Action.MenuCancel, "Menu Cancel", Rewired.InputActionType.Button));
			GameObject go = new GameObject("EventSystem");
			go.AddComponent<EventSystem>();
			Rewired.Integration.UnityUI.RewiredStandaloneInputModule module = go.AddComponent<Rewired.Integration.UnityUI.RewiredStandaloneInputModule>();
			module.UseRewiredSystemPlayer = true;
			module.horizontalAxis = "Horizontal Menu";
			module.verticalAxis = "Vertical Menu";
			module.submitButton = "Menu Submit";
			module.cancelButton = "Menu Cancel";
			return Rewired.ReInput.players.GetSystemPlayer();
		}

		internal static void Press(Rewired.Player pad, int action, float value = 1f)
		{
			pad.SetAxisValue(action, value);
			Frames(1);
			pad.SetAxisValue(action, 0f);
			Frames(2);
		}

		// The message box prefab: its canvas, question text and dialog view.
		internal static MessageBoxController MessageBox()
		{
			GameObject root = new GameObject("MessageBox");
			root.SetActive(false);
			root.AddComponent<Canvas>();
			MessageBoxController box = root.AddComponent<MessageBoxController>();
			box.m_questionText = Label("Question", root.transform);
			box.AKMessgaeBoxOpen = new AK.Wwise.Event();
			box.AKMessgaeBoxClose = new AK.Wwise.Event();
			box.AKMessgaeBoxUpdate = new AK.Wwise.Event();
			View("Dialog", root.transform).gameObject.SetActive(true);
			root.SetActive(true);
			return box;
		}

		internal static string Shown(UITextController label)
		{
			return label.GetComponent<TextMeshProUGUI>().text;
		}

		static Selectable Item(string name, Transform parent)
		{
			GameObject go = Button(name, parent);
			go.AddComponent<Image>();
			return go.AddComponent<Button>();
		}

		// Each selectable leads to the next one below it and back up, as the prefab's explicit navigation sets.
		static void Column(params Selectable[] items)
		{
			for (int i = 0; i < items.Length; i++)
				items[i].navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = i > 0 ? items[i - 1] : null, selectOnDown = i + 1 < items.Length ? items[i + 1] : null };
		}

		static ObjectToggle Toggle(string name, Transform parent)
		{
			GameObject on = Button(name, parent);
			ObjectToggle toggle = parent.gameObject.AddComponent<ObjectToggle>();
			toggle.ObjectOn = on;
			return toggle;
		}

		[Fact]
		public void UI_09_SaveSlotsShowTheirPreviewAndAreDeletedOnlyOnceConfirmed()
		{
			SystemManager system = English("Delete this save?");
			SystemManager.Storage = new SteamStorageImpl();
			SavegameManager saves = TestSaves.Manager(TestSaves.World(4));
			saves.NewGame(2);
			saves.NewGame(0);
			saves.UnloadGame();
			system.profile.savegamePreview[0] = new Profile.SavegamePreview { playtime = 3720, totalCoinsCollected = 5, beeGuardsRescued = 3, tonicsUnlocked = 2, tonicMaximum = 10 };
			Rewired.Player pad = Pad();
			MessageBoxController box = MessageBox();
			GameObject menuObject = new GameObject("Frontend");
			menuObject.SetActive(false);
			UiMenuController menu = menuObject.AddComponent<UiMenuController>();
			UISaveSelectionViewController screen = View<UISaveSelectionViewController>("SaveSelection", menuObject.transform);
			screen.DeleteConfirmMessage = new LocalisedTextObject { TextData = Lines(0), LocalisedTextIndex = 0 };
			screen.SaveSlotLegends = Toggle("Legends", Button("LegendBar", screen.transform).transform);
			screen.SaveSlots = new UISaveListItemController[3];
			Selectable[] items = new Selectable[3];
			for (int i = 0; i < 3; i++)
			{
				items[i] = Item("Slot" + i, screen.transform);
				screen.SaveSlots[i] = items[i].gameObject.AddComponent<UISaveListItemController>();
				UISavegamePreviewViewController preview = View<UISavegamePreviewViewController>("Preview", items[i].transform);
				preview.Time = Label("Time", preview.transform);
				preview.CoinCount = Label("Coins", preview.transform);
				preview.BeeguardCount = Label("Bees", preview.transform);
				preview.TonicCount = Label("Tonics", preview.transform);
				Toggle("Content", preview.transform);
				preview.gameObject.SetActive(true);
				screen.SaveSlots[i].SavegamePreviewViewController = preview;
			}
			Column(items);
			screen.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(2);

			menu.PushScreen(screen, true);
			Frames(2);
			UISavegamePreviewViewController first = screen.SaveSlots[0].SavegamePreviewViewController;
			Assert.Same(items[0].gameObject, EventSystem.current.currentSelectedGameObject);
			Assert.Equal("01:02", Shown(first.Time));
			Assert.Equal("005/12", Shown(first.CoinCount));
			Assert.Equal("03/" + BeeGuardData.MaxBeeGuards, Shown(first.BeeguardCount));
			Assert.Equal("02/10", Shown(first.TonicCount));
			Assert.False(screen.SaveSlots[1].SavegamePreviewViewController.GetComponent<ObjectToggle>().ObjectOn.activeSelf);

			Press(pad, RewiredConsts.Action.MenuMovementVertical, -1f);
			Press(pad, RewiredConsts.Action.MenuDelete);
			Assert.True(box.isEmpty);
			Assert.False(screen.SaveSlotLegends.ObjectOn.activeSelf);

			Press(pad, RewiredConsts.Action.MenuMovementVertical, -1f);
			Assert.Same(items[2].gameObject, EventSystem.current.currentSelectedGameObject);
			Press(pad, RewiredConsts.Action.MenuDelete);
			Assert.Equal("Delete this save?", Shown(box.m_questionText));
			Seconds(0.6f);
			Press(pad, RewiredConsts.Action.MenuCancel);
			Seconds(0.6f);
			Assert.True(box.isEmpty);
			Assert.True(saves.CheckCachedSlot(2));
			Press(pad, RewiredConsts.Action.MenuDelete);
			Seconds(0.6f);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Seconds(0.6f);
			Assert.False(saves.CheckCachedSlot(2));
			Assert.True(saves.CheckCachedSlot(0));
			Assert.Same(screen, menu.GetTopOfStack());

			Press(pad, RewiredConsts.Action.MenuMovementVertical, 1f);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Frames(3);
			Assert.Equal(1, system.profile.saveSlot);
			Assert.True(menu.IsEmpty());
		}
	

		// A private serialized field as the inspector sets it.
		internal static void Field(object target, string name, object value)
		{
			for (System.Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
			}
			throw new System.MissingFieldException(name);
		}

		static Slider VolumeSlider(string name, Transform parent, UnityEngine.Events.UnityAction changed)
		{
			GameObject go = Button(name, parent);
			go.AddComponent<Image>();
			Slider slider = go.AddComponent<Slider>();
			slider.maxValue = 10f;
			slider.wholeNumbers = true;
			slider.onValueChanged.AddListener(v => changed());
			return slider;
		}

		static Toggle Switch(string name, Transform parent, UnityEngine.Events.UnityAction changed)
		{
			GameObject go = Button(name, parent);
			go.AddComponent<Image>();
			Toggle toggle = go.AddComponent<Toggle>();
			toggle.onValueChanged.AddListener(v => changed());
			return toggle;
		}

		[Fact]
		public void UI_08_SoundAndControlOptionsWrittenToTheProfile()
		{
			SystemManager system = English();
			SystemManager.Storage = new SteamStorageImpl();
			TestSaves.Manager();
			Profile profile = system.profile;
			profile.musicVolume = 50;
			profile.ClassicDialogueEnabled = true;
			Rewired.Player pad = Pad();
			GameObject menuObject = new GameObject("Options");
			menuObject.SetActive(false);
			UiMenuController menu = menuObject.AddComponent<UiMenuController>();
			PauseSoundScreenController sound = View<PauseSoundScreenController>("Sound", menuObject.transform);
			Slider music = VolumeSlider("Music", sound.transform, sound.OnMusicVolumeChanged);
			Slider sfx = VolumeSlider("Sfx", sound.transform, sound.OnSfxVolumeChanged);
			Slider speech = VolumeSlider("Speech", sound.transform, sound.OnSpeechVolumeChanged);
			Toggle classic = Switch("Classic", sound.transform, sound.OnDialogueTypeToggle);
			Field(sound, "m_musicVolumeSlider", music);
			Field(sound, "m_sfxVolumeSlider", sfx);
			Field(sound, "m_speechVolumeSlider", speech);
			Field(sound, "m_classicDialogueToggle", classic);
			Field(sound, "m_textScrollToggle", Switch("TextScroll", sound.transform, sound.OnTextScrollSFXToggle));
			Field(sound, "m_8BitSoundToggle", Switch("8Bit", sound.transform, sound.On8BitSoundToggle));
			Column(music, sfx, speech, classic);
			FirstSelected(sound, music.gameObject);
			FrontendControlsScreenController controls = View<FrontendControlsScreenController>("Controls", menuObject.transform);
			Toggle vibration = Switch("Vibration", controls.transform, controls.OnVibrationChanged);
			Toggle crouch = Switch("Crouch", controls.transform, controls.OnCrouchToggleChanged);
			Field(controls, "m_vibrationToggle", vibration);
			Field(controls, "m_crouchToggle", crouch);
			Field(controls, "m_rollToggle", Switch("Roll", controls.transform, controls.OnRollToggleChanged));
			Column(vibration, crouch);
			FirstSelected(controls, vibration.gameObject);
			sound.gameObject.SetActive(true);
			controls.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(2);

			menu.PushScreen(sound, true);
			Frames(2);
			Assert.Equal(5f, music.value);
			Assert.True(classic.isOn);
			Assert.Equal(100, profile.sfxVolume);
			Press(pad, RewiredConsts.Action.MenuMovementHorizontal, 1f);
			Assert.Equal(60, profile.musicVolume);
			Assert.Equal(60f, AkSoundEngine.GetRTPCValue((uint)AK.GAME_PARAMETERS.MUSIC_VOLUME, null), 3);
			Press(pad, RewiredConsts.Action.MenuMovementVertical, -1f);
			Press(pad, RewiredConsts.Action.MenuMovementHorizontal, -1f);
			Assert.Equal(90, profile.sfxVolume);
			Press(pad, RewiredConsts.Action.MenuMovementVertical, -1f);
			Press(pad, RewiredConsts.Action.MenuMovementVertical, -1f);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.False(profile.ClassicDialogueEnabled);
			Assert.Equal((uint)AK.STATES.DX_TYPE.STATE.NEW, AkSoundEngine.GetState((uint)AK.STATES.DX_TYPE.GROUP));
			menu.PopScreen(sound);

			menu.PushScreen(controls, true);
			Frames(2);
			Assert.True(vibration.isOn);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Press(pad, RewiredConsts.Action.MenuMovementVertical, -1f);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Equal(0, profile.GetVibrationOn(0));
			Assert.Equal(1, profile.GetCrouchToggle(0));
			Assert.Equal(0, profile.GetRollToggle(0));
			controls.OnBackSelected();
			Frames(2);
			Assert.True(menu.IsEmpty());
		}
	

		static RectTransform Rect(string name, Transform parent, float width, float height)
		{
			RectTransform rect = Button(name, parent).AddComponent<RectTransform>();
			rect.sizeDelta = new Vector2(width, height);
			return rect;
		}

		[Fact]
		public void UI_12_CreditsRollFromTextOrDataPauseFastForwardAndEnd()
		{
			English("Director: Ann", "Music: Bo");
			Rewired.Player pad = Pad();
			Add<GameObjectPooler>("GameObjectPooler");
			GameObject line = new GameObject("CreditLine");
			line.SetActive(false);
			line.AddComponent<TextMeshProUGUI>();
			line.AddComponent<UITextController>();
			line.AddComponent<UIElementTween>();
			CreditsScreenController rolling = View<CreditsScreenController>("Credits");
			rolling.CreditsNamePrefab = line;
			rolling.CreditsParent = Button("Names", rolling.transform).transform;
			rolling.TimeBetweenCredits = 0.5f;
			rolling.CreditsStartingPosition = new Vector3(0f, -100f, 0f);
			rolling.CreditsEndPosition = new Vector3(0f, 100f, 0f);
			rolling.CreditsConversationData = Lines(0, 1);
			rolling.CreditsTweenParams = new TweenParams { Mode = TweenMode.Once, Duration = 1f };
			rolling.gameObject.SetActive(true);
			FSMOwner ending = Add<FSMOwner>("Ending");
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState show = fsm.AddActionState("Show");
			show.AddAction(new DispatchCreditsShowEvent());
			ActionState wait = fsm.AddActionState("Wait");
			wait.AddAction(new WaitForCreditsFinishedEvent());
			ActionState done = fsm.AddActionState("Done");
			done.repeatStateActions = true;
			show.AddTransition(wait);
			wait.AddTransition(done);
			ending.behaviour = fsm;
			Seconds(0.8f);
			Assert.True(rolling.IsShowing);
			Assert.Equal("Director: Ann", rolling.CreditsParent.GetChild(0).GetComponent<TextMeshProUGUI>().text);
			Assert.Equal(1, rolling.CreditsParent.childCount);
			Seconds(0.5f);
			Assert.Equal("Music: Bo", rolling.CreditsParent.GetChild(1).GetComponent<TextMeshProUGUI>().text);
			Assert.Equal("Wait", ending.currentRootStateName);
			Seconds(1.5f);
			Assert.Equal("Done", ending.currentRootStateName);
			Assert.False(rolling.gameObject.activeSelf);
			int finished = 0;
			EventDispatcher<CreditsFinishedEvent>.Subscribe(e => finished++);
			EventDispatcher<CreditsShowEvent>.Dispatch(new CreditsShowEvent { ShowImmediately = true });
			Frames(2);
			EventDispatcher<CreditsHideEvent>.Dispatch();
			Seconds(0.6f);
			Assert.Equal(1, finished);
			Assert.False(rolling.gameObject.activeSelf);

			GameObject menuObject = new GameObject("Frontend");
			menuObject.SetActive(false);
			UiMenuController menu = menuObject.AddComponent<UiMenuController>();
			FrontendCreditsScreenController roll = View<FrontendCreditsScreenController>("FrontendCredits", menuObject.transform);
			RectTransform names = Rect("Names", roll.transform, 200f, 100f);
			Field(roll, "m_contentNameTransform", names);
			Field(roll, "m_contentTitleTransform", Rect("Titles", roll.transform, 200f, 100f));
			Field(roll, "m_fadeTopTransform", Rect("FadeTop", roll.transform, 200f, 1f));
			CreditsData data = ScriptableObject.CreateInstance<CreditsData>();
			data.m_sections = new[] { new CreditsSection { m_numberOfColumns = 1, m_names = new[] { "Ann", "Bo" } }, new CreditsSection { m_numberOfColumns = 2, m_names = new[] { "Cy", "Di" } } };
			Field(roll, "m_creditsData", data);
			GameObject title = Rect("Title", null, 200f, 20f).gameObject;
			title.SetActive(false);
			GameObject name = Rect("Name", null, 200f, 20f).gameObject;
			name.SetActive(false);
			name.AddComponent<Text>();
			Field(roll, "m_titlePrefab", title);
			Field(roll, "m_namePrefab", name);
			Field(roll, "m_sectionGap", 10f);
			Field(roll, "m_scrollSpeed", 50f);
			GameObject panel = Button("Controls", roll.transform);
			panel.AddComponent<Animator>();
			Field(roll, "m_controlPanel", panel);
			Field(roll, "m_fastForwardMultipliers", new[] { 1f, 4f });
			roll.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(2);

			menu.PushScreen(roll, true);
			Frames(2);
			Assert.Equal(new[] { "Ann" }, System.Array.ConvertAll(names.GetComponentsInChildren<Text>(), t => t.text));
			Transform first = names.GetChild(0);
			Seconds(1f);
			Assert.True(first.localPosition.y > 0f);
			Assert.Equal(new[] { "Ann", "Bo" }, System.Array.ConvertAll(names.GetComponentsInChildren<Text>(), t => t.text));
			Press(pad, RewiredConsts.Action.CreditsPause);
			Seconds(1f);
			float y = first.localPosition.y;
			Seconds(0.5f);
			Assert.Equal(y, first.localPosition.y, 1);
			Press(pad, RewiredConsts.Action.CreditsPause);
			Press(pad, RewiredConsts.Action.CreditsFastforward);
			Seconds(0.25f);
			Assert.True(first.localPosition.y > y + 20f);
			Seconds(3f);
			Assert.True(menu.IsEmpty());
		}
	

		static TonicManager Tonics(SavegameManager saves)
		{
			GameObject go = new GameObject("TonicManager");
			go.SetActive(false);
			TonicManager tonics = go.AddComponent<TonicManager>();
			tonics.TonicLookup = saves.TonicLookup;
			saves.SpecialGameEndingRewardTonic = ScriptableObject.CreateInstance<Tonic>();
			go.SetActive(true);
			return tonics;
		}

		[Fact]
		public void UI_20_DemoEndingFreezesTimeUntilClosedAndEndingStatsShowQuillsAndBossAttempts()
		{
			English("Yooka");
			Rewired.Player pad = Pad();
			CameraManager cameras = CamTests.MainCamera();
			cameras.Camera.cullingMask = -1;
			Add<TimeMachine>("TimeMachine");
			GameObject menuObject = new GameObject("DemoEnding");
			menuObject.SetActive(false);
			UIGameDemoEndingMenuController menu = menuObject.AddComponent<UIGameDemoEndingMenuController>();
			UIGameDemoEndingViewController view = View<UIGameDemoEndingViewController>("DemoEndingView", menuObject.transform);
			FirstSelected(view, menuObject);
			menu.GameDemoEndingViewController = view;
			menu.ShowImmediately = false;
			menu.Timeline = Add<PlayableDirector>("DemoTimeline");
			menu.Timeline.playOnAwake = false;
			UnityEngine.Timeline.TimelineAsset timeline = ScriptableObject.CreateInstance<UnityEngine.Timeline.TimelineAsset>();
			timeline.CreateTrack<AnimatorBoolTrack>("Pose").CreateClip<AnimatorBoolClip>().duration = 10.0;
			menu.Timeline.playableAsset = timeline;
			view.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(3);
			FSMOwner demo = Add<FSMOwner>("Demo");
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState show = fsm.AddActionState("Show");
			show.AddAction(new DispatchGameDemoEndingShowEvent());
			ActionState wait = fsm.AddActionState("Wait");
			wait.repeatStateActions = true;
			ActionState done = fsm.AddActionState("Done");
			done.repeatStateActions = true;
			show.AddTransition(wait);
			wait.AddTransition(done, new CheckGameDemoEndingHiddenEvent());
			demo.behaviour = fsm;
			Frames(2);
			Assert.Equal(PlayState.Playing, menu.Timeline.state);
			Press(pad, RewiredConsts.Action.MenuCancel);
			Assert.Same(view, menu.GetTopOfStack());
			Seconds(0.6f);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(Layers.LayerUI.Mask, cameras.Camera.cullingMask);
			Press(pad, RewiredConsts.Action.MenuCancel);
			Seconds(0.6f);
			Assert.True(menu.IsEmpty());
			Assert.NotEqual(PlayState.Playing, menu.Timeline.state);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(-1, cameras.Camera.cullingMask);
			Assert.Equal("Done", demo.currentRootStateName);

			Add<GameStatManager>("GameStatManager");
			SavegameManager saves = TestSaves.Manager();
			Tonics(saves);
			WorldData boss = TestSaves.World(1);
			boss.challengeType = WorldData.ChallengeType.FinalBoss;
			saves.WorldSetupFinalBoss.worlds = new[] { TestSaves.World(1), boss };
			saves.NewGame(0);
			saves.savegame.OverWorldData.TotalQuills = 1234;
			saves.savegame.FinalBossChallengeWorlds2D[1].Levels[0].CommonData.Attempts = 5;
			saves.savegame.FinalBossChallengeWorlds2D[1].Levels[0].CommonData.SuccessfulAttempts = 1;
			UIGameEndingStatsViewController stats = View<UIGameEndingStatsViewController>("EndingStats");
			stats.WorldSetupFinalBoss = saves.WorldSetupFinalBoss;
			stats.QuillCountText = Label("Quills", stats.transform);
			stats.BossLevelAttemptsText = Label("Attempts", stats.transform);
			PlayerInfoController info = View<PlayerInfoController>("PlayerInfo", stats.transform);
			info.Name = Label("Name", info.transform);
			info.BeeCount = Label("Bees", info.transform);
			info.CoinCount = Label("Coins", info.transform);
			info.TonicsCount = Label("Tonics", info.transform);
			info.FullyComplete = Button("FullyComplete", info.transform);
			info.PlayerNameTextObject = new LocalisedTextObject { TextData = Lines(0), LocalisedTextIndex = 0 };
			info.gameObject.SetActive(true);
			stats.PlayerInfoController = info;
			stats.gameObject.SetActive(true);
			Frames(2);
			EventDispatcher<GameEndingStatsShowEvent>.Dispatch();
			Seconds(0.6f);
			Assert.True(stats.IsShowing);
			Assert.Equal("1234", Shown(stats.QuillCountText));
			Assert.Equal("1/5", Shown(stats.BossLevelAttemptsText));
			Assert.Equal("Yooka", Shown(info.Name));
			EventDispatcher<GameEndingStatsHideEvent>.Dispatch();
			Seconds(0.6f);
			Assert.False(stats.IsVisible);
		}
	

		static BeeGuardData Bee(string name, int nameIndex, int descriptionIndex)
		{
			BeeGuardData bee = ScriptableObject.CreateInstance<BeeGuardData>();
			bee.name = name;
			bee.NameIndex = nameIndex;
			bee.DescriptionIndex = descriptionIndex;
			bee.Icon = Art();
			return bee;
		}

		[Fact]
		public void UI_11_BeeGuardScreenDescribesRescuedBeesAndHidesMissingOnes()
		{
			SystemManager system = English("Missing bee", "Rescue it in a level", "Buzz", "Guards the tree top");
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			Add<GameStatManager>("GameStatManager");
			Rewired.Player pad = Pad();
			BeeGuardDataList levelBees = ScriptableObject.CreateInstance<BeeGuardDataList>();
			levelBees.beeGuards = new BeeGuardData[BeeGuardData.MaxBeeGuards - BeeGuardData.MaxOverworldBees];
			for (int i = 0; i < levelBees.beeGuards.Length; i++)
				levelBees.beeGuards[i] = Bee("LevelBee" + i, 2, 3);
			WorldData world = TestSaves.World(2);
			world.levels[0].beeGuardData = levelBees.beeGuards[0];
			world.levels[1].beeGuardData = levelBees.beeGuards[1];
			SavegameManager saves = TestSaves.Manager(world);
			Tonics(saves);
			saves.NewGame(0);
			saves.savegame.Worlds2D[0].Levels[0].CommonData.SuccessfulAttempts = 1;

			GameObject assets = new GameObject("Assets");
			assets.SetActive(false);
			GameObject itemPrefab = Rect("BeeItem", assets.transform, 50f, 50f).gameObject;
			itemPrefab.AddComponent<Image>();
			itemPrefab.AddComponent<Button>();
			UIMenuListItemController item = itemPrefab.AddComponent<UIMenuListItemController>();
			item.ItemIcon = Button("Icon", itemPrefab.transform).AddComponent<Image>();
			item.NotificationIcon = Button("New", itemPrefab.transform);
			GameObject menuObject = new GameObject("PauseMenu");
			menuObject.SetActive(false);
			menuObject.AddComponent<Canvas>();
			UiMenuController menu = menuObject.AddComponent<UiMenuController>();
			BeeGuardScreenController screen = View<BeeGuardScreenController>("BeeGuards", menuObject.transform);
			screen.BeeGuardText = Lines(0, 1, 2, 3);
			screen.MissingBeeTitle = new LocalisedTextObject { LocalisedTextIndex = 0 };
			screen.MissingBeeText = new LocalisedTextObject { LocalisedTextIndex = 1 };
			screen.ListItemPrefab = itemPrefab;
			screen.ScrollContent = Rect("Grid", screen.transform, 600f, 600f);
			GridLayoutGroup grid = screen.ScrollContent.gameObject.AddComponent<GridLayoutGroup>();
			grid.cellSize = new Vector2(50f, 50f);
			screen.BeeGuardDataList = levelBees;
			screen.OverworldBeeDataList = ScriptableObject.CreateInstance<BeeGuardDataList>();
			screen.OverworldBeeDataList.beeGuards = System.Array.FindAll(saves.BeeGuardDataListOverworld.beeGuards, b => b != null);
			screen.LockedIcon = Art();
			screen.WorldSetup2DLevels = saves.WorldSetup2DLevels;
			screen.WorldSetupKillBaddies = saves.WorldSetupKillBaddies;
			screen.WorldSetupEscapePuzzles = saves.WorldSetupEscapePuzzles;
			screen.WorldSetupCollection = saves.WorldSetupCollection;
			GameObject panel = Button("Description", screen.transform);
			BeeGuardItemDescriptionController description = panel.AddComponent<BeeGuardItemDescriptionController>();
			description.itemTitle = Label("Title", panel.transform);
			description.itemDescription = Label("Text", panel.transform);
			description.itemPreview = Button("Preview", panel.transform).AddComponent<Image>().gameObject.AddComponent<UIImageController>();
			description.BeePrefabController = Button("Bee", panel.transform).AddComponent<UIBeePrefabController>();
			screen.DescriptionController = description;
			screen.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(2);
			int viewedCount = -1;
			EventDispatcher<NotificationViewedEvent>.Subscribe(e => viewedCount = e.NotificationCount);

			screen.PrepareScreenData();
			Assert.Equal(1, screen.NotificationCount);
			menu.PushScreen(screen, true);
			Frames(2);
			Assert.Equal(BeeGuardData.MaxBeeGuards, screen.ScrollContent.childCount);
			Assert.Equal("Buzz", Shown(description.itemTitle));
			Assert.Equal("Guards the tree top", Shown(description.itemDescription));
			Assert.True(saves.GetBeeGuardViewed(WorldData.ChallengeType.None, 0, 0));
			Assert.Equal(0, viewedCount);

			EventSystem.current.SetSelectedGameObject(screen.ScrollContent.GetChild(1).gameObject);
			Assert.Equal("Missing bee", Shown(description.itemTitle));
			Assert.Same(screen.LockedIcon, description.itemPreview.GetComponent<Image>().sprite);
			Press(pad, RewiredConsts.Action.MenuCancel);
			Frames(2);
			Assert.True(menu.IsEmpty());
		}
	

		static LevelInfo2dViewController.LevelStateGroup StateGroup(string name, Transform parent)
		{
			UILevelCollectedCoinsViewController coins = View<UILevelCollectedCoinsViewController>(name + " coins", parent);
			coins.CoinSlots = new[] { Button("Slot", coins.transform).AddComponent<Image>().gameObject.AddComponent<UIImageController>() };
			coins.CoinSprites = new[] { Art() };
			coins.EmptySlotSprite = Art();
			coins.gameObject.SetActive(true);
			return new LevelInfo2dViewController.LevelStateGroup { StateNameText = Label(name, parent), LevelCollectedCoinsViewController = coins,
				BeePrefabController = Button(name + " bee", parent).AddComponent<UIBeePrefabController>(), BeeRescued = Button(name + " rescued", parent), BeeLocked = Button(name + " locked", parent) };
		}

		[Fact]
		public void UI_15_LevelInfoTriggerShowsTheLevelsNamesBeesAndCoinsWhileThePlayerStandsInIt()
		{
			English("Tree Top Hollow", "Stage One", "Stage Two");
			WorldData world = TestSaves.World(2);
			world.levels[0].nameIndex = 1;
			world.levels[1].nameIndex = 2;
			world.levels[0].beeGuardData = ScriptableObject.CreateInstance<BeeGuardData>();
			world.levels[1].beeGuardData = ScriptableObject.CreateInstance<BeeGuardData>();
			SavegameManager saves = TestSaves.Manager(world);
			saves.NewGame(0);
			saves.savegame.Worlds2D[0].Levels[0].CommonData.SuccessfulAttempts = 1;
			saves.savegame.Worlds2D[0].Levels[0].CommonData.TrowzaTokensCollected.ItemsCollectionStatus[0] = Savegame.CollectionStatus.Collected;
			Add<WorldInfo>("Hub world info").IsScene2D = false;

			GameObject menuObject = new GameObject("LevelInfoMenu");
			menuObject.SetActive(false);
			LevelInfoMenuController menu = menuObject.AddComponent<LevelInfoMenuController>();
			menu.ContainerSectionList = new UIViewControllerContainer.ContainerSection[0];
			LevelInfoContainerController container = menuObject.AddComponent<LevelInfoContainerController>();
			menu.LevelInfoContainerController = container;
			LevelInfo2dViewController info = View<LevelInfo2dViewController>("LevelInfo2d", menuObject.transform);
			info.WorldText = Lines(0, 1, 2);
			info.LevelName = Label("Name", info.transform);
			info.State1Group = StateGroup("State1", info.transform);
			info.State2Group = StateGroup("State2", info.transform);
			GameObject states = Button("States", info.transform);
			states.AddComponent<Animator>();
			info.LevelInfoAnimStateController = states.AddComponent<LevelInfoAnimStateController>();
			container.LevelInfo2dViewController = info;
			info.gameObject.SetActive(true);
			menuObject.SetActive(true);

			GameObject entranceObject = new GameObject("Level entrance");
			entranceObject.SetActive(false);
			entranceObject.AddComponent<SpawnPoint>();
			LevelEntrance entrance = entranceObject.AddComponent<LevelEntrance>();
			entrance.WorldID.worldSetup = saves.WorldSetup2DLevels;
			GameObject triggerObject = new GameObject("Level info trigger");
			triggerObject.transform.SetParent(entranceObject.transform, false);
			triggerObject.AddComponent<BoxCollider>().isTrigger = true;
			triggerObject.AddComponent<LevelInfoTrigger>().LevelEntrance = entrance;
			entranceObject.SetActive(true);
			GameObject player = new GameObject("Player");
			player.tag = Tags.TagPlayer;
			player.transform.position = new Vector3(5f, 0f, 0f);
			player.AddComponent<SphereCollider>().radius = 0.5f;
			player.AddComponent<Rigidbody>().isKinematic = true;
			player.AddComponent<OnDisableNotifier>();
			Frames(3);
			Assert.False(info.IsVisible);

			player.transform.position = Vector3.zero;
			Seconds(0.6f);
			Assert.True(info.IsShowing);
			Assert.Equal("Tree Top Hollow", Shown(info.LevelName));
			Assert.Equal("Stage One", Shown(info.State1Group.StateNameText));
			Assert.Equal("Stage Two", Shown(info.State2Group.StateNameText));
			Assert.True(info.State1Group.BeeRescued.activeSelf);
			Assert.False(info.State1Group.BeeLocked.activeSelf);
			Assert.True(info.State2Group.BeeLocked.activeSelf);
			Assert.Same(info.State1Group.LevelCollectedCoinsViewController.CoinSprites[0], info.State1Group.LevelCollectedCoinsViewController.CoinSlots[0].GetComponent<Image>().sprite);
			Assert.Same(info.State2Group.LevelCollectedCoinsViewController.EmptySlotSprite, info.State2Group.LevelCollectedCoinsViewController.CoinSlots[0].GetComponent<Image>().sprite);

			player.transform.position = new Vector3(5f, 0f, 0f);
			Seconds(0.6f);
			Assert.False(info.IsVisible);
			player.transform.position = Vector3.zero;
			Seconds(0.6f);
			Assert.True(info.IsShowing);
			player.SetActive(false);
			Seconds(0.6f);
			Assert.False(info.IsVisible);
		}
	

		// An object whose animation calls the given animation-event methods at the given times, as the results prefab's clips do.
		static T Animated<T>(string name, Transform parent, params (float time, string method)[] events) where T : Component
		{
			GameObject go = Button(name, parent);
			go.AddComponent<VisualEffects>();
			AnimationClip clip = new AnimationClip { name = name };
			clip.SetCurve("", typeof(Transform), "m_LocalScale.x", AnimationCurve.Linear(0f, 1f, 1f, 1f));
			foreach ((float time, string method) e in events)
				clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.method });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Play", clip);
			go.AddComponent<Animator>().runtimeAnimatorController = controller;
			return go.AddComponent<T>();
		}

		[Fact]
		public void UI_19_LevelEndResultsShowTheRescuedBeeCoinsAndQuillTotal()
		{
			English("Buzz");
			SystemManager.Stats = new SteamStatsImpl();
			Add<GameObjectPooler>("GameObjectPooler");
			WorldData world = TestSaves.World(1);
			world.levels[0].beeGuardData = ScriptableObject.CreateInstance<BeeGuardData>();
			SavegameManager saves = TestSaves.Manager(world);
			Tonic tonic = ScriptableObject.CreateInstance<Tonic>();
			tonic.QuillMultiplier = 0.5f;
			saves.TonicLookup.Tonics = new[] { tonic };
			TonicManager tonics = Tonics(saves);
			saves.NewGame(0);
			GameObject level = new GameObject("World info");
			level.SetActive(false);
			WorldInfo info = level.AddComponent<WorldInfo>();
			info.worldID.worldSetup = saves.WorldSetup2DLevels;
			info.levelState = LevelState.State1;
			level.SetActive(true);
			PickupManager pickups = Add<PickupManager>("Pickup manager");
			saves.CollectTrowzaToken(0, LevelState.State1, 1);
			BasePickup[] quills = new BasePickup[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject go = new GameObject("Quill");
				go.SetActive(false);
				quills[i] = go.AddComponent<BasePickup>();
				quills[i].GetComponent<PickupData>().Value = i == 0 ? 1 : 5;
				quills[i].Static = Button("Static", go.transform);
				GameObject trigger = Button("Collect trigger", go.transform);
				trigger.AddComponent<SphereCollider>().isTrigger = true;
				trigger.AddComponent<BasePickupCollectTriggerEventSender>();
				go.transform.position = new Vector3(3f * i + 2f, 0f, 0f);
				go.SetActive(true);
			}
			PlayerLogic player = TestPlayer.Build(new Vector3(-5f, 0f, 0f));
			TestPlayer.AddPickupCollector(player, Layers.LayerDefault.ID);
			Frames(2);
			player.transform.position = quills[0].transform.position;
			Frames(2);
			player.transform.position = quills[1].transform.position;
			Frames(2);
			Assert.Equal(6, pickups.GetAmountCollected(PickupType.Quill));
			tonics.EquipTonics[0] = tonic;

			GameObject screen = new GameObject("Level end results");
			screen.SetActive(false);
			LevelEndSequenceResultsController results = screen.AddComponent<LevelEndSequenceResultsController>();
			results.BeeNamesTextData = Lines(0);
			results.BeePrefabController = Button("Bee", screen.transform).AddComponent<UIBeePrefabController>();
			results.BeeNameText = Label("BeeName", screen.transform);
			results.CoinCountText = Label("Coins", screen.transform);
			results.CoinCountTextAnimator = results.CoinCountText.gameObject.AddComponent<Animator>();
			results.QuillCountText = Label("Quills", screen.transform);
			results.QuillMultiplierText = Label("Multiplier", screen.transform);
			screen.SetActive(true);
			Frames(1);
			Assert.False(screen.activeSelf);
			FSMOwner sequence = Add<FSMOwner>("Level end sequence");
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState start = fsm.AddActionState("Start");
			start.AddAction(new DispatchLevelEndSequenceStarted { LevelState = LevelState.State1, DidRescueBee = true });
			ActionState wait = fsm.AddActionState("Wait");
			wait.repeatStateActions = true;
			ActionState forced = fsm.AddActionState("Forced");
			forced.repeatStateActions = true;
			start.AddTransition(wait);
			ActionState other = fsm.AddActionState("OtherLevel");
			other.repeatStateActions = true;
			wait.AddTransition(other, new CheckForceLevelEndSequenceEvent { LevelState = LevelState.State2 });
			wait.AddTransition(forced, new CheckForceLevelEndSequenceEvent { LevelState = LevelState.State1 });
			sequence.behaviour = fsm;
			Frames(2);
			screen.SetActive(true);
			Assert.Equal("Buzz", Shown(results.BeeNameText));
			Assert.Equal("1/3", Shown(results.CoinCountText));
			Assert.Equal("0", Shown(results.QuillCountText));
			Assert.Equal("1.5x", Shown(results.QuillMultiplierText));

			Animated<LevelEndSequenceCoinDropController>("Coin drop", screen.transform, (0.2f, "OnCoinDropFinished"));
			Animated<LevelEndSequenceQuillTotalController>("Quill total", screen.transform, (0.4f, "OnShowQuillTotal"), (0.7f, "OnShowQuillTotalIncreased"));
			Seconds(0.3f);
			Assert.Equal("2/3", Shown(results.CoinCountText));
			Assert.True(results.CoinCountTextAnimator.GetBool("increment"));
			Seconds(0.2f);
			Assert.Equal("6", Shown(results.QuillCountText));
			Seconds(0.3f);
			Assert.Equal("9", Shown(results.QuillCountText));

			Assert.Equal("Wait", sequence.currentRootStateName);
			EventDispatcher<ForceLevelEndSequencEvent>.Dispatch();
			Frames(2);
			Assert.Equal("Forced", sequence.currentRootStateName);
		}
	

		static Button MenuButton(string name, Transform parent, UnityEngine.Events.UnityAction clicked)
		{
			Button button = (Button)Item(name, parent);
			button.onClick.AddListener(clicked);
			return button;
		}

		[Fact]
		public void UI_06_PauseMenuPausesOnInputUnlessDisabledSavesAndContinuesAndRestarts()
		{
			PauseMenuControllerBase.ResetPauseDisabledCounter();
			English();
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			Add<GameStatManager>("GameStatManager");
			Rewired.Player pad = Pad();
			Rewired.Player main = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			CamTests.MainCamera();
			SavegameManager saves = TestSaves.Manager(TestSaves.World(1));
			Tonics(saves);
			saves.NewGame(0);
			GameObject level = new GameObject("World info");
			level.SetActive(false);
			level.AddComponent<WorldInfo>().worldID.worldSetup = saves.WorldSetup2DLevels;
			level.SetActive(true);
			HudSilhouette();
			TestPlayer.Build(Vector3.zero);

			GameObject menuObject = new GameObject("PauseMenu");
			menuObject.SetActive(false);
			PauseMenuController menu = menuObject.AddComponent<PauseMenuController>();
			menu.TabControllerObject = Button("Tabs", menuObject.transform);
			menu.TabControllerObject.AddComponent<CanvasGroup>();
			menu.TabControllerObject.AddComponent<UITabController>().HideOnStart = false;
			menu.Background = View("Background", menuObject.transform);
			menu.Title = View("Title", menuObject.transform);
			UiMenuScreenController screen = View<UiMenuScreenController>("Main2D", menuObject.transform);
			Button restart = MenuButton("Restart", screen.transform, menu.RestartLevel);
			Button save = MenuButton("SaveAndContinue", screen.transform, menu.SaveAndContinue);
			Column(restart, save);
			FirstSelected(screen, restart.gameObject);
			menu.m_first2DScreenController = screen;
			foreach (Transform child in menuObject.transform)
				child.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(3);

			PauseMenuControllerBase.DisablePause();
			Press(main, RewiredConsts.Action.Pause);
			Assert.True(menu.IsEmpty());
			PauseMenuControllerBase.EnablePause();
			Press(main, RewiredConsts.Action.Pause);
			Seconds(0.6f);
			Assert.True(Singleton<PauseController>.instance.IsPaused);
			Assert.Same(screen, menu.GetTopOfStack());
			Assert.Same(restart.gameObject, EventSystem.current.currentSelectedGameObject);
			Press(main, RewiredConsts.Action.Pause);
			Seconds(0.6f);
			Assert.False(Singleton<PauseController>.instance.IsPaused);
			Assert.True(menu.IsEmpty());

			EventDispatcher<PauseMenuRequestPauseEvent>.Dispatch();
			Seconds(0.6f);
			Assert.True(Singleton<PauseController>.instance.IsPaused);
			Press(pad, RewiredConsts.Action.MenuMovementVertical, -1f);
			Assert.Same(save.gameObject, EventSystem.current.currentSelectedGameObject);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Seconds(0.6f);
			Assert.True(menu.IsEmpty());
			Assert.False(Singleton<PauseController>.instance.IsPaused);

			int resets = 0, starts = 0;
			EventDispatcher<LevelResetEvent>.Subscribe(e => resets++);
			EventDispatcher<StartLevelEvent>.Subscribe(e => starts++);
			Press(main, RewiredConsts.Action.Pause);
			Seconds(0.6f);
			Assert.Same(restart.gameObject, EventSystem.current.currentSelectedGameObject);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Equal(0, resets);
			Seconds(1.5f);
			Assert.Equal(1, resets);
			Assert.Equal(1, starts);
			Assert.False(Singleton<PauseController>.instance.IsPaused);
		}
	

		[Fact]
		public void UI_17_LoadingScreenShowsTheLevelRotatesTipsFinishesWithoutVendiAndActivatesPickedTonicsOnPlay()
		{
			English("Tree Top Hollow", "Stage One", "Jump twice", "Roll under", "");
			Add<GameStatManager>("GameStatManager");
			WorldData world = TestSaves.World(1);
			world.levels[0].nameIndex = 1;
			world.LoadingScreenLevelToolTips = Lines(2, 3);
			SavegameManager saves = TestSaves.Manager(world);
			GameObject level = new GameObject("World info");
			level.SetActive(false);
			level.AddComponent<WorldInfo>().worldID.worldSetup = saves.WorldSetup2DLevels;
			level.SetActive(true);
			SceneStartParameters.instance.WorldData = world;
			SceneStartParameters.instance.LevelState = LevelState.State1;

			GameObject screenObject = new GameObject("LoadingScreen");
			screenObject.SetActive(false);
			BounceLoadingScreenController screen = screenObject.AddComponent<BounceLoadingScreenController>();
			screen.WorldText = Lines(0, 1);
			screen.DefaultContainer = Button("Default", screenObject.transform);
			screen.LevelInfoContainer = Button("LevelInfo", screenObject.transform);
			screen.LevelInfo2d = Button("LevelInfo2d", screen.LevelInfoContainer.transform);
			screen.LevelInfoBoss = Button("LevelInfoBoss", screen.LevelInfoContainer.transform);
			screen.WorldDetails = Label("WorldDetails", screen.LevelInfo2d.transform);
			screen.LoadingScreenInteractables = Button("Interactables", screenObject.transform).AddComponent<CanvasGroup>();
			screen.LoadingIcon = Button("LoadingIcon", screenObject.transform);
			LoadingScreenTipController tips = Button("Tips", screenObject.transform).AddComponent<LoadingScreenTipController>();
			tips.TipText = Label("TipText", tips.transform);
			Field(screen, "m_tipController", tips);
			Field(screen, "m_tipDisplayTime", 1f);
			screenObject.SetActive(true);
			Frames(2);
			Assert.False(screen.DefaultContainer.activeSelf);
			Assert.True(screen.LevelInfo2d.activeSelf);
			Assert.False(screen.LevelInfoBoss.activeSelf);
			Assert.Equal("Tree Top Hollow : Stage One", Shown(screen.WorldDetails));
			Assert.False(screen.LoadingIcon.activeSelf);
			int preloaded = 0, finished = 0;
			EventDispatcher<SceneLoaderLoadScreenPreLoadInteractionComplete>.Subscribe(e => preloaded++);
			EventDispatcher<SceneLoaderLoadScreenFinished>.Subscribe(e => finished++);

			EventDispatcher<SceneLoaderLoadScreenLoaded>.Dispatch();
			Frames(2);
			Assert.Equal(1, preloaded);
			Assert.True(screen.LoadingIcon.activeSelf);
			string tip = Shown(tips.TipText);
			Assert.Contains(tip, new[] { "Jump twice", "Roll under" });
			Seconds(1.2f);
			Assert.NotEqual(tip, Shown(tips.TipText));
			Assert.Contains(Shown(tips.TipText), new[] { "Jump twice", "Roll under" });

			EventDispatcher<SceneLoaderFinishedLoadingEvent>.Dispatch();
			Frames(3);
			Assert.False(screen.LoadingIcon.activeSelf);
			Assert.Equal(1, finished);

			// Once Vendi is met, the next level's loading screen waits for tonics to be picked and Play, which activates them.
			Object.Destroy(screenObject);
			Rewired.Player pad = Pad();
			GameStatManager.instance.SetGameStat(EGameStats.MetVendi, 1);
			Tonic asset = ScriptableObject.CreateInstance<Tonic>();
			asset.name = "Spin";
			Tonic tonic = Object.Instantiate(asset);
			tonic.Guid = "spin";
			tonic.QuillMultiplier = 0.5f;
			saves.TonicLookup.Tonics = new[] { tonic, saves.SpecialGameEndingRewardTonic };
			saves.TonicLookup.TonicComboLookup = ScriptableObject.CreateInstance<TonicComboLookup>();
			saves.TonicLookup.TonicCompatibility = ScriptableObject.CreateInstance<TonicCompatibility>();
			saves.NewGame(0);
			saves.EquipTonic(0, "spin");
			TonicManager manager = Tonics(saves);
			saves.GetTonicSaveData(tonic).unlocked = true;
			saves.GetTonicSaveData(tonic).purchased = true;
			AssetBundle bundle = new AssetBundle("tonics/spin(clone)");
			bundle.AddAsset("Spin(Clone)Logic.asset", ScriptableObject.CreateInstance<TonicLogicList>());
			AssetBundles.AssetBundleManager.RegisterBuiltBundle("tonics/spin(clone)", bundle);
			AsyncLoader loader = Add<AsyncLoader>("AsyncLoader");
			for (int i = 0; i < 600 && !loader.IsReadyToLoadAssetBundles; i++)
				Frames(1);
			// This level's tips are all blank in English, so none is shown.
			world.LoadingScreenLevelToolTips = Lines(4, 4);
			screenObject = new GameObject("LoadingScreen");
			screenObject.SetActive(false);
			screen = screenObject.AddComponent<BounceLoadingScreenController>();
			screen.WorldText = Lines(0, 1);
			screen.DefaultContainer = Button("Default", screenObject.transform);
			screen.LevelInfoContainer = Button("LevelInfo", screenObject.transform);
			screen.LevelInfo2d = Button("LevelInfo2d", screen.LevelInfoContainer.transform);
			screen.LevelInfoBoss = Button("LevelInfoBoss", screen.LevelInfoContainer.transform);
			screen.WorldDetails = Label("WorldDetails", screen.LevelInfo2d.transform);
			screen.LoadingScreenInteractables = Button("Interactables", screenObject.transform).AddComponent<CanvasGroup>();
			screen.LoadingIcon = Button("LoadingIcon", screenObject.transform);
			tips = Button("Tips", screenObject.transform).AddComponent<LoadingScreenTipController>();
			tips.TipText = Label("TipText", tips.transform);
			Field(screen, "m_tipController", tips);
			screen.MenuViewController = View("Menu", screen.LoadingScreenInteractables.transform);
			Button play = MenuButton("Play", screen.MenuViewController.transform, screen.PlayLevel);
			screen.FirstSelectedObject = play.gameObject;
			UITonicSelectionViewController picked = View<UITonicSelectionViewController>("Tonics", screen.LoadingScreenInteractables.transform);
			Button pick = MenuButton("PickTonics", screen.MenuViewController.transform, picked.OpenTonicMenu);
			Column(play, pick);
			screen.TonicSelectionViewController = picked;
			picked.QuillMultiplier = Label("Multiplier", picked.transform);
			picked.EquippedSlotsController = View<UITonicSlotController>("Equipped", picked.transform);
			picked.EquippedSlotsController.Slots = new UITonicListItemController[4];
			for (int i = 0; i < 4; i++)
			{
				picked.EquippedSlotsController.Slots[i] = TonicItem("Slot" + i, picked.EquippedSlotsController.transform);
				picked.EquippedSlotsController.Slots[i].gameObject.SetActive(true);
			}
			picked.EquippedSlotsController.SlotTextObject = new LocalisedTextObject { TextData = Lines(2) };
			Sounds(picked.EquippedSlotsController);
			Sounds(screen);
			foreach (UIViewController view in new UIViewController[] { screen.MenuViewController, picked.EquippedSlotsController, picked })
				view.gameObject.SetActive(true);
			screenObject.SetActive(true);
			Frames(2);
			EventDispatcher<SceneLoaderLoadScreenLoaded>.Dispatch();
			EventDispatcher<SceneLoaderFinishedLoadingEvent>.Dispatch();
			Seconds(0.6f);
			Assert.Equal(1, finished);
			Assert.Equal("", Shown(tips.TipText));
			Assert.Same(play.gameObject, EventSystem.current.currentSelectedGameObject);
			Assert.Same(tonic, picked.EquippedSlotsController.GetTonicOfTonicSlotIndex(0));
			Assert.Equal("1.5x", Shown(picked.QuillMultiplier));
			Assert.False(manager.IsTonicActive(tonic));
			int opened = 0;
			EventDispatcher<OpenTonicMenuContainerEvent>.Subscribe(e => opened++);
			Press(pad, RewiredConsts.Action.MenuMovementVertical, -1f);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Equal(1, opened);
			Assert.False(screen.LoadingScreenInteractables.interactable);
			EventDispatcher<CancelTonicMenuContainerEvent>.Dispatch();
			Assert.True(screen.LoadingScreenInteractables.interactable);
			Assert.Same(play.gameObject, EventSystem.current.currentSelectedGameObject);

			Press(pad, RewiredConsts.Action.MenuSubmit);
			Seconds(0.5f);
			Assert.True(manager.IsTonicActive(tonic));
			Assert.False(tonic.IsActivating);
			Assert.Equal(2, finished);
		}

		// A tonic list entry as the menu prefabs hold it: a button with its icon, state icon, equipped icon and price.
		static UITonicListItemController TonicItem(string name, Transform parent)
		{
			GameObject go = Button(name, parent);
			go.SetActive(false);
			go.AddComponent<PoolableGameObject>();
			go.AddComponent<Image>();
			go.AddComponent<Button>();
			UITonicListItemController item = go.AddComponent<UITonicListItemController>();
			item.IconState = Button("State", go.transform).AddComponent<Image>().gameObject.AddComponent<UIImageController>();
			item.EquippedIcon = Button("Equipped", go.transform).AddComponent<Image>().gameObject.AddComponent<UIImageController>();
			item.ItemPrice = Label("Price", go.transform);
			item.MessageBoxPositionLeft = item.transform;
			item.MessageBoxPositionRight = item.transform;
			return item;
		}

		static T Image<T>(string name, Transform parent) where T : Component
		{
			GameObject go = Button(name, parent);
			go.AddComponent<Image>();
			return go.AddComponent<T>();
		}

		static void Sounds(Component component)
		{
			foreach (FieldInfo f in component.GetType().GetFields())
			{
				if (f.FieldType == typeof(AK.Wwise.Event))
					f.SetValue(component, new AK.Wwise.Event { Name = f.Name });
			}
		}

		[Fact]
		public void UI_13_TonicMenuBuysWithQuillsRefusesTooFewEquipsUnequipsAndRefusesIncompatiblePairs()
		{
			English("Buy {0} for {1} quills?", "Not enough quills for {0}", "Quill Up", "Spin", "Slow", "Slot");
			Add<GameStatManager>("GameStatManager");
			SystemManager.Stats = new SteamStatsImpl();
			SystemManager.Storage = new SteamStorageImpl();
			Rewired.Player pad = Pad();
			Rewired.Player main = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			SavegameManager saves = TestSaves.Manager();
			Tonic[] tonics = new Tonic[3];
			for (int i = 0; i < tonics.Length; i++)
			{
				tonics[i] = ScriptableObject.CreateInstance<Tonic>();
				tonics[i].Guid = "tonic" + i;
				tonics[i].NameIndex = i;
				tonics[i].UnlockPrice = 10 + 40 * i;
			}
			saves.TonicLookup.Tonics = new[] { tonics[0], tonics[1], tonics[2], saves.SpecialGameEndingRewardTonic };
			saves.TonicLookup.TonicCompatibility = ScriptableObject.CreateInstance<TonicCompatibility>();
			Field(saves.TonicLookup.TonicCompatibility, "mInvalidCombinations", new[] { new TonicCompatibility.InvalidCombination { TonicA = tonics[0], TonicB = tonics[2] } });
			saves.NewGame(0);
			saves.savegame.player.QuillCount = 30;
			TonicManager manager = Tonics(saves);
			GameObject level = new GameObject("World info");
			level.SetActive(false);
			level.AddComponent<WorldInfo>().IsScene2D = false;
			level.SetActive(true);
			Add<GameObjectPooler>("Pooler");
			MessageBox();
			UISaveIconViewController saveIcon = View<UISaveIconViewController>("SaveIcon");
			saveIcon.gameObject.SetActive(true);
			PckTests.Hud().savegameIconController = saveIcon;
			GameObject conversations = new GameObject("ConversationManager");
			conversations.SetActive(false);
			conversations.AddComponent<Canvas>();
			conversations.AddComponent<UICanvasSortOrderOverride>();
			ConversationManager talk = conversations.AddComponent<ConversationManager>();
			talk.reactionSprites = ScriptableObject.CreateInstance<SpriteList>();
			talk.actorSetup = ScriptableObject.CreateInstance<ActorSetup>();
			conversations.SetActive(true);
			Frames(1);
			foreach (Tonic tonic in tonics)
				manager.UnlockTonic(tonic, false);
			saves.GetTonicSaveData(tonics[2]).purchased = true;

			UITonicMenuContainer menu = View<UITonicMenuContainer>("TonicMenu");
			menu.gameObject.AddComponent<Canvas>();
			menu.gameObject.AddComponent<UICanvasSortOrderOverride>();
			Sounds(menu);
			TextData messages = Lines(0, 1);
			menu.TonicText = Lines(2, 3, 4);
			menu.PurchasedMessage = new LocalisedTextObject { TextData = messages };
			menu.PurchaseConfirmMessage = new LocalisedTextObject { TextData = messages, LocalisedTextIndex = 0 };
			menu.PurchaseFailMessage = new LocalisedTextObject { TextData = messages, LocalisedTextIndex = 1 };
			menu.QuillResetMessage = new LocalisedTextObject { TextData = messages };
			menu.Legends = new GameObject[6];
			for (int i = 0; i < menu.Legends.Length; i++)
				menu.Legends[i] = Button("Legend" + i, menu.transform);
			menu.QuillMultiplier = Label("Multiplier", menu.transform);
			menu.Background = Image<UIImageController>("Background", menu.transform);
			menu.FullBackground = Image<UIImageController>("FullBackground", menu.transform);
			menu.TonicIncompatibilityView = View<UITonicIncompatibilityView>("Incompatible", menu.transform);
			menu.TonicIncompatibilityView.IncompatibleTonicTextControllers = new[] { Label("I0", menu.transform), Label("I1", menu.transform), Label("I2", menu.transform), Label("I3", menu.transform) };
			menu.TonicIncompatibilityView.IncompatibleTonicListTransform = Rect("IncompatibleList", menu.transform, 10f, 10f);

			UITonicListController list = View<UITonicListController>("List", menu.transform);
			Sounds(list);
			list.ScrollContent = Rect("Content", list.transform, 400f, 100f);
			list.GridLayout = list.ScrollContent.gameObject.AddComponent<GridLayoutGroup>();
			list.GridLayout.constraintCount = 4;
			list.CanvasGroup = list.GetComponent<CanvasGroup>();
			list.ListCenterTransform = list.transform;
			list.ListItemPrefab = TonicItem("TonicItem", null).gameObject;
			list.LockedTonic = ScriptableObject.CreateInstance<Tonic>();
			menu.TonicListController = list;
			UITonicSlotController slots = View<UITonicSlotController>("Slots", menu.transform);
			Sounds(slots);
			slots.Slots = new UITonicListItemController[4];
			for (int i = 0; i < slots.Slots.Length; i++)
			{
				slots.Slots[i] = TonicItem("Slot" + i, slots.transform);
				slots.Slots[i].ItemName = Label("Name", slots.Slots[i].transform);
				slots.Slots[i].gameObject.SetActive(true);
			}
			slots.SlotTextObject = new LocalisedTextObject { TextData = Lines(5) };
			menu.TonicSlotController = slots;
			GameObject descriptionObject = Button("Description", menu.transform);
			descriptionObject.SetActive(false);
			TonicDescriptionController description = descriptionObject.AddComponent<TonicDescriptionController>();
			description.TonicText = menu.TonicText;
			description.itemTitle = Label("Title", descriptionObject.transform);
			description.itemDescription = Label("Text", descriptionObject.transform);
			description.itemPreview = Image<UIImageController>("Preview", descriptionObject.transform);
			description.ItemPrice = Label("Price", descriptionObject.transform);
			description.QuillBonus = Label("Bonus", descriptionObject.transform);
			description.QuillieImage = Image<UIImageController>("Quillie", descriptionObject.transform);
			description.IncompatibleImage = Image<UIImageController>("IncompatibleIcon", descriptionObject.transform);
			description.EmptyTonic = ScriptableObject.CreateInstance<Tonic>();
			description.LockedTonic = list.LockedTonic;
			menu.TonicDescriptionController = description;
			foreach (Transform child in menu.transform)
				child.gameObject.SetActive(true);
			menu.gameObject.SetActive(true);
			TonicScreenController screen = View<TonicScreenController>("TonicScreen");
			screen.TonicListController = list;
			screen.VisitVendi = Button("VisitVendi", screen.transform);
			screen.gameObject.SetActive(true);
			Frames(2);

			EventDispatcher<OpenTonicMenuContainerEvent>.Dispatch(new OpenTonicMenuContainerEvent { EnableBackground = true });
			Seconds(0.6f);
			Assert.Equal("Quill Up", Shown(description.itemTitle));
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Seconds(0.6f);
			Assert.Equal("Buy Quill Up for 10 quills?", Shown(MessageBoxController.instance.m_questionText));
			Press(main, RewiredConsts.Action.MenuSubmit);
			Seconds(0.6f);
			Assert.True(manager.IsTonicPurchased(tonics[0]));
			Assert.Equal(20, saves.GetAllQuillCount());

			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Same(slots.Slots[0].gameObject, EventSystem.current.currentSelectedGameObject);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Same(tonics[0], manager.GetEquippedTonicAtIndex(0));
			Assert.Equal("tonic0", saves.savegame.player.EquippedTonicGuids[0]);

			Press(pad, RewiredConsts.Action.MenuMovementHorizontal);
			Assert.Equal("Spin", Shown(description.itemTitle));
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Seconds(0.6f);
			Assert.Equal("Not enough quills for Spin", Shown(MessageBoxController.instance.m_questionText));
			Press(main, RewiredConsts.Action.MenuSubmit);
			Seconds(0.6f);
			Assert.False(manager.IsTonicPurchased(tonics[1]));
			Assert.Equal(20, saves.GetAllQuillCount());

			Press(pad, RewiredConsts.Action.MenuMovementHorizontal);
			Assert.Equal("Slow", Shown(description.itemTitle));
			int refused = AkSoundEngine.GetPostedEvents("AKTonicIncompatible").Count;
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Equal(refused + 1, AkSoundEngine.GetPostedEvents("AKTonicIncompatible").Count);
			Assert.False(manager.IsTonicEquipped(tonics[2]));
			Seconds(1f);
			Assert.Equal("Quill Up", Shown(menu.TonicIncompatibilityView.IncompatibleTonicTextControllers[0]));

			Press(pad, RewiredConsts.Action.MenuMovementHorizontal, -1f);
			Press(pad, RewiredConsts.Action.MenuMovementHorizontal, -1f);
			Rewired.Player any = SystemManager.instance.GetInput(PlayerType.AnyInput);
			any.SetButtonState(84, true);
			Frames(1);
			any.SetButtonState(84, false);
			Frames(1);
			Assert.False(manager.IsTonicEquipped(tonics[0]));
		}

		// A map marker as the map prefab holds it: its scale tween and, for levels, the unlocked look and reveal animator.
		static T Marker<T>(string name, Transform parent, float x) where T : UIMenuMapItemController
		{
			RectTransform rect = Rect(name, parent, 20f, 20f);
			rect.localPosition = new Vector3(x, 0f, 0f);
			rect.gameObject.AddComponent<UIElementTween>();
			rect.gameObject.AddComponent<Animator>();
			Toggle("Unlocked", rect);
			T marker = rect.gameObject.AddComponent<T>();
			marker.MarkerRevealController = rect.gameObject.AddComponent<UIMarkerRevealController>();
			marker.MarkerRevealController.GlowEffect = Button("Glow", rect);
			return marker;
		}

		[Fact]
		public void UI_14_MapCursorSnapsBetweenLevelMarkersZoomsAndWarpsOnlyToUnlockedLevels()
		{
			PauseMenuControllerBase.ResetPauseDisabledCounter();
			SystemManager system = English("Warp here?", "Yooka", "Tree Top Hollow", "Stage One");
			Rewired.Player pad = Pad();
			Rewired.Player main = system.GetInput(PlayerType.MainPlayer);
			SystemManager.Storage = new SteamStorageImpl();
			SystemManager.Stats = new SteamStatsImpl();
			Add<GameStatManager>("GameStatManager");
			SavegameManager saves = TestSaves.Manager(TestSaves.World(2), TestSaves.World(2));
			Tonics(saves);
			saves.NewGame(0);
			saves.SetOverworldBeeGuardRescued(saves.BeeGuardDataListOverworld.beeGuards[0]);
			saves.SetWorldLocked(0, WorldData.ChallengeType.None, false);
			Add<WorldInfo>("Hub world info").IsScene2D = false;
			CamTests.MainCamera();
			PlayerLogic yooka = TestPlayer.Build(Vector3.zero);
			MessageBoxController box = MessageBox();
			HudSilhouette();
			OverworldAreaData area = WldTests.Area("Play_Amb_Meadow", "Meadow");
			LevelEntrance[] entrances = { WldTests.Entrance("Entrance0", saves.WorldSetup2DLevels, area), WldTests.Entrance("Entrance1", saves.WorldSetup2DLevels, area) };
			Field(entrances[1].WorldID, "mWorldIndex", 1);
			LevelEntranceTracker tracker = Add<LevelEntranceTracker>("Level entrance tracker");
			tracker.LevelEntranceList = entrances;
			tracker.LevelEntranceWarpDataList = new[] { entrances[0].GetComponent<LevelEntranceWarpData>(), entrances[1].GetComponent<LevelEntranceWarpData>() };

			GameObject menuObject = new GameObject("PauseMenu");
			menuObject.SetActive(false);
			PauseMenuController menu = menuObject.AddComponent<PauseMenuController>();
			UITabController tabs = View<UITabController>("Tabs", menuObject.transform);
			menu.TabControllerObject = tabs.gameObject;
			tabs.HideOnStart = false;
			UITabItemController tab = Button("Map tab", tabs.transform).AddComponent<UITabItemController>();
			tab.TabSelectImage = TabImage("Selected", tab.transform);
			tab.TabNotificationImage = TabImage("Badge", tab.transform);
			tab.Active = true;
			tabs.UITabs.Add(tab);
			menu.Background = View("Background", menuObject.transform);
			menu.Title = View("Title", menuObject.transform);
			MapScreenController map = View<MapScreenController>("Map", menuObject.transform);
			menu.ParentMenuScreens.Add(map);
			menu.m_firstOverworldScreenController = map;
			Field(map, "mMoveTowardSpeed", 600f);
			map.MapCam = new GameObject("Map camera").AddComponent<Camera>();
			map.ScrollRectMap = Rect("Scroll", map.transform, 400f, 400f).gameObject;
			ScrollRect scroll = map.ScrollRectMap.AddComponent<ScrollRect>();
			map.ScrollRectMap.AddComponent<UiScrollController>();
			map.MapView = scroll.transform;
			map.MapImage = scroll.content = Rect("Image", scroll.transform, 1000f, 1000f);
			map.MapCursor = Rect("Cursor", map.MapImage, 10f, 10f).gameObject;
			map.MapCursor.AddComponent<Animator>();
			map.MapCursor.AddComponent<Image>();
			map.MapCursor.AddComponent<UIImageController>();
			map.WarpConfirmMessage = new LocalisedTextObject { TextData = Lines(0), LocalisedTextIndex = 0 };
			map.LegendTextWarpToggle = Toggle("Warp legend", Button("Legends", map.transform).transform);
			map.Legends = map.LegendTextWarpToggle.gameObject;
			map.MapItemsLevels = new[] { Marker<UIMenuMapLevelEntranceController>("Level0", map.MapImage, 150f), Marker<UIMenuMapLevelEntranceController>("Level1", map.MapImage, -150f) };
			map.MapItemsLevels[1].WorldID = entrances[1].WorldID;
			map.MapItemBoss = Marker<UIMenuMapLevelEntranceController>("Boss", map.MapImage, 450f);
			map.MapItemBoss.WorldID = entrances[0].WorldID;
			map.MapItemsLevels[0].WorldID = entrances[0].WorldID;
			map.MapItemsPaywalls = new UIMenuMapPaywallController[0];
			map.MapItemsNPCs = new UIMenuMapNPCController[0];
			map.PaywallMarkerGroups = new MapScreenController.PaywallMarkerGroup[0];
			map.MapItemPlayer = Marker<UIMenuMapItemController>("Player", map.MapImage, 0f);
			map.PlayerMarker = map.QueenBeeTransform = (RectTransform)map.MapItemPlayer.transform;
			map.HiddenMapItem = Marker<UIMenuMapItemController>("Secret", map.MapImage, -450f);
			map.BeeTweenStartPositionTransform = Marker<UIMenuMapItemController>("Bee start", map.MapImage, 0f);
			map.MapItemBee = View<UIMenuMapBeeItemController>("Bee", map.MapImage);
			map.MapItemBee.gameObject.AddComponent<RectTransform>();
			map.MapItemBee.gameObject.AddComponent<UIElementTween>();
			map.MiscMapItems = new[] { map.MapItemBoss.gameObject, map.PlayerMarker.gameObject, map.HiddenMapItem.gameObject, map.BeeTweenStartPositionTransform.gameObject };
			map.AreaSetup = ScriptableObject.CreateInstance<OverworldAreaSetup>();
			map.AreaSetup.OverworldAreas = new[] { area };
			map.MapRevealData = new UIMapRevealData[1];
			MapItemInfoContainerController info = Button("Info", map.transform).AddComponent<MapItemInfoContainerController>();
			info.ContainerSectionList = new[] { new UIViewControllerContainer.ContainerSection { Canvas = info.gameObject.AddComponent<Canvas>(), ViewControllers = new UIViewController[3] } };
			info.LevelInfoContainerController = info.gameObject.AddComponent<LevelInfoContainerController>();
			LevelInfo2dViewController level = View<LevelInfo2dViewController>("LevelInfo2d", info.transform);
			level.WorldText = Lines(2, 2);
			level.LevelName = Label("Name", level.transform);
			level.State1Group = StateGroup("State1", level.transform);
			level.State2Group = StateGroup("State2", level.transform);
			GameObject states = Button("States", level.transform);
			states.AddComponent<Animator>();
			level.LevelInfoAnimStateController = states.AddComponent<LevelInfoAnimStateController>();
			info.LevelInfoContainerController.LevelInfo2dViewController = level;
			info.PaywallInfoController = View<PaywallInfoController>("Paywall info", info.transform);
			info.VendiInfoController = View<VendiInfoController>("Vendi info", info.transform);
			info.QueenBeeInfoController = View<QueenBeeInfoController>("Queen info", info.transform);
			PlayerInfoController player = info.PlayerInfoController = View<PlayerInfoController>("Player info", info.transform);
			player.Name = Label("Name", player.transform);
			player.BeeCount = Label("Bees", player.transform);
			player.CoinCount = Label("Coins", player.transform);
			player.TonicsCount = Label("Tonics", player.transform);
			player.PlayerNameTextObject = new LocalisedTextObject { TextData = Lines(1), LocalisedTextIndex = 0 };
			player.FullyComplete = Button("Complete", player.transform);
			map.MapItemInfoContainerController = info;
			foreach (Component view in info.GetComponentsInChildren<UIViewController>(true))
				view.gameObject.SetActive(true);
			foreach (Transform child in menuObject.transform)
				child.gameObject.SetActive(true);
			menuObject.SetActive(true);
			Frames(3);
			EventDispatcher<StartLevelEvent>.Dispatch(new StartLevelEvent());

			Press(main, RewiredConsts.Action.Pause);
			Seconds(0.6f);
			Assert.Same(map, menu.GetTopOfStack());
			Assert.Same(map.MapItemPlayer.gameObject, EventSystem.current.currentSelectedGameObject);
			Assert.Equal("Yooka", Shown(player.Name));
			Assert.Equal("01/" + saves.collectiblesTotals.BeeGuardMaximum.ToString("00"), Shown(player.BeeCount));

			Press(pad, RewiredConsts.Action.MapIconToggleLeft);
			Seconds(1f);
			Assert.Same(map.MapItemsLevels[1].gameObject, EventSystem.current.currentSelectedGameObject);
			Assert.False(map.LegendTextWarpToggle.ObjectOn.activeSelf);
			Assert.False(map.MapItemsLevels[1].GetComponent<ObjectToggle>().ObjectOn.activeSelf);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Seconds(0.6f);
			Assert.True(box.isEmpty);

			Press(pad, RewiredConsts.Action.MapIconToggleRight);
			Seconds(1f);
			Assert.Same(map.MapItemsLevels[0].gameObject, EventSystem.current.currentSelectedGameObject);
			Assert.True(level.IsShowing);
			Assert.Equal("Tree Top Hollow", Shown(level.LevelName));
			Assert.True(map.LegendTextWarpToggle.ObjectOn.activeSelf);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Equal("Warp here?", Shown(box.m_questionText));
			Seconds(0.6f);
			Press(pad, RewiredConsts.Action.MapZoom, -1f);
			Seconds(1f);
			Assert.Equal(1f, map.MapImage.localScale.x);
			Press(main, RewiredConsts.Action.MenuCancel);
			Seconds(0.6f);
			Assert.True(box.isEmpty);

			Press(pad, RewiredConsts.Action.MapZoom, -1f);
			Seconds(1f);
			Assert.Equal(0.33f, map.MapImage.localScale.x, 2);
			Press(pad, RewiredConsts.Action.MapZoom, 1f);
			Seconds(1f);
			Assert.Equal(1f, map.MapImage.localScale.x, 2);
			Assert.Same(map.MapItemsLevels[0].gameObject, EventSystem.current.currentSelectedGameObject);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Seconds(0.6f);
			Press(main, RewiredConsts.Action.MenuSubmit);
			Seconds(3f);
			Assert.True(box.isEmpty);
			Assert.True(menu.IsEmpty());
			Assert.Equal(new Vector2(1f, 4f), new Vector2(yooka.transform.position.x, yooka.transform.position.z));
		}
	}
}
