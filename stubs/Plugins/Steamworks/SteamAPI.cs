// Replacement of Steamworks.NET: SteamAPI, SteamClient, Packsize and DllCheck; Steam not running unless a test starts it.
namespace Steamworks
{
	public static class SteamAPI
	{
		/// <summary>A test's own call: Steam running, with this run launched through it as the given app, in the given language.</summary>
		public static void SetRunningForTest(AppId_t launchedApp, string gameLanguage)
		{
			SteamSession session = SteamSession.Get();
			session.running = true;
			session.launchedApp = launchedApp;
			session.gameLanguage = gameLanguage;
		}

		public static bool RestartAppIfNecessary(AppId_t unOwnAppID)
		{
			SteamSession session = SteamSession.Current;
			if (session != null && session.running && session.launchedApp.Equals(unOwnAppID))
				return false;
			UnityEngine.Debug.Log("[S_API] SteamAPI_RestartAppIfNecessary: not launched through Steam; Steam relaunches app " + unOwnAppID.m_AppId);
			return true;
		}

		public static bool Init()
		{
			SteamSession session = SteamSession.Current;
			if (session == null || !session.running)
				return false;
			session.initialised = true;
			return true;
		}

		public static void RunCallbacks()
		{
			SteamSession session = SteamSession.Initialised;
			if (session != null)
				session.RunCallbacks();
		}

		public static void Shutdown()
		{
			SteamSession session = SteamSession.Current;
			if (session != null)
				session.initialised = false;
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
