// Replacement of Rewired: controller templates (the gamepad template and its elements).
using System;
using System.Collections.Generic;

namespace Rewired
{
	public interface IControllerTemplate
	{
		string name { get; }

		int GetElementTargets(ActionElementMap actionElementMap, IList<ControllerTemplateElementTarget> results);
	}

	public interface IGamepadTemplate : IControllerTemplate
	{
	}

	public interface IControllerTemplateElement
	{
		int id { get; }

		string name { get; }

		string descriptiveName { get; }
	}

	public interface IControllerTemplateAxis : IControllerTemplateElement
	{
		float value { get; }
	}

	public struct ControllerTemplateElementTarget
	{
		public ControllerTemplateElementTarget(IControllerTemplateElement element)
		{
			this.element = element;
		}

		public IControllerTemplateElement element { get; private set; }

		public string descriptiveName
		{
			get { return element != null ? element.descriptiveName : null; }
		}
	}

	public class ControllerTemplateElement : IControllerTemplateAxis
	{
		public ControllerTemplateElement(ControllerTemplate template, int id, string descriptiveName)
		{
			mTemplate = template;
			this.id = id;
			this.descriptiveName = descriptiveName;
			name = descriptiveName.Replace(" ", string.Empty).Replace("-", string.Empty);
		}

		readonly ControllerTemplate mTemplate;

		public int id { get; private set; }

		public string name { get; private set; }

		public string descriptiveName { get; private set; }

		public float value
		{
			get { return mTemplate.controller.ElementValueAt(id, UnityEngine.Time.frameCount); }
		}
	}

	public class ControllerTemplate : IControllerTemplate
	{
		protected readonly List<ControllerTemplateElement> m_Elements = new List<ControllerTemplateElement>();

		public ControllerTemplate(Controller controller, string name, Guid typeGuid, string[] elementNames)
		{
			this.controller = controller;
			this.name = name;
			this.typeGuid = typeGuid;
			for (int i = 0; i < elementNames.Length; i++)
				m_Elements.Add(new ControllerTemplateElement(this, i, elementNames[i]));
		}

		public string name { get; private set; }

		public Guid typeGuid { get; private set; }

		public Controller controller { get; private set; }

		public IControllerTemplateElement GetElement(int id)
		{
			return id >= 0 && id < m_Elements.Count ? m_Elements[id] : null;
		}

		public int GetElementTargets(ActionElementMap actionElementMap, IList<ControllerTemplateElementTarget> results)
		{
			if (actionElementMap == null || results == null)
				return 0;
			ControllerMap map = actionElementMap.controllerMap;
			if (map != null && (map.controllerType != controller.type || map.controllerId != controller.id))
				return 0;
			IControllerTemplateElement element = GetElement(actionElementMap.elementIdentifierId);
			if (element == null)
				return 0;
			results.Add(new ControllerTemplateElementTarget(element));
			return 1;
		}
	}

	public sealed class GamepadTemplate : ControllerTemplate, IGamepadTemplate
	{
		public static readonly Guid TypeGuid = new Guid("83b427e4-086f-47f3-bb06-be266abd1ca5");

		public static readonly string[] ElementNames =
		{
			"Left Stick X", "Left Stick Y", "Right Stick X", "Right Stick Y",
			"Action Bottom Row 1", "Action Bottom Row 2", "Action Bottom Row 3",
			"Action Top Row 1", "Action Top Row 2", "Action Top Row 3",
			"Left Shoulder 1", "Left Shoulder 2", "Right Shoulder 1", "Right Shoulder 2",
			"Center 1", "Center 2", "Center 3",
			"Left Stick Button", "Right Stick Button",
			"D-Pad Up", "D-Pad Right", "D-Pad Down", "D-Pad Left"
		};

		public GamepadTemplate(Controller controller) : base(controller, "Gamepad", TypeGuid, ElementNames)
		{
		}
	}
}
