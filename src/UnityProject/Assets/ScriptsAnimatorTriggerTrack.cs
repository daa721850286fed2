/*
 * Timeline track that binds an Animator, accepts AnimatorTriggerClips and feeds all of them into
 * one AnimatorTriggerMixerBehaviour.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(0.1273789f, 0.9117647f, 0.1327884f)]
[TrackClipType(typeof(AnimatorTriggerClip))]
[TrackBindingType(typeof(Animator))]
public class AnimatorTriggerTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        return ScriptPlayable<AnimatorTriggerMixerBehaviour>.Create(graph, inputCount);
    }
}
