// Replacement of Rewired: ControllerStatusChangedEventArgs, sent when a controller connects or disconnects.
using System;

namespace Rewired
{
	public class ControllerStatusChangedEventArgs : EventArgs
	{
		public ControllerStatusChangedEventArgs(Controller controller)
		{
			this.controller = controller;
			name = controller.name;
			controllerId = controller.id;
			controllerType = controller.type;
		}

		public string name { get; private set; }

		public int controllerId { get; private set; }

		public ControllerType controllerType { get; private set; }

		public Controller controller { get; private set; }
	}
}
