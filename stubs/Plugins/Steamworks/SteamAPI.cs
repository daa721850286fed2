// Replacement of Steamworks.NET: SteamAPI, SteamClient, Packsize and DllCheck, behaving as Steam not running.
namespace Steamworks
{
	public static class SteamAPI
	{
		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			UnityEngine.Debug.Log("[S_API] SteamAPI_RestartAppIfNecessary: not launched through Steam; Steam relaunches app " + unOwnAppID.m_AppId);
			return true;
		}

		public static bool Init()
		{
			return false;
		}

		public static void RunCallbacks()
		{
		}

		public static void Shutdown()
		{
		}
	}

	public static class SteamClient
	{
		public static void SetWarningMessageHook(SteamAPIWarningMessageHook_t pFunction)
		{
		}
	}

	public static class Packsize
	{
		public static bool Test()
		{
			return true;
		}
	}

	public static class DllCheck
	{
		public static bool Test()
		{
			return true;
		}
	}
}
