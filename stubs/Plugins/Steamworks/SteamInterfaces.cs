// Replacement of Steamworks.NET: SteamApps, SteamUser, SteamFriends, SteamUserStats and SteamRemoteStorage; they answer once Steam is running and initialised.
using System;
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamApps
	{
		public static bool BIsDlcInstalled(AppId_t appID)
		{
			SteamSession session = SteamSession.Current;
			return session != null && session.installedDlc.Contains(appID.m_AppId);
		}

		public static string GetCurrentGameLanguage()
		{
			SteamSession session = SteamSession.Initialised;
			return session != null ? session.gameLanguage : string.Empty;
		}

		public static void SetDlcInstalledForTest(AppId_t appID, bool installed)
		{
			if (installed)
				SteamSession.Get().installedDlc.Add(appID.m_AppId);
			else
				SteamSession.Get().installedDlc.Remove(appID.m_AppId);
		}
	}

	public static class SteamUser
	{
		public static bool BLoggedOn()
		{
			return SteamSession.Initialised != null;
		}
	}

	public static class SteamFriends
	{
		public static bool SetRichPresence(string pchKey, string pchValue)
		{
			SteamSession session = SteamSession.Initialised;
			if (session == null || string.IsNullOrEmpty(pchKey))
				return false;
			if (string.IsNullOrEmpty(pchValue))
				session.richPresence.Remove(pchKey);
			else
				session.richPresence[pchKey] = pchValue;
			return true;
		}

		/// <summary>A test's own look at what this run shows its friends under a key (empty when unset).</summary>
		public static string GetRichPresenceForTest(string pchKey)
		{
			SteamSession session = SteamSession.Current;
			string value;
			return session != null && session.richPresence.TryGetValue(pchKey, out value) ? value : string.Empty;
		}

		public static void ActivateGameOverlayToStore(AppId_t nAppID, EOverlayToStoreFlag eFlag)
		{
		}
	}

	public static class SteamUserStats
	{
		// Stats and achievements answer only once the current stats were requested.
		static SteamSession Stats()
		{
			SteamSession session = SteamSession.Initialised;
			return session != null && session.statsReceived ? session : null;
		}

		public static bool RequestCurrentStats()
		{
			SteamSession session = SteamSession.Initialised;
			if (session == null)
				return false;
			session.statsReceived = true;
			session.Post(new UserStatsReceived_t { m_nGameID = session.launchedApp.m_AppId, m_eResult = EResult.k_EResultOK });
			return true;
		}

		public static bool GetAchievement(string pchName, out bool pbAchieved)
		{
			pbAchieved = false;
			SteamSession session = Stats();
			if (session == null)
				return false;
			session.achievements.TryGetValue(pchName, out pbAchieved);
			return true;
		}

		public static bool SetAchievement(string pchName)
		{
			SteamSession session = Stats();
			if (session == null)
				return false;
			bool achieved;
			if (!session.achievements.TryGetValue(pchName, out achieved) || !achieved)
			{
				session.achievements[pchName] = true;
				session.unstoredAchievements.Add(pchName);
			}
			return true;
		}

		public static bool GetStat(string pchName, out int pData)
		{
			pData = 0;
			SteamSession session = Stats();
			if (session == null)
				return false;
			session.stats.TryGetValue(pchName, out pData);
			return true;
		}

		public static bool SetStat(string pchName, int nData)
		{
			SteamSession session = Stats();
			if (session == null)
				return false;
			session.stats[pchName] = nData;
			return true;
		}

		public static bool StoreStats()
		{
			SteamSession session = Stats();
			if (session == null)
				return false;
			ulong gameID = session.launchedApp.m_AppId;
			session.Post(new UserStatsStored_t { m_nGameID = gameID, m_eResult = EResult.k_EResultOK });
			foreach (string name in session.unstoredAchievements)
				session.Post(new UserAchievementStored_t { m_nGameID = gameID, m_rgchAchievementName = name });
			session.unstoredAchievements.Clear();
			return true;
		}

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			SteamSession session = Stats();
			if (session == null)
				return false;
			session.stats.Clear();
			if (bAchievementsToo)
			{
				session.achievements.Clear();
				session.unstoredAchievements.Clear();
			}
			return true;
		}
	}

	public static class SteamRemoteStorage
	{
		public static bool FileExists(string pchFile)
		{
			SteamSession session = SteamSession.Initialised;
			return session != null && session.files.ContainsKey(pchFile);
		}

		public static int GetFileSize(string pchFile)
		{
			SteamSession session = SteamSession.Initialised;
			byte[] data;
			return session != null && session.files.TryGetValue(pchFile, out data) ? data.Length : 0;
		}

		public static bool FileDelete(string pchFile)
		{
			SteamSession session = SteamSession.Initialised;
			return session != null && session.files.Remove(pchFile);
		}

		public static SteamAPICall_t FileWriteAsync(string pchFile, byte[] pvData, uint cubData)
		{
			SteamSession session = SteamSession.Initialised;
			if (session == null || string.IsNullOrEmpty(pchFile) || pvData == null || cubData == 0 || cubData > pvData.Length)
				return SteamAPICall_t.Invalid;
			byte[] data = new byte[cubData];
			Array.Copy(pvData, data, cubData);
			session.files[pchFile] = data;
			SteamAPICall_t call = session.NextCall();
			session.PostResult(call, new RemoteStorageFileWriteAsyncComplete_t { m_eResult = EResult.k_EResultOK });
			return call;
		}

		public static SteamAPICall_t FileReadAsync(string pchFile, uint nOffset, uint cubToRead)
		{
			SteamSession session = SteamSession.Initialised;
			byte[] data;
			if (session == null || !session.files.TryGetValue(pchFile, out data) || (ulong)nOffset + cubToRead > (ulong)data.Length)
				return SteamAPICall_t.Invalid;
			byte[] read = new byte[cubToRead];
			Array.Copy(data, nOffset, read, 0, cubToRead);
			SteamAPICall_t call = session.NextCall();
			session.reads[call.m_SteamAPICall] = read;
			session.PostResult(call, new RemoteStorageFileReadAsyncComplete_t { m_hFileReadAsync = call, m_eResult = EResult.k_EResultOK, m_nOffset = nOffset, m_cubRead = cubToRead });
			return call;
		}

		public static bool FileReadAsyncComplete(SteamAPICall_t hReadCall, byte[] pvBuffer, uint cubToRead)
		{
			SteamSession session = SteamSession.Initialised;
			byte[] read;
			if (session == null || !session.reads.TryGetValue(hReadCall.m_SteamAPICall, out read) || cubToRead != read.Length || pvBuffer == null || pvBuffer.Length < cubToRead)
				return false;
			session.reads.Remove(hReadCall.m_SteamAPICall);
			Array.Copy(read, pvBuffer, cubToRead);
			return true;
		}
	}
}
