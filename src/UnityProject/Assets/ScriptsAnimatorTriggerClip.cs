/*
 * Timeline clip whose playable is created from the serialized template, so each clip carries its
 * own trigger parameter ID; ClipCaps.None declares no blending or looping capabilities.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class AnimatorTriggerClip : PlayableAsset, ITimelineClipAsset
{
    public AnimatorTriggerBehaviour template = new AnimatorTriggerBehaviour();

    public ClipCaps clipCaps
    {
        get { return ClipCaps.None; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<AnimatorTriggerBehaviour>.Create(graph, template);
        return playable;
    }
}
