/*
 * Tracks which input device each player slot uses: a joystick id, the keyboard, or nothing.
 * Initialize must run first, because the five GenericBinding slots start out null. Every
 * per-player method treats PlayerType.Max as no player and returns false or does nothing, while
 * any other value indexes the array directly. The Bind calls only claim an unbound slot, so a slot
 * must be cleared with ClearBinding before it can be rebound.
 */
using System.Collections.Generic;

public class GenericPlayerBindings
{
	public class GenericBinding
	{
		public bool m_keyboardAssigned;

		/// <summary>
		/// -1 marks no joystick; any id of 0 or more counts as bound.
		/// </summary>
		public int m_joystickId = -1;

		public bool IsBound()
		{
			return m_joystickId > -1 || m_keyboardAssigned;
		}
	}

	private GenericBinding[] m_bindings = new GenericBinding[5];

	public void Initialize()
	{
		for (int i = 0; i < m_bindings.Length; i++)
		{
			m_bindings[i] = new GenericBinding();
		}
	}

	public bool IsBound(PlayerType player)
	{
		if (player == PlayerType.Max)
		{
			return false;
		}
		return m_bindings[(int)player].IsBound();
	}

	public bool IsBoundToKeyboard(PlayerType player)
	{
		if (player == PlayerType.Max)
		{
			return false;
		}
		return m_bindings[(int)player].m_keyboardAssigned;
	}

	public bool IsBoundToJoystick(PlayerType player)
	{
		if (player == PlayerType.Max)
		{
			return false;
		}
		return m_bindings[(int)player].m_joystickId > -1;
	}

	public List<PlayerType> GetBoundPlayers(int joystickId)
	{
		List<PlayerType> list = new List<PlayerType>();
		for (int i = 0; i < m_bindings.Length; i++)
		{
			// A negative joystickId matches nothing and gives an empty list, while one joystick
			// can map to several players.
			if (joystickId > -1 && m_bindings[i].m_joystickId == joystickId)
			{
				list.Add((PlayerType)i);
			}
		}
		return list;
	}

	public PlayerType GetKeyboardBinding()
	{
		for (int i = 0; i < m_bindings.Length; i++)
		{
			if (m_bindings[i].m_keyboardAssigned)
			{
				// Returns the first keyboard slot found; PlayerType.Max means none.
				return (PlayerType)i;
			}
		}
		return PlayerType.Max;
	}

	public bool BindJoystick(PlayerType player, int joystickId)
	{
		if (player == PlayerType.Max)
		{
			return false;
		}
		if (!m_bindings[(int)player].IsBound())
		{
			m_bindings[(int)player].m_joystickId = joystickId;
			return true;
		}
		return false;
	}

	public bool BindKeyboard(PlayerType player)
	{
		if (player == PlayerType.Max)
		{
			return false;
		}
		if (!m_bindings[(int)player].IsBound())
		{
			m_bindings[(int)player].m_keyboardAssigned = true;
			return true;
		}
		return false;
	}

	public bool BindKeyboardAndJoystick(PlayerType player, int joystickId)
	{
		return true;
	}

	public void ClearBinding(PlayerType player)
	{
		if (player != PlayerType.Max)
		{
			m_bindings[(int)player].m_joystickId = -1;
			m_bindings[(int)player].m_keyboardAssigned = false;
		}
	}
}
