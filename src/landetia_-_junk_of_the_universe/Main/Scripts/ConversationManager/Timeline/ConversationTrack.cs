/*
 * Timeline track of ConversationClips bound to an ActorControllerManager. Its mixer is a
 * ConversationMixerBehaviour with one input per clip, and the binding reaches the mixer as
 * playerData.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(1.0f,0.0f,1.0f)]
[TrackClipType(typeof(ConversationClip))]
[TrackBindingType(typeof(ActorControllerManager))]
public class ConversationTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        var mixer = ScriptPlayable<ConversationMixerBehaviour>.Create(graph, inputCount);

        return mixer;
    }
}
