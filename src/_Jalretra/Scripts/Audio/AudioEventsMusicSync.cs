/// <summary>
/// Payload-free bar and beat events, dispatched by AudioCallbackHandler on Wwise music-sync
/// callbacks, each with a check node and a wait node.
/// </summary>
public class AudioMusicSyncBarEvent : EventParams { }

[ParadoxNotion.Design.Name("Check Music Sync Bar Event")]
[ParadoxNotion.Design.Category("Jalretra/Events/Check")]
public class CheckMusicSyncBarEvent : CheckEventDispatcherEvent<AudioMusicSyncBarEvent> { }

[ParadoxNotion.Design.Name("Wait For Music Sync Bar Event")]
[ParadoxNotion.Design.Category("Jalretra/Events/Wait")]
public class WaitForMusicSyncBar : WaitForEventDispatcherEvent<AudioMusicSyncBarEvent> { }


/// <summary>
/// Raised once per beat callback; like the bar event, it carries no data.
/// </summary>
public class AudioMusicSyncBeatEvent : EventParams { }

[ParadoxNotion.Design.Name("Check Music Sync Beat Event")]
[ParadoxNotion.Design.Category("Jalretra/Events/Check")]
public class CheckMusicSyncBeatEvent : CheckEventDispatcherEvent<AudioMusicSyncBeatEvent> { }

/// <summary>
/// Same pairing as the bar nodes, for beats.
/// </summary>
[ParadoxNotion.Design.Name("Wait For Music Sync Beat Event")]
[ParadoxNotion.Design.Category("Jalretra/Events/Wait")]
public class WaitForMusicSyncBeat : WaitForEventDispatcherEvent<AudioMusicSyncBeatEvent> { }
