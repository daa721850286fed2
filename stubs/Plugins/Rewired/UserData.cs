// Replacement of Rewired: UserData and ControllerDataFiles, the editor-made input configuration an InputManager holds.
using System;
using System.Collections.Generic;
using Rewired.Data.Mapping;

namespace Rewired.Data
{
	[Serializable]
	public class UserData
	{
		public List<string> playerNames = new List<string>();
		public List<InputAction> actions = new List<InputAction>();
		public List<InputMapCategory> mapCategories = new List<InputMapCategory>();
		public List<InputLayout> layouts = new List<InputLayout>();
		public List<ControllerMap_Editor> joystickMaps = new List<ControllerMap_Editor>();
		public List<ControllerMap_Editor> keyboardMaps = new List<ControllerMap_Editor>();

		public List<ControllerMap_Editor> GetJoystickMaps(Guid joystickGuid)
		{
			return joystickMaps.FindAll(m => m.joystickGuid == joystickGuid);
		}
	}

	[Serializable]
	public class ControllerDataFiles
	{
		public List<HardwareJoystickMap> hardwareJoystickMaps = new List<HardwareJoystickMap>();

		public IHardwareControllerMap GetHardwareJoystickOrTemplateMap(Guid guid)
		{
			HardwareJoystickMap map = hardwareJoystickMaps.Find(m => m.joystickGuid == guid);
			if (map == null && guid == GamepadTemplate.TypeGuid)
				map = new HardwareJoystickMap(guid, GamepadTemplate.ElementNames);
			return map;
		}
	}
}

namespace Rewired.Data.Mapping
{
	public interface IHardwareControllerMap
	{
		void GetMappableElementIdentifierInfo(out string[] names, out int[] ids);
	}

	[Serializable]
	public class HardwareJoystickMap : IHardwareControllerMap
	{
		public Guid joystickGuid;
		public List<string> elementNames = new List<string>();

		public HardwareJoystickMap(Guid joystickGuid, IEnumerable<string> elementNames)
		{
			this.joystickGuid = joystickGuid;
			this.elementNames.AddRange(elementNames);
		}

		public void GetMappableElementIdentifierInfo(out string[] names, out int[] ids)
		{
			names = elementNames.ToArray();
			ids = new int[names.Length];
			for (int i = 0; i < ids.Length; i++)
				ids[i] = i;
		}
	}

	[Serializable]
	public class ControllerMap_Editor
	{
		public int id;
		public string name;
		public int categoryId;
		public int layoutId;
		public Guid joystickGuid;
		public List<ActionElementMap> actionElementMaps = new List<ActionElementMap>();
	}
}
