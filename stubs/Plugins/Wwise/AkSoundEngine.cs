// Replacement of Wwise: AkSoundEngine, with no sound device: it records what is posted and set.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public enum AkActionOnEventType
{
	AkActionOnEventType_Stop = 0,
	AkActionOnEventType_Pause = 1,
	AkActionOnEventType_Resume = 2,
	AkActionOnEventType_Break = 3,
	AkActionOnEventType_ReleaseEnvelope = 4
}

public class AkPostedEvent
{
	public uint playingID;
	public uint eventID;
	public string eventName;
	public GameObject gameObject;
	public uint callbackFlags;
	public AkCallbackManager.EventCallback callback;
	public object cookie;
	public int frame;
	public bool stopped;
	public bool ended;

	public bool isPlaying
	{
		get { return !stopped && !ended; }
	}
}

public static class AkSoundEngine
{
	public const uint AK_INVALID_PLAYING_ID = 0;
	public const uint AK_INVALID_UNIQUE_ID = 0;
	public const ulong AK_INVALID_GAME_OBJECT = ulong.MaxValue;
	public const uint AK_DEFAULT_POOL_ID = uint.MaxValue;

	static readonly List<AkPostedEvent> s_Posted = new List<AkPostedEvent>();
	static readonly Dictionary<uint, string> s_Names = new Dictionary<uint, string>();
	static readonly Dictionary<uint, uint> s_States = new Dictionary<uint, uint>();
	static readonly Dictionary<ulong, Dictionary<uint, uint>> s_Switches = new Dictionary<ulong, Dictionary<uint, uint>>();
	static readonly Dictionary<uint, float> s_GlobalRTPC = new Dictionary<uint, float>();
	static readonly Dictionary<ulong, Dictionary<uint, float>> s_ObjectRTPC = new Dictionary<ulong, Dictionary<uint, float>>();
	static readonly Dictionary<string, uint> s_Banks = new Dictionary<string, uint>();
	static readonly HashSet<ulong> s_Registered = new HashSet<ulong>();
	static readonly Dictionary<ulong, Vector3> s_Positions = new Dictionary<ulong, Vector3>();
	static readonly List<KeyValuePair<int, Action>> s_Pending = new List<KeyValuePair<int, Action>>();
	static uint s_NextPlayingID = 1;
	static bool s_IdTablesRead;
	static AkFramePump s_Pump;

	public static bool IsSuspended { get; private set; }
	public static int RenderCount { get; private set; }

	public static IList<AkPostedEvent> PostedEvents
	{
		get { return s_Posted.AsReadOnly(); }
	}

	public static IDictionary<uint, uint> States
	{
		get { return s_States; }
	}

	public static uint GetIDFromString(string in_pszString)
	{
		if (string.IsNullOrEmpty(in_pszString))
			return AK_INVALID_UNIQUE_ID;
		uint hash = 2166136261u;
		foreach (byte b in Encoding.UTF8.GetBytes(in_pszString.ToLowerInvariant()))
		{
			hash *= 16777619u;
			hash ^= b;
		}
		s_Names[hash] = in_pszString;
		return hash;
	}

	public static string GetNameFromID(uint id)
	{
		string name;
		if (!s_Names.TryGetValue(id, out name) && !s_IdTablesRead)
		{
			ReadIdTables();
			s_Names.TryGetValue(id, out name);
		}
		return name;
	}

	static void ReadIdTables()
	{
		s_IdTablesRead = true;
		foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
		{
			Type[] types;
			try
			{
				types = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException e)
			{
				types = Array.FindAll(e.Types, t => t != null);
			}
			foreach (Type type in types)
			{
				if (type.Namespace != "AK" || type.IsNested)
					continue;
				ReadIdTable(type);
			}
		}
	}

	static void ReadIdTable(Type table)
	{
		foreach (FieldInfo field in table.GetFields(BindingFlags.Public | BindingFlags.Static))
		{
			if (field.FieldType != typeof(uint))
				continue;
			uint id = (uint)field.GetValue(null);
			if (!s_Names.ContainsKey(id))
				s_Names[id] = field.Name == "GROUP" ? table.Name : field.Name;
		}
		foreach (Type nested in table.GetNestedTypes(BindingFlags.Public))
			ReadIdTable(nested);
	}

	public static ulong GetAkGameObjectID(GameObject gameObject)
	{
		return gameObject == null ? AK_INVALID_GAME_OBJECT : (ulong)(uint)gameObject.GetInstanceID();
	}

	public static uint PostEvent(uint in_eventID, GameObject in_gameObjectID)
	{
		return PostEvent(in_eventID, in_gameObjectID, 0u, null, null);
	}

	public static uint PostEvent(uint in_eventID, GameObject in_gameObjectID, uint in_uFlags, AkCallbackManager.EventCallback in_pfnCallback, object in_pCookie)
	{
		if (in_eventID == AK_INVALID_UNIQUE_ID)
			return AK_INVALID_PLAYING_ID;
		EnsurePump();
		AkPostedEvent posted = new AkPostedEvent
		{
			playingID = s_NextPlayingID++,
			eventID = in_eventID,
			eventName = GetNameFromID(in_eventID),
			gameObject = in_gameObjectID,
			callbackFlags = in_uFlags,
			callback = in_pfnCallback,
			cookie = in_pCookie,
			frame = Time.frameCount
		};
		s_Posted.Add(posted);
		Schedule(() => EndEvent(posted));
		return posted.playingID;
	}

	public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID)
	{
		return PostEvent(GetIDFromString(in_pszEventName), in_gameObjectID, 0u, null, null);
	}

	public static uint PostEvent(string in_pszEventName, GameObject in_gameObjectID, uint in_uFlags, AkCallbackManager.EventCallback in_pfnCallback, object in_pCookie)
	{
		return PostEvent(GetIDFromString(in_pszEventName), in_gameObjectID, in_uFlags, in_pfnCallback, in_pCookie);
	}

	static void EndEvent(AkPostedEvent posted)
	{
		if (posted.ended)
			return;
		posted.ended = true;
		if (posted.callback != null && (posted.callbackFlags & (uint)AkCallbackType.AK_EndOfEvent) != 0)
		{
			AkEventCallbackInfo info = new AkEventCallbackInfo
			{
				gameObjID = GetAkGameObjectID(posted.gameObject),
				playingID = posted.playingID,
				eventID = posted.eventID
			};
			posted.callback(posted.cookie, AkCallbackType.AK_EndOfEvent, info);
		}
	}

	public static List<AkPostedEvent> GetPostedEvents(string eventName)
	{
		uint id = GetIDFromString(eventName);
		return s_Posted.FindAll(p => p.eventID == id);
	}

	public static AKRESULT ExecuteActionOnEvent(uint in_eventID, AkActionOnEventType in_ActionType, GameObject in_gameObjectID)
	{
		if (in_ActionType != AkActionOnEventType.AkActionOnEventType_Stop && in_ActionType != AkActionOnEventType.AkActionOnEventType_Break)
			return AKRESULT.AK_Success;
		foreach (AkPostedEvent posted in s_Posted)
		{
			if (posted.eventID == in_eventID && posted.isPlaying && (in_gameObjectID == null || posted.gameObject == in_gameObjectID))
				posted.stopped = true;
		}
		return AKRESULT.AK_Success;
	}

	public static AKRESULT SetState(uint in_stateGroup, uint in_state)
	{
		EnsurePump();
		s_States[in_stateGroup] = in_state;
		return AKRESULT.AK_Success;
	}

	public static uint GetState(uint in_stateGroup)
	{
		uint state;
		return s_States.TryGetValue(in_stateGroup, out state) ? state : AK_INVALID_UNIQUE_ID;
	}

	public static uint GetState(string in_pszStateGroup)
	{
		return GetState(GetIDFromString(in_pszStateGroup));
	}

	public static AKRESULT SetSwitch(uint in_switchGroup, uint in_switchState, GameObject in_gameObjectID)
	{
		EnsurePump();
		ulong key = GetAkGameObjectID(in_gameObjectID);
		Dictionary<uint, uint> switches;
		if (!s_Switches.TryGetValue(key, out switches))
			s_Switches[key] = switches = new Dictionary<uint, uint>();
		switches[in_switchGroup] = in_switchState;
		return AKRESULT.AK_Success;
	}

	public static uint GetSwitch(uint in_switchGroup, GameObject in_gameObjectID)
	{
		Dictionary<uint, uint> switches;
		uint value;
		if (s_Switches.TryGetValue(GetAkGameObjectID(in_gameObjectID), out switches) && switches.TryGetValue(in_switchGroup, out value))
			return value;
		return AK_INVALID_UNIQUE_ID;
	}

	public static uint GetSwitch(string in_pszSwitchGroup, GameObject in_gameObjectID)
	{
		return GetSwitch(GetIDFromString(in_pszSwitchGroup), in_gameObjectID);
	}

	public static AKRESULT SetRTPCValue(uint in_rtpcID, float in_value)
	{
		EnsurePump();
		s_GlobalRTPC[in_rtpcID] = in_value;
		return AKRESULT.AK_Success;
	}

	public static AKRESULT SetRTPCValue(uint in_rtpcID, float in_value, GameObject in_gameObjectID)
	{
		if (in_gameObjectID == null)
			return SetRTPCValue(in_rtpcID, in_value);
		EnsurePump();
		ulong key = GetAkGameObjectID(in_gameObjectID);
		Dictionary<uint, float> values;
		if (!s_ObjectRTPC.TryGetValue(key, out values))
			s_ObjectRTPC[key] = values = new Dictionary<uint, float>();
		values[in_rtpcID] = in_value;
		return AKRESULT.AK_Success;
	}

	public static float GetRTPCValue(uint in_rtpcID, GameObject in_gameObjectID)
	{
		Dictionary<uint, float> values;
		float value;
		if (in_gameObjectID != null && s_ObjectRTPC.TryGetValue(GetAkGameObjectID(in_gameObjectID), out values) && values.TryGetValue(in_rtpcID, out value))
			return value;
		return s_GlobalRTPC.TryGetValue(in_rtpcID, out value) ? value : 0f;
	}

	public static float GetRTPCValue(string in_pszRtpcName, GameObject in_gameObjectID)
	{
		return GetRTPCValue(GetIDFromString(in_pszRtpcName), in_gameObjectID);
	}

	public static AKRESULT ResetRTPCValue(uint in_rtpcID, GameObject in_gameObjectID)
	{
		Dictionary<uint, float> values;
		if (in_gameObjectID == null)
			s_GlobalRTPC.Remove(in_rtpcID);
		else if (s_ObjectRTPC.TryGetValue(GetAkGameObjectID(in_gameObjectID), out values))
			values.Remove(in_rtpcID);
		return AKRESULT.AK_Success;
	}

	public static AKRESULT LoadBank(string in_pszString, uint in_memPoolId, out uint out_bankID)
	{
		EnsurePump();
		out_bankID = GetIDFromString(in_pszString);
		if (s_Banks.ContainsKey(in_pszString))
			return AKRESULT.AK_BankAlreadyLoaded;
		s_Banks[in_pszString] = out_bankID;
		return AKRESULT.AK_Success;
	}

	public static AKRESULT LoadBank(string in_pszString, uint in_memPoolId, AkCallbackManager.BankCallback in_pfnBankCallback, object in_pCookie, out uint out_bankID)
	{
		uint bankID = GetIDFromString(in_pszString);
		out_bankID = bankID;
		EnsurePump();
		Schedule(() =>
		{
			uint id;
			AKRESULT result = LoadBank(in_pszString, in_memPoolId, out id);
			if (in_pfnBankCallback != null)
				in_pfnBankCallback(bankID, IntPtr.Zero, result, in_memPoolId, in_pCookie);
		});
		return AKRESULT.AK_Success;
	}

	public static AKRESULT UnloadBank(string in_pszString, IntPtr in_pInMemoryBankPtr)
	{
		return s_Banks.Remove(in_pszString) ? AKRESULT.AK_Success : AKRESULT.AK_Fail;
	}

	public static AKRESULT UnloadBank(string in_pszString, IntPtr in_pInMemoryBankPtr, AkCallbackManager.BankCallback in_pfnBankCallback, object in_pCookie)
	{
		uint bankID = GetIDFromString(in_pszString);
		EnsurePump();
		Schedule(() =>
		{
			AKRESULT result = UnloadBank(in_pszString, in_pInMemoryBankPtr);
			if (in_pfnBankCallback != null)
				in_pfnBankCallback(bankID, IntPtr.Zero, result, AK_DEFAULT_POOL_ID, in_pCookie);
		});
		return AKRESULT.AK_Success;
	}

	public static bool IsBankLoaded(string in_pszString)
	{
		return s_Banks.ContainsKey(in_pszString);
	}

	public static AKRESULT RegisterGameObj(GameObject in_gameObjectID)
	{
		s_Registered.Add(GetAkGameObjectID(in_gameObjectID));
		return AKRESULT.AK_Success;
	}

	public static AKRESULT RegisterGameObj(GameObject in_gameObjectID, string in_pszObjName)
	{
		return RegisterGameObj(in_gameObjectID);
	}

	public static AKRESULT UnregisterGameObj(GameObject in_gameObjectID)
	{
		ulong key = GetAkGameObjectID(in_gameObjectID);
		s_Registered.Remove(key);
		s_Positions.Remove(key);
		return AKRESULT.AK_Success;
	}

	public static AKRESULT SetObjectPosition(GameObject in_gameObjectID, Vector3 position, Vector3 forward, Vector3 up)
	{
		s_Positions[GetAkGameObjectID(in_gameObjectID)] = position;
		return AKRESULT.AK_Success;
	}

	public static AKRESULT SetObjectPosition(GameObject in_gameObjectID, Transform transform)
	{
		return SetObjectPosition(in_gameObjectID, transform.position, transform.forward, transform.up);
	}

	public static void ClearRecords()
	{
		s_Posted.Clear();
		s_States.Clear();
		s_Switches.Clear();
		s_GlobalRTPC.Clear();
		s_ObjectRTPC.Clear();
		s_Banks.Clear();
		s_Registered.Clear();
		s_Positions.Clear();
		s_Pending.Clear();
		s_NextPlayingID = 1;
		IsSuspended = false;
		RenderCount = 0;
		AkBankManager.Reset();
	}

	static void Schedule(Action action)
	{
		s_Pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
	}

	static void EnsurePump()
	{
		if (s_Pump != null && s_Pump.createdFrame <= Time.frameCount)
			return;
		if (!ReferenceEquals(s_Pump, null))
		{
			s_Pump = null;
			ClearRecords();
		}
		GameObject go = new GameObject("AkSoundEngine");
		go.hideFlags = HideFlags.HideAndDontSave;
		UnityEngine.Object.DontDestroyOnLoad(go);
		s_Pump = go.AddComponent<AkFramePump>();
		s_Pump.createdFrame = Time.frameCount;
	}

	internal static void OnFrame()
	{
		if (IsSuspended)
			return;
		foreach (KeyValuePair<int, Action> pending in s_Pending.ToArray())
		{
			if (pending.Key >= Time.frameCount)
				continue;
			s_Pending.Remove(pending);
			pending.Value();
		}
	}

	internal static void OnPumpDestroyed(AkFramePump pump)
	{
		if (!ReferenceEquals(s_Pump, pump))
			return;
		s_Pump = null;
		ClearRecords();
	}
}

internal class AkFramePump : MonoBehaviour
{
	internal int createdFrame;

	void Update()
	{
		AkSoundEngine.OnFrame();
	}

	void OnDestroy()
	{
		AkSoundEngine.OnPumpDestroyed(this);
	}
}
