/*
 * Turns Wwise callback messages into EventDispatcher events. Markers and user cues carry the label
 * or cue name in a StringHash, bars and beats carry nothing, and other callback types are ignored.
 * The marker and user cue events are single instances reused on every callback, so each dispatch
 * overwrites the previous values.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioCallbackHandler
{
    public int CallbackFlags = 0;

    private AudioMarkerEvent        mAudioMarkerEvent           = new AudioMarkerEvent();
    private AudioMusicSyncUserCueEvent    mAudioMusicSyncUserCueEvent      = new AudioMusicSyncUserCueEvent();

    public void AudioEventCallback(AkEventCallbackMsg callbackMsg)
    {
        AkCallbackType callback = callbackMsg.type;
        switch (callback)
        {
            case AkCallbackType.AK_Marker:
                AkMarkerCallbackInfo markerInfo = callbackMsg.info as AkMarkerCallbackInfo;
                mAudioMarkerEvent.MarkerHash.HashString = markerInfo.strLabel;
                EventDispatcher<AudioMarkerEvent>.Dispatch(mAudioMarkerEvent);
                break;

            // The following events are rarely listened to, and should not be subscribed to unless necessary.
            case AkCallbackType.AK_MusicSyncBar:
                // No payload: listeners learn only that a bar has passed.
                EventDispatcher<AudioMusicSyncBarEvent>.Dispatch();
                break;

            case AkCallbackType.AK_MusicSyncBeat:
                EventDispatcher<AudioMusicSyncBeatEvent>.Dispatch();
                break;

            case AkCallbackType.AK_MusicSyncUserCue:
                AkMusicSyncCallbackInfo userCueInfo = callbackMsg.info as AkMusicSyncCallbackInfo;
                // Same reuse pattern as the marker event, keyed by the cue name.
                mAudioMusicSyncUserCueEvent.UserCueHash.HashString = userCueInfo.userCueName;
                EventDispatcher<AudioMusicSyncUserCueEvent>.Dispatch(mAudioMusicSyncUserCueEvent);
                break;
        }
    }
}
