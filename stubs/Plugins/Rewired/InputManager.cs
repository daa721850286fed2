// Replacement of Rewired: InputManager, the scene object holding the input configuration (user data and data files).
using Rewired.Data;
using UnityEngine;

namespace Rewired
{
	public class InputManager : MonoBehaviour
	{
		[SerializeField]
		UserData _userData = new UserData();

		[SerializeField]
		ControllerDataFiles _dataFiles = new ControllerDataFiles();

		public UserData userData
		{
			get { return _userData; }
			set { _userData = value; }
		}

		public ControllerDataFiles dataFiles
		{
			get { return _dataFiles; }
			set { _dataFiles = value; }
		}

		void Awake()
		{
			ReInput.UseInputManager(this);
		}
	}
}
