// Replacement of Rewired: ControllerMap and ActionElementMap, the bindings of a controller's elements to actions.
using System.Collections.Generic;

namespace Rewired
{
	public enum Pole
	{
		Positive = 0,
		Negative = 1
	}

	public class ControllerMap
	{
		static int s_NextId;
		readonly List<ActionElementMap> mElementMaps = new List<ActionElementMap>();

		public ControllerMap(ControllerType controllerType, int controllerId, int categoryId, int layoutId)
		{
			id = s_NextId++;
			this.controllerType = controllerType;
			this.controllerId = controllerId;
			this.categoryId = categoryId;
			this.layoutId = layoutId;
			enabled = true;
		}

		public int id { get; private set; }

		public ControllerType controllerType { get; private set; }

		public int controllerId { get; private set; }

		public int categoryId { get; private set; }

		public int layoutId { get; private set; }

		public bool enabled { get; set; }

		public IList<ActionElementMap> AllMaps
		{
			get { return mElementMaps.AsReadOnly(); }
		}

		internal void Add(ActionElementMap element)
		{
			element.controllerMap = this;
			mElementMaps.Add(element);
		}

		public bool ContainsAction(int actionId)
		{
			foreach (ActionElementMap map in mElementMaps)
			{
				if (map.actionId == actionId)
					return true;
			}
			return false;
		}

		public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId)
		{
			foreach (ActionElementMap map in mElementMaps)
			{
				if (map.actionId == actionId)
					yield return map;
			}
		}

		public ActionElementMap GetFirstElementMapWithAction(int actionId)
		{
			foreach (ActionElementMap map in mElementMaps)
			{
				if (map.actionId == actionId)
					return map;
			}
			return null;
		}
	}

	public class ActionElementMap
	{
		public int id { get; private set; }

		public int actionId { get; set; }

		public int elementIdentifierId { get; set; }

		public Pole axisContribution { get; set; }

		public bool invert { get; set; }

		public bool enabled { get; set; }

		public ControllerMap controllerMap { get; internal set; }

		public UnityEngine.KeyCode keyCode
		{
			get { return controllerMap != null && controllerMap.controllerType == ControllerType.Keyboard ? (UnityEngine.KeyCode)elementIdentifierId : UnityEngine.KeyCode.None; }
		}

		internal float ValueAt(Controller controller, int frame)
		{
			float value = controller.ElementValueAt(elementIdentifierId, frame);
			if (invert)
				value = -value;
			return axisContribution == Pole.Negative ? -value : value;
		}
	}
}
