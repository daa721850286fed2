/// <summary>
/// User-cue event carrying the cue name as a StringHash, with check and wait nodes that react only
/// when that hash equals their UserCueHash parameter.
/// </summary>
public class AudioMusicSyncUserCueEvent : EventParams
{
    /// <summary>
    /// Overwritten by AudioCallbackHandler from the cue name before each dispatch.
    /// </summary>
    public StringHash UserCueHash = new StringHash();
}

[ParadoxNotion.Design.Name("Check Audio Music Sync User Cue Event")]
[ParadoxNotion.Design.Category("Jalretra/Events/Check")]
public class CheckAudioMusicSyncUserCueEvent : CheckEventDispatcherEvent<AudioMusicSyncUserCueEvent>
{
    public NodeCanvas.Framework.BBParameter<StringHash> UserCueHash;

    protected override string OnInit()
    {
        base.OnInit();
        // Runs OnAfterDeserialize on the parameter's hash before any comparison is made.
        UserCueHash.value.OnAfterDeserialize();
        return null;
    }

    protected override void OnEvent(AudioMusicSyncUserCueEvent eventParams)
    {
        // Other cues are dropped, so the base handling sees only the configured cue.
        if (UserCueHash.value == eventParams.UserCueHash)
            base.OnEvent(eventParams);
    }
}

[ParadoxNotion.Design.Name("Wait For Audio Music Sync User Cue Event")]
[ParadoxNotion.Design.Category("Jalretra/Events/Wait")]
public class WaitForAudioMusicSyncUserCueEvent : WaitForEventDispatcherEvent<AudioMusicSyncUserCueEvent>
{
    public NodeCanvas.Framework.BBParameter<StringHash> UserCueHash;

    protected override string OnInit()
    {
        base.OnInit();
        UserCueHash.value.OnAfterDeserialize();
        return null;
    }

    /// <summary>
    /// Same filter as the check node.
    /// </summary>
    protected override void OnEvent(AudioMusicSyncUserCueEvent eventParams)
    {
        if (UserCueHash.value == eventParams.UserCueHash)
            base.OnEvent(eventParams);
    }
}
