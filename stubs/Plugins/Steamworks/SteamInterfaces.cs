// Replacement of Steamworks.NET: SteamApps, SteamUser, SteamFriends, SteamUserStats and SteamRemoteStorage, with Steam not running.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamApps
	{
		static readonly HashSet<uint> s_InstalledForTest = new HashSet<uint>();

		public static bool BIsDlcInstalled(AppId_t appID)
		{
			return s_InstalledForTest.Contains(appID.m_AppId);
		}

		public static string GetCurrentGameLanguage()
		{
			return string.Empty;
		}
	}

	public static class SteamUser
	{
		public static bool BLoggedOn()
		{
			return false;
		}
	}

	public static class SteamFriends
	{
		public static bool SetRichPresence(string pchKey, string pchValue)
		{
			return false;
		}

		public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
		{
		}
	}

	public static class SteamUserStats
	{
		public static bool RequestCurrentStats()
		{
			return false;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			return false;
		}

		public static bool SetAchievement(string pchName)
		{
			return false;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			return false;
		}

		public static bool SetStat(string pchName, int nData)
		{
			return false;
		}

		public static bool StoreStats()
		{
			return false;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			return false;
		}
	}

	public static class SteamRemoteStorage
	{
		public static bool FileExists(string pchFile)
		{
			return false;
		}

		public static int GetFileSize(string pchFile)
		{
			return 0;
		}

		public static bool FileDelete(string pchFile)
		{
			return false;
		}

		public static SteamAPICall_t FileWriteAsync(string pchFile, byte[] pvData, uint cubData)
		{
			return SteamAPICall_t.Invalid;
		}

		public static SteamAPICall_t FileReadAsync(string pchFile, uint nOffset, uint cubToRead)
		{
			return SteamAPICall_t.Invalid;
		}

		public static bool FileReadAsyncComplete(SteamAPICall_t hReadCall, byte[] pvBuffer, uint cubToRead)
		{
			return false;
		}
	}
}
