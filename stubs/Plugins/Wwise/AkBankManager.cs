// Replacement of Wwise: AkBankManager, the reference-counted bank loader of the Unity integration.
using System.Collections.Generic;

public static class AkBankManager
{
	static readonly Dictionary<string, int> s_RefCounts = new Dictionary<string, int>();

	public static void LoadBank(string name, bool decodeBank, bool saveDecodedBank)
	{
		if (AddRef(name))
		{
			uint bankID;
			AkSoundEngine.LoadBank(name, AkSoundEngine.AK_DEFAULT_POOL_ID, out bankID);
		}
	}

	public static void LoadBankAsync(string name, AkCallbackManager.BankCallback callback = null)
	{
		if (AddRef(name))
		{
			uint bankID;
			AkSoundEngine.LoadBank(name, AkSoundEngine.AK_DEFAULT_POOL_ID, callback, null, out bankID);
		}
		else if (callback != null)
			callback(AkSoundEngine.GetIDFromString(name), System.IntPtr.Zero, AKRESULT.AK_Success, AkSoundEngine.AK_DEFAULT_POOL_ID, null);
	}

	public static void UnloadBank(string name)
	{
		int count;
		if (!s_RefCounts.TryGetValue(name, out count))
			return;
		if (count > 1)
		{
			s_RefCounts[name] = count - 1;
			return;
		}
		s_RefCounts.Remove(name);
		AkSoundEngine.UnloadBank(name, System.IntPtr.Zero, null, null);
	}

	static bool AddRef(string name)
	{
		int count;
		s_RefCounts.TryGetValue(name, out count);
		s_RefCounts[name] = count + 1;
		return count == 0;
	}

	internal static void Reset()
	{
		s_RefCounts.Clear();
	}
}
