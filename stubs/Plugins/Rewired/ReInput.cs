// Replacement of Rewired: ReInput, the input system's players, controllers, mapping data and connection events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		public const int SystemPlayerId = 9999999;

		static readonly List<string> s_DefaultPlayerNames = new List<string> { "Player0", "Player1", "Player2", "Player3" };
		static List<string> s_PlayerNames = new List<string>(s_DefaultPlayerNames);
		static GameObject s_Host;
		static bool s_Initialised;
		static PlayerHelper s_Players;
		static ControllerHelper s_Controllers;
		static MappingHelper s_Mapping;
		internal static Rewired.Data.UserData s_UserData;
		internal static long s_ActivityCounter;

		public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;

		public static event Action<ControllerStatusChangedEventArgs> ControllerPreDisconnectEvent;

		public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

		public static PlayerHelper players
		{
			get
			{
				Ensure();
				return s_Players;
			}
		}

		public static ControllerHelper controllers
		{
			get
			{
				Ensure();
				return s_Controllers;
			}
		}

		public static MappingHelper mapping
		{
			get
			{
				Ensure();
				return s_Mapping;
			}
		}

		public static void Reset()
		{
			if (s_Host != null)
				UnityEngine.Object.DestroyImmediate(s_Host);
			s_Host = null;
			s_Initialised = false;
			s_PlayerNames = new List<string>(s_DefaultPlayerNames);
			ControllerConnectedEvent = null;
			ControllerPreDisconnectEvent = null;
			ControllerDisconnectedEvent = null;
		}

		public static Joystick ConnectJoystick(string name, bool isGamepad = true, bool supportsVibration = true)
		{
			return ConnectJoystick(name, isGamepad ? GamepadTemplate.TypeGuid : Guid.Empty, isGamepad, supportsVibration);
		}

		public static Joystick ConnectJoystick(string name, Guid hardwareTypeGuid, bool isGamepad, bool supportsVibration)
		{
			Ensure();
			Joystick joystick = new Joystick(s_Controllers.m_NextJoystickId++, name, hardwareTypeGuid, supportsVibration);
			if (isGamepad)
				joystick.m_Templates.Add(new GamepadTemplate(joystick));
			s_Controllers.m_Joysticks.Add(joystick);
			if (ControllerConnectedEvent != null)
				ControllerConnectedEvent(new ControllerStatusChangedEventArgs(joystick));
			return joystick;
		}

		internal static void UseInputManager(InputManager manager)
		{
			Ensure();
			s_Mapping.Load(manager.userData);
			s_UserData = manager.userData;
			if (manager.userData.playerNames.Count > 0)
			{
				s_PlayerNames = new List<string>(manager.userData.playerNames);
				s_Players = new PlayerHelper(s_PlayerNames);
			}
			foreach (Player player in s_Players.AllPlayers)
				player.controllers.maps.LoadDefaultMaps();
		}

		static void Ensure()
		{
			if (s_Initialised && s_Host != null)
				return;
			if (s_Host == null)
			{
				if (s_Initialised)
				{
					ControllerConnectedEvent = null;
					ControllerPreDisconnectEvent = null;
					ControllerDisconnectedEvent = null;
				}
				s_Host = new GameObject("Rewired Input Manager");
				s_Host.hideFlags = HideFlags.HideAndDontSave;
				UnityEngine.Object.DontDestroyOnLoad(s_Host);
			}
			s_Initialised = true;
			s_Players = new PlayerHelper(s_PlayerNames);
			s_Controllers = new ControllerHelper();
			s_Mapping = new MappingHelper();
			s_UserData = null;
		}

		public sealed class PlayerHelper
		{
			readonly List<Player> mPlayers = new List<Player>();
			readonly Player mSystemPlayer = new Player(SystemPlayerId, "SYSTEM", "System");

			internal PlayerHelper(IList<string> names)
			{
				for (int i = 0; i < names.Count; i++)
					mPlayers.Add(new Player(i, names[i], names[i]));
			}

			public int playerCount
			{
				get { return mPlayers.Count; }
			}

			public IList<Player> Players
			{
				get { return mPlayers.AsReadOnly(); }
			}

			public IList<Player> AllPlayers
			{
				get
				{
					List<Player> all = new List<Player>(mPlayers);
					all.Insert(0, mSystemPlayer);
					return all.AsReadOnly();
				}
			}

			public Player GetSystemPlayer()
			{
				return mSystemPlayer;
			}

			public Player GetPlayer(int playerId)
			{
				if (playerId == SystemPlayerId)
					return mSystemPlayer;
				if (playerId < 0 || playerId >= mPlayers.Count)
				{
					Debug.LogError("Rewired: no player with id " + playerId);
					return null;
				}
				return mPlayers[playerId];
			}

			public IList<Player> GetPlayers(bool includeSystemPlayer = false)
			{
				return includeSystemPlayer ? AllPlayers : Players;
			}
		}

		public sealed class ControllerHelper
		{
			internal readonly List<Joystick> m_Joysticks = new List<Joystick>();
			internal int m_NextJoystickId;
			readonly Keyboard mKeyboard = new Keyboard();
			readonly Mouse mMouse = new Mouse();

			public Keyboard Keyboard
			{
				get { return mKeyboard; }
			}

			public Mouse Mouse
			{
				get { return mMouse; }
			}

			public int joystickCount
			{
				get { return m_Joysticks.Count; }
			}

			public IList<Joystick> Joysticks
			{
				get { return m_Joysticks.AsReadOnly(); }
			}

			public Joystick GetJoystick(int joystickId)
			{
				return m_Joysticks.Find(j => j.id == joystickId);
			}

			public Controller GetController(ControllerType controllerType, int controllerId)
			{
				switch (controllerType)
				{
					case ControllerType.Keyboard:
						return controllerId == 0 ? mKeyboard : null;
					case ControllerType.Mouse:
						return controllerId == 0 ? mMouse : null;
					case ControllerType.Joystick:
						return GetJoystick(controllerId);
				}
				return null;
			}

			public T GetController<T>(int controllerId) where T : Controller
			{
				if (typeof(T) == typeof(Keyboard))
					return GetController(ControllerType.Keyboard, controllerId) as T;
				if (typeof(T) == typeof(Mouse))
					return GetController(ControllerType.Mouse, controllerId) as T;
				return GetController(ControllerType.Joystick, controllerId) as T;
			}

			public void RemoveJoystickFromAllPlayers(int joystickId, bool includeSystemPlayer)
			{
				Joystick joystick = GetJoystick(joystickId);
				if (joystick == null)
					return;
				foreach (Player player in players.GetPlayers(includeSystemPlayer))
					player.controllers.RemoveController(joystick);
			}
		}

		public sealed class MappingHelper
		{
			readonly List<InputAction> mActions = new List<InputAction>();
			readonly List<InputMapCategory> mMapCategories = new List<InputMapCategory> { new InputMapCategory(0, "Default", "Default") };
			readonly List<InputLayout> mLayouts = new List<InputLayout> { new InputLayout(0, "Default", "Default") };

			public void AddAction(InputAction action)
			{
				mActions.RemoveAll(a => a.id == action.id);
				mActions.Add(action);
			}

			public void AddMapCategory(InputMapCategory category)
			{
				mMapCategories.RemoveAll(c => c.id == category.id);
				mMapCategories.Add(category);
			}

			public void AddLayout(InputLayout layout)
			{
				mLayouts.RemoveAll(l => l.id == layout.id);
				mLayouts.Add(layout);
			}

			public InputAction GetAction(string name)
			{
				return mActions.Find(a => a.name == name);
			}

			public int GetActionId(string actionName)
			{
				InputAction action = GetAction(actionName);
				return action != null ? action.id : -1;
			}

			internal void Load(Rewired.Data.UserData data)
			{
				foreach (InputAction action in data.actions)
					AddAction(action);
				foreach (InputMapCategory category in data.mapCategories)
					AddMapCategory(category);
				foreach (InputLayout layout in data.layouts)
					AddLayout(layout);
			}
		}
	}
}
