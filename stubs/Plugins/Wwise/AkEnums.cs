// Replacement of Wwise: AKRESULT, AkCallbackType and the callback info classes.
using UnityEngine;

public enum AKRESULT
{
	AK_NotImplemented = 0,
	AK_Success = 1,
	AK_Fail = 2,
	AK_PartialSuccess = 3,
	AK_NotCompatible = 4,
	AK_IDNotFound = 15,
	AK_InvalidParameter = 31,
	AK_BankAlreadyLoaded = 54
}

public enum AkCallbackType
{
	AK_EndOfEvent = 0x1,
	AK_EndOfDynamicSequenceItem = 0x2,
	AK_Marker = 0x4,
	AK_Duration = 0x8,
	AK_SpeakerVolumeMatrix = 0x10,
	AK_Starvation = 0x20,
	AK_MusicPlaylistSelect = 0x40,
	AK_MusicPlayStarted = 0x80,
	AK_MusicSyncBeat = 0x100,
	AK_MusicSyncBar = 0x200,
	AK_MusicSyncEntry = 0x400,
	AK_MusicSyncExit = 0x800,
	AK_MusicSyncGrid = 0x1000,
	AK_MusicSyncUserCue = 0x2000,
	AK_MusicSyncPoint = 0x4000,
	AK_MusicSyncAll = 0x7f00,
	AK_MIDIEvent = 0x10000,
	AK_CallbackBits = 0xfffff,
	AK_EnableGetSourcePlayPosition = 0x100000,
	AK_EnableGetMusicPlayPosition = 0x200000,
	AK_EnableGetSourceStreamBuffering = 0x400000,
	AK_Monitoring = 0x20000000,
	AK_Bank = 0x40000000
}

public class AkCallbackInfo
{
	public ulong gameObjID;
}

public class AkEventCallbackInfo : AkCallbackInfo
{
	public uint playingID;
	public uint eventID;
}

public class AkMarkerCallbackInfo : AkEventCallbackInfo
{
	public string strLabel;
}

public class AkMusicSyncCallbackInfo : AkCallbackInfo
{
	public string userCueName;
}

public class AkEventCallbackMsg
{
	public AkCallbackType type;
	public AkCallbackInfo info;
}

public static class AkCallbackManager
{
	public delegate void EventCallback(object in_cookie, AkCallbackType in_type, AkCallbackInfo in_info);

	public delegate void BankCallback(uint in_bankID, System.IntPtr in_InMemoryBankPtr, AKRESULT in_eLoadResult, uint in_memPoolId, object in_Cookie);
}
