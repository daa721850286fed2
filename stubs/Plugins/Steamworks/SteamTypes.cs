// Replacement of Steamworks.NET: the ids, results and callback structs the game uses.
using System;
using System.Text;

namespace Steamworks
{
	public enum EResult
	{
		k_EResultOK = 1,
		k_EResultFail = 2,
		k_EResultNoConnection = 3,
		k_EResultFileNotFound = 9,
		k_EResultTimeout = 16
	}

	public enum EOverlayToStoreFlag
	{
		k_EOverlayToStoreFlag_None = 0,
		k_EOverlayToStoreFlag_AddToCart = 1,
		k_EOverlayToStoreFlag_AddToCartAndShow = 2
	}

	public delegate void SteamAPIWarningMessageHook_t(int nSeverity, StringBuilder pchDebugText);

	public struct AppId_t : IEquatable<AppId_t>
	{
		public static readonly AppId_t Invalid = new AppId_t(0u);

		public uint m_AppId;

		public AppId_t(uint value)
		{
			m_AppId = value;
		}

		public bool Equals(AppId_t other)
		{
			return m_AppId == other.m_AppId;
		}

		public override bool Equals(object other)
		{
			return other is AppId_t && Equals((AppId_t)other);
		}

		public override int GetHashCode()
		{
			return m_AppId.GetHashCode();
		}

		public override string ToString()
		{
			return m_AppId.ToString();
		}
	}

	public struct CSteamID : IEquatable<CSteamID>
	{
		public ulong m_SteamID;

		public bool Equals(CSteamID other)
		{
			return m_SteamID == other.m_SteamID;
		}

		public override bool Equals(object other)
		{
			return other is CSteamID && Equals((CSteamID)other);
		}

		public override int GetHashCode()
		{
			return m_SteamID.GetHashCode();
		}
	}

	public struct SteamAPICall_t : IEquatable<SteamAPICall_t>
	{
		public static readonly SteamAPICall_t Invalid = new SteamAPICall_t(0x0ul);

		public ulong m_SteamAPICall;

		public SteamAPICall_t(ulong value)
		{
			m_SteamAPICall = value;
		}

		public bool Equals(SteamAPICall_t other)
		{
			return m_SteamAPICall == other.m_SteamAPICall;
		}

		public override bool Equals(object other)
		{
			return other is SteamAPICall_t && Equals((SteamAPICall_t)other);
		}

		public override int GetHashCode()
		{
			return m_SteamAPICall.GetHashCode();
		}

		public static bool operator ==(SteamAPICall_t x, SteamAPICall_t y)
		{
			return x.m_SteamAPICall == y.m_SteamAPICall;
		}

		public static bool operator !=(SteamAPICall_t x, SteamAPICall_t y)
		{
			return x.m_SteamAPICall != y.m_SteamAPICall;
		}
	}

	public struct UserStatsReceived_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
		public CSteamID m_steamIDUser;
	}

	public struct UserStatsStored_t
	{
		public ulong m_nGameID;
		public EResult m_eResult;
	}

	public struct UserAchievementStored_t
	{
		public ulong m_nGameID;
		public bool m_bGroupAchievement;
		public string m_rgchAchievementName;
		public uint m_nCurProgress;
		public uint m_nMaxProgress;
	}

	public struct GameOverlayActivated_t
	{
		public byte m_bActive;
	}

	public struct RemoteStorageFileWriteAsyncComplete_t
	{
		public EResult m_eResult;
	}

	public struct RemoteStorageFileReadAsyncComplete_t
	{
		public SteamAPICall_t m_hFileReadAsync;
		public EResult m_eResult;
		public uint m_nOffset;
		public uint m_cubRead;
	}
}
