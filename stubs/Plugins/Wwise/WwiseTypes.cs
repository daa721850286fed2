// Replacement of Wwise: AK.Wwise.BaseType, Event, State, Switch, RTPC, Bank and CallbackFlags.
using System;
using UnityEngine;

namespace AK.Wwise
{
	[Serializable]
	public abstract class BaseType
	{
		public int ID;
		[SerializeField]
		string m_Name;

		public uint Id
		{
			get { return (uint)ID; }
		}

		public string Name
		{
			get { return m_Name ?? AkSoundEngine.GetNameFromID(Id); }
			set
			{
				m_Name = value;
				ID = (int)AkSoundEngine.GetIDFromString(value);
			}
		}

		public virtual bool IsValid()
		{
			return Id != AkSoundEngine.AK_INVALID_UNIQUE_ID;
		}

		public override string ToString()
		{
			return Name ?? Id.ToString();
		}
	}

	[Serializable]
	public abstract class BaseGroupType : BaseType
	{
		public int groupID;
		[SerializeField]
		string m_GroupName;

		public uint GroupId
		{
			get { return (uint)groupID; }
		}

		public string GroupName
		{
			get { return m_GroupName ?? AkSoundEngine.GetNameFromID(GroupId); }
			set
			{
				m_GroupName = value;
				groupID = (int)AkSoundEngine.GetIDFromString(value);
			}
		}

		public override bool IsValid()
		{
			return base.IsValid() && GroupId != AkSoundEngine.AK_INVALID_UNIQUE_ID;
		}
	}

	[Serializable]
	public class Event : BaseType
	{
		public uint Post(GameObject gameObject)
		{
			if (!IsValid())
				return AkSoundEngine.AK_INVALID_PLAYING_ID;
			return AkSoundEngine.PostEvent(Id, gameObject);
		}

		public void Stop(GameObject gameObject)
		{
			if (IsValid())
				AkSoundEngine.ExecuteActionOnEvent(Id, AkActionOnEventType.AkActionOnEventType_Stop, gameObject);
		}

		public void Stop(GameObject gameObject, int transitionDuration)
		{
			Stop(gameObject);
		}
	}

	[Serializable]
	public class State : BaseGroupType
	{
		public void SetValue()
		{
			if (IsValid())
				AkSoundEngine.SetState(GroupId, Id);
		}
	}

	[Serializable]
	public class Switch : BaseGroupType
	{
		public void SetValue(GameObject gameObject)
		{
			if (IsValid())
				AkSoundEngine.SetSwitch(GroupId, Id, gameObject);
		}
	}

	[Serializable]
	public class RTPC : BaseType
	{
		public void SetValue(GameObject gameObject, float value)
		{
			if (IsValid())
				AkSoundEngine.SetRTPCValue(Id, value, gameObject);
		}

		public void SetGlobalValue(float value)
		{
			if (IsValid())
				AkSoundEngine.SetRTPCValue(Id, value);
		}

		public float GetValue(GameObject gameObject)
		{
			return AkSoundEngine.GetRTPCValue(Id, gameObject);
		}
	}

	[Serializable]
	public class Bank : BaseType
	{
		public void Load(bool decodeBank = false, bool saveDecodedBank = false)
		{
			if (IsValid())
				AkBankManager.LoadBank(Name, decodeBank, saveDecodedBank);
		}

		public void Unload()
		{
			if (IsValid())
				AkBankManager.UnloadBank(Name);
		}
	}
}
