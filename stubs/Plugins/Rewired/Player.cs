// Replacement of Rewired: Player, the actions of one user read from the state its devices fill, its controllers and maps.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class Player
	{
		readonly Dictionary<int, InputValue> mActions = new Dictionary<int, InputValue>();

		internal Player(int id, string name, string descriptiveName)
		{
			this.id = id;
			this.name = name;
			this.descriptiveName = descriptiveName;
			isPlaying = true;
			controllers = new ControllerHelper(this);
		}

		public int id { get; private set; }

		public string name { get; private set; }

		public string descriptiveName { get; set; }

		public bool isPlaying { get; set; }

		public ControllerHelper controllers { get; private set; }

		public void SetButtonState(int actionId, bool pressed, Controller source = null)
		{
			SetAxisValue(actionId, pressed ? 1f : 0f, source);
		}

		public void SetAxisValue(int actionId, float value, Controller source = null)
		{
			InputValue state;
			if (!mActions.TryGetValue(actionId, out state))
			{
				state = new InputValue();
				mActions[actionId] = state;
			}
			state.Set(value);
			if (source != null && value != 0f)
				source.m_DirectActivity = state.activity;
		}

		public bool GetButton(int actionId)
		{
			return ValueAt(actionId, Time.frameCount) != 0f;
		}

		public bool GetButtonDown(int actionId)
		{
			return ValueAt(actionId, Time.frameCount) != 0f && ValueAt(actionId, Time.frameCount - 1) == 0f;
		}

		public float GetAxis(int actionId)
		{
			return ValueAt(actionId, Time.frameCount);
		}

		public float GetAxisRaw(int actionId)
		{
			float value = ValueAt(actionId, Time.frameCount);
			return value == 0f ? 0f : Mathf.Sign(value) * Mathf.Ceil(Mathf.Abs(value) - 0.0001f);
		}

		public Vector2 GetAxis2D(int xAxisActionId, int yAxisActionId)
		{
			return new Vector2(GetAxis(xAxisActionId), GetAxis(yAxisActionId));
		}

		public float GetAxisTimeActive(int actionId)
		{
			float time = 0f;
			foreach (InputValue source in Sources(actionId))
				time = Mathf.Max(time, source.timeActive);
			return time;
		}

		public bool GetAnyButton()
		{
			foreach (int actionId in KnownActions())
			{
				if (GetButton(actionId))
					return true;
			}
			return false;
		}

		internal float ValueAt(int actionId, int frame)
		{
			if (!isPlaying)
				return 0f;
			float result = 0f;
			InputValue state;
			if (mActions.TryGetValue(actionId, out state) && controllers.maps.IsActionLive(actionId))
				result = state.ValueAt(frame);
			foreach (ControllerMap map in controllers.maps.m_Maps)
			{
				if (!map.enabled)
					continue;
				Controller controller = controllers.Find(map.controllerType, map.controllerId);
				if (controller == null || !controller.enabled)
					continue;
				foreach (ActionElementMap element in map.ElementMapsWithAction(actionId))
				{
					if (!element.enabled)
						continue;
					float value = element.ValueAt(controller, frame);
					if (Mathf.Abs(value) > Mathf.Abs(result))
						result = value;
				}
			}
			return result;
		}

		IEnumerable<InputValue> Sources(int actionId)
		{
			InputValue state;
			if (mActions.TryGetValue(actionId, out state) && controllers.maps.IsActionLive(actionId))
				yield return state;
			foreach (ControllerMap map in controllers.maps.m_Maps)
			{
				Controller controller = controllers.Find(map.controllerType, map.controllerId);
				if (!map.enabled || controller == null || !controller.enabled)
					continue;
				foreach (ActionElementMap element in map.ElementMapsWithAction(actionId))
				{
					InputValue value = controller.FindElement(element.elementIdentifierId);
					if (element.enabled && value != null)
						yield return value;
				}
			}
		}

		IEnumerable<int> KnownActions()
		{
			HashSet<int> ids = new HashSet<int>(mActions.Keys);
			foreach (ControllerMap map in controllers.maps.m_Maps)
			{
				foreach (ActionElementMap element in map.AllMaps)
					ids.Add(element.actionId);
			}
			return ids;
		}

		public sealed class ControllerHelper
		{
			readonly Player mPlayer;
			readonly List<Joystick> mJoysticks = new List<Joystick>();
			readonly List<Controller> mCustom = new List<Controller>();

			internal ControllerHelper(Player player)
			{
				mPlayer = player;
				maps = new MapHelper(player);
				hasKeyboard = true;
				hasMouse = true;
			}

			public MapHelper maps { get; private set; }

			public bool hasKeyboard { get; set; }

			public bool hasMouse { get; set; }

			public Keyboard Keyboard
			{
				get { return hasKeyboard ? ReInput.controllers.Keyboard : null; }
			}

			public Mouse Mouse
			{
				get { return hasMouse ? ReInput.controllers.Mouse : null; }
			}

			public int joystickCount
			{
				get { return mJoysticks.Count; }
			}

			public IList<Joystick> Joysticks
			{
				get { return mJoysticks.AsReadOnly(); }
			}

			public void AddController(Controller controller, bool removeFromOtherPlayers)
			{
				if (controller == null)
					return;
				if (controller.type == ControllerType.Keyboard)
				{
					hasKeyboard = true;
					maps.LoadDefaultMaps();
					return;
				}
				if (controller.type == ControllerType.Mouse)
				{
					hasMouse = true;
					return;
				}
				if (removeFromOtherPlayers)
				{
					foreach (Player other in ReInput.players.AllPlayers)
					{
						if (other != mPlayer)
							other.controllers.RemoveController(controller);
					}
				}
				if (ContainsController(controller))
					return;
				if (controller is Joystick)
					mJoysticks.Add((Joystick)controller);
				else
					mCustom.Add(controller);
				maps.LoadDefaultMaps();
			}

			public void RemoveController(Controller controller)
			{
				if (controller == null)
					return;
				if (controller.type == ControllerType.Keyboard)
					hasKeyboard = false;
				else if (controller.type == ControllerType.Mouse)
					hasMouse = false;
				else if (controller is Joystick)
					mJoysticks.Remove((Joystick)controller);
				else
					mCustom.Remove(controller);
			}

			public bool ContainsController(Controller controller)
			{
				if (controller == null)
					return false;
				if (controller.type == ControllerType.Keyboard)
					return hasKeyboard;
				if (controller.type == ControllerType.Mouse)
					return hasMouse;
				return controller is Joystick ? mJoysticks.Contains((Joystick)controller) : mCustom.Contains(controller);
			}

			public void ClearAllControllers()
			{
				mJoysticks.Clear();
				mCustom.Clear();
				hasKeyboard = false;
				hasMouse = false;
			}

			public Controller GetLastActiveController()
			{
				Controller last = null;
				long latest = 0;
				foreach (Controller controller in All())
				{
					long activity = controller.activity;
					if (activity > latest)
					{
						latest = activity;
						last = controller;
					}
				}
				return last;
			}

			internal Controller Find(ControllerType controllerType, int controllerId)
			{
				foreach (Controller controller in All())
				{
					if (controller.type == controllerType && controller.id == controllerId)
						return controller;
				}
				return null;
			}

			internal IEnumerable<Controller> All()
			{
				if (hasKeyboard)
					yield return ReInput.controllers.Keyboard;
				if (hasMouse)
					yield return ReInput.controllers.Mouse;
				foreach (Joystick joystick in mJoysticks.ToArray())
					yield return joystick;
				foreach (Controller controller in mCustom.ToArray())
					yield return controller;
			}
		}

		public sealed class MapHelper
		{
			readonly Player mPlayer;
			internal readonly List<ControllerMap> m_Maps = new List<ControllerMap>();
			readonly List<Controller> mMapsLoaded = new List<Controller>();

			// Loads the maps the input manager's user data holds for each controller the player has (the keyboard maps, and
			// a joystick's maps by its hardware or template guid), once for each controller, as Rewired does on assignment.
			internal void LoadDefaultMaps()
			{
				Rewired.Data.UserData data = ReInput.s_UserData;
				if (data == null)
					return;
				foreach (Controller controller in mPlayer.controllers.All())
				{
					if (mMapsLoaded.Contains(controller))
						continue;
					mMapsLoaded.Add(controller);
					List<Rewired.Data.Mapping.ControllerMap_Editor> defaults = controller is Joystick ? data.GetJoystickMaps(((Joystick)controller).mHardwareTypeGuid) : controller.type == ControllerType.Keyboard ? data.keyboardMaps : null;
					if (defaults == null)
						continue;
					foreach (Rewired.Data.Mapping.ControllerMap_Editor editorMap in defaults)
					{
						ControllerMap map = new ControllerMap(controller.type, controller.id, editorMap.categoryId, editorMap.layoutId);
						foreach (ActionElementMap element in editorMap.actionElementMaps)
							map.Add(new ActionElementMap { actionId = element.actionId, elementIdentifierId = element.elementIdentifierId, axisContribution = element.axisContribution, invert = element.invert, enabled = element.enabled });
						m_Maps.Add(map);
					}
				}
			}

			internal MapHelper(Player player)
			{
				mPlayer = player;
			}

			public void AddMap(ControllerMap map)
			{
				if (map != null && !m_Maps.Contains(map))
					m_Maps.Add(map);
			}

			public IEnumerable<ControllerMap> GetAllMaps(ControllerType controllerType)
			{
				return m_Maps.FindAll(m => m.controllerType == controllerType);
			}

			public void SetAllMapsEnabled(bool state)
			{
				foreach (ControllerMap map in m_Maps)
					map.enabled = state;
			}

			public void SetMapsEnabled(bool state, int categoryId)
			{
				foreach (ControllerMap map in m_Maps)
				{
					if (map.categoryId == categoryId)
						map.enabled = state;
				}
			}

			public void SetMapsEnabled(bool state, int categoryId, int layoutId)
			{
				foreach (ControllerMap map in m_Maps)
				{
					if (map.categoryId == categoryId && map.layoutId == layoutId)
						map.enabled = state;
				}
			}

			public ActionElementMap GetFirstElementMapWithAction(Controller controller, int actionId, bool skipDisabledMaps)
			{
				if (controller == null)
					return null;
				foreach (ControllerMap map in m_Maps)
				{
					if (map.controllerType != controller.type || map.controllerId != controller.id)
						continue;
					if (skipDisabledMaps && !map.enabled)
						continue;
					ActionElementMap element = map.GetFirstElementMapWithAction(actionId);
					if (element != null)
						return element;
				}
				return null;
			}

			internal bool IsActionLive(int actionId)
			{
				bool mapped = false;
				foreach (ControllerMap map in m_Maps)
				{
					if (!map.ContainsAction(actionId))
						continue;
					if (map.enabled)
						return true;
					mapped = true;
				}
				return !mapped;
			}
		}
	}
}
