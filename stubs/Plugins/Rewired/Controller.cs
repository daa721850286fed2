// Replacement of Rewired: Controller, the base of the keyboard, the mouse and the joysticks, with its element states.
using System;
using System.Collections.Generic;

namespace Rewired
{
	public enum ControllerType
	{
		Keyboard = 0,
		Mouse = 1,
		Joystick = 2,
		Custom = 20
	}

	public abstract class Controller
	{
		readonly Dictionary<int, InputValue> mElements = new Dictionary<int, InputValue>();
		internal readonly List<IControllerTemplate> m_Templates = new List<IControllerTemplate>();

		protected Controller(int id, string name, ControllerType type)
		{
			this.id = id;
			this.name = name;
			this.hardwareName = name;
			this.type = type;
			isConnected = true;
			enabled = true;
		}

		public int id { get; private set; }

		public string name { get; set; }

		public string hardwareName { get; protected set; }

		public ControllerType type { get; private set; }

		public bool isConnected { get; internal set; }

		public bool enabled { get; set; }

		public T GetTemplate<T>() where T : IControllerTemplate
		{
			foreach (IControllerTemplate template in m_Templates)
			{
				if (template is T)
					return (T)template;
			}
			return default(T);
		}

		internal InputValue FindElement(int elementIdentifierId)
		{
			InputValue value;
			mElements.TryGetValue(elementIdentifierId, out value);
			return value;
		}

		internal float ElementValueAt(int elementIdentifierId, int frame)
		{
			InputValue value;
			if (!isConnected || !mElements.TryGetValue(elementIdentifierId, out value))
				return 0f;
			return value.ValueAt(frame);
		}

		internal long activity
		{
			get
			{
				long latest = 0;
				foreach (InputValue value in mElements.Values)
					latest = Math.Max(latest, value.activity);
				return Math.Max(latest, m_DirectActivity);
			}
		}

		internal long m_DirectActivity;
	}

	public sealed class Keyboard : Controller
	{
		internal Keyboard() : base(0, "Keyboard", ControllerType.Keyboard)
		{
		}
	}

	public sealed class Mouse : Controller
	{
		internal Mouse() : base(0, "Mouse", ControllerType.Mouse)
		{
		}
	}

	public sealed class Joystick : Controller
	{
		internal readonly Guid mHardwareTypeGuid;
		readonly float[] mMotors = new float[2];

		internal Joystick(int id, string name, Guid hardwareTypeGuid, bool supportsVibration) : base(id, name, ControllerType.Joystick)
		{
			mHardwareTypeGuid = hardwareTypeGuid;
			this.supportsVibration = supportsVibration;
		}

		public bool supportsVibration { get; private set; }

		public void SetVibration(float leftMotorValue, float rightMotorValue)
		{
			SetVibration(0, leftMotorValue);
			SetVibration(1, rightMotorValue);
		}

		public void SetVibration(int motorIndex, float motorLevel)
		{
			if (!supportsVibration || motorIndex < 0 || motorIndex >= mMotors.Length)
				return;
			mMotors[motorIndex] = UnityEngine.Mathf.Clamp01(motorLevel);
		}

		public float GetVibration(int motorIndex)
		{
			return motorIndex >= 0 && motorIndex < mMotors.Length ? mMotors[motorIndex] : 0f;
		}
	}
}
