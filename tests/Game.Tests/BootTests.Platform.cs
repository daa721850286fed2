using System.Reflection;
using Rewired;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public partial class BootTests : TestScene
	{
		[Fact]
		public void BOOT_16_PcShowsItsOwnObjectsAndHidesTheCursor()
		{
			GameObject consolePrompt = new GameObject("ConsolePrompt");
			GameObject keyboardPrompt = new GameObject("KeyboardPrompt");
			keyboardPrompt.SetActive(false);

			GameObject holder = new GameObject("PlatformSetup");
			holder.SetActive(false);
			PlatformDependentSetEnabled setEnabled = holder.AddComponent<PlatformDependentSetEnabled>();
			SetInspectorField(setEnabled, "m_platform", PlatformDependentSetEnabled.EPlatform.PS4_And_XboxOne);
			SetInspectorField(setEnabled, "m_enabledOnPlatform", new[] { consolePrompt });
			SetInspectorField(setEnabled, "m_disabledOnPlatform", new[] { keyboardPrompt });
			holder.AddComponent<HideMouseCursor>();
			holder.SetActive(true);
			Frames(1);

			Assert.False(consolePrompt.activeSelf);
			Assert.True(keyboardPrompt.activeSelf);
			Assert.False(Cursor.visible);
		}

		[Fact]
		public void BOOT_14_SteamLaunchCheckQuitsOutsideSteam()
		{
			SteamSystemManager system = Add<SteamSystemManager>("SystemManager");

			Assert.True(Application.isQuitting);
			Assert.False(SteamSystemManager.Initialized);
			Assert.Null(SystemManager.Stats);
			Assert.Null(SystemManager.Storage);
			Assert.Null(SystemManager.userEngagement);
			Assert.False(system.HasDLC(EDlc.Invalid));
			Assert.Equal(SystemLanguage.English, system.GetSystemLanguage());
		}

		[Fact]
		public void BOOT_14_PlayersAndInGameInputMaps()
		{
			SystemManager system = Add<SystemManager>("SystemManager");
			Player main = system.GetInput(PlayerType.MainPlayer);
			Player any = system.GetInput(PlayerType.AnyInput);
			Assert.Same(ReInput.players.GetPlayer(0), main);
			Assert.Same(ReInput.players.GetSystemPlayer(), any);
			Assert.Null(system.GetInput(PlayerType.Max));

			ControllerMap game = new ControllerMap(ControllerType.Joystick, 0, RewiredConsts.Category.Default, 0);
			ControllerMap menu = new ControllerMap(ControllerType.Joystick, 0, RewiredConsts.Category.Menu, 0);
			main.controllers.maps.AddMap(game);
			main.controllers.maps.AddMap(menu);
			system.EnableInGameInputMaps(false);
			Assert.False(game.enabled);
			Assert.True(menu.enabled);
			system.EnableAllInputMaps(true);
			Assert.True(game.enabled);

			Joystick pad = ReInput.ConnectJoystick("Pad");
			main.controllers.AddController(pad, false);
			any.controllers.AddController(pad, false);
			system.RemoveAllPlayers();
			Assert.Equal(0, main.controllers.joystickCount);
			Assert.Equal(1, any.controllers.joystickCount);
			Assert.False(system.RemovePlayer(PlayerType.AnyInput));
		}

		[Fact]
		public void BOOT_14_ConnectedPadJoinsTheKeyboardPlayer()
		{
			SystemManager system = Add<SystemManager>("SystemManager");
			Player main = system.GetInput(PlayerType.MainPlayer);
			GenericPlayerBindings bindings = new GenericPlayerBindings();
			bindings.Initialize();
			new UserEngagementSteam(bindings);

			Joystick first = ReInput.ConnectJoystick("Pad 1");
			Assert.False(main.controllers.ContainsController(first));
			Assert.True(system.GetInput(PlayerType.AnyInput).controllers.ContainsController(first));

			bindings.BindKeyboard(PlayerType.MainPlayer);
			Joystick second = ReInput.ConnectJoystick("Pad 2");
			Assert.True(main.controllers.ContainsController(second));
		}

		[Fact]
		public void BOOT_15_SteamStatsWaitForSteam()
		{
			SystemManager system = Add<SystemManager>("SystemManager");
			system.NewProfile();
			system.RichPresenceSetup = ScriptableObject.CreateInstance<RichPresenceSetup>();
			system.RichPresenceSetup.data = new[] { new RichPresenceSetup.Setup { SteamIdentifier = "#Hub" } };
			SteamStatsImpl stats = new SteamStatsImpl();
			SystemManager.Stats = stats;

			Assert.False(stats.SetAchievement(EAchievements.ACHIEVEMENT_TONIC_EQUIP));
			Assert.False(stats.SetStat(EStats.STAT_COINS, 10));
			Assert.False(stats.DownloadStatsAndAchievements().MoveNext());
			Assert.True(stats.SetPresence((ERichPresence)0));
			Frames(2);

			Assert.False(stats.StatsInitialised);
			Assert.All(system.profile.achievements, a => Assert.False(a.unlocked));
		}

		[Fact]
		public void BOOT_18_TextLookedUpInTheProfileLanguage()
		{
			SystemManager system = Add<SystemManager>("SystemManager");
			system.NewProfile();
			system.SetProfileLanguage(SystemLanguage.French);

			GameObject textObject = new GameObject("TextManager");
			textObject.SetActive(false);
			TextManager text = textObject.AddComponent<TextManager>();
			text.languageSetup = ScriptableObject.CreateInstance<LanguageSetup>();
			text.languageSetup.data = new[]
			{
				new LanguageSetup.Setup { language = SystemLanguage.English, locale = "en_gb" },
				new LanguageSetup.Setup { language = SystemLanguage.French, locale = "fr_fr" },
			};
			text.locStringsForPlatform = ScriptableObject.CreateInstance<TextLocaleTable>();
			text.locStringsForPlatform.localeData = new[]
			{
				new TextLocaleData { Locale = "en_gb", StringData = Strings("Start", "Quit") },
				new TextLocaleData { Locale = "fr_fr", StringData = Strings("Jouer", "Quitter", "{Title:Plumes}") },
			};
			textObject.SetActive(true);
			Frames(1);

			TextData menu = ScriptableObject.CreateInstance<TextData>();
			menu.data = new[] { new TextData.Item { index = 1 }, new TextData.Item { index = 2 } };
			LocalisationGameUtility lines = new LocalisationGameUtility(menu, false);
			Assert.Equal("Quitter", lines.GetText(0));
			Assert.Equal("<style=\"Title\">Plumes</style>", lines.GetText(1));

			system.SetProfileLanguage(SystemLanguage.English);
			system.ReloadText();
			Assert.Equal("Quit", lines.GetText(0));
		}

		static StringData Strings(params string[] lines)
		{
			StringData data = ScriptableObject.CreateInstance<StringData>();
			data.data = lines;
			return data;
		}


		static void SetInspectorField(object target, string name, object value)
		{
			target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
		}
	}
}
