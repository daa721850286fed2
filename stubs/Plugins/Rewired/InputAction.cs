// Replacement of Rewired: InputAction, InputCategory, InputMapCategory and InputLayout, the mapping data.
namespace Rewired
{
	public enum InputActionType
	{
		Axis = 0,
		Button = 1
	}

	public class InputAction
	{
		public InputAction(int id, string name, InputActionType type)
		{
			this.id = id;
			this.name = name;
			this.type = type;
		}

		public int id { get; private set; }

		public string name { get; private set; }

		public InputActionType type { get; private set; }
	}

	public class InputCategory
	{
		public InputCategory(int id, string name, string descriptiveName)
		{
			this.id = id;
			this.name = name;
			this.descriptiveName = descriptiveName;
		}

		public int id { get; private set; }

		public string name { get; private set; }

		public string descriptiveName { get; private set; }
	}

	public class InputMapCategory : InputCategory
	{
		public InputMapCategory(int id, string name, string descriptiveName) : base(id, name, descriptiveName)
		{
		}
	}

	public class InputLayout : InputCategory
	{
		public InputLayout(int id, string name, string descriptiveName) : base(id, name, descriptiveName)
		{
		}
	}
}
