/*
 * Timeline clip asset for the animator control track. Each created playable gets a behaviour
 * cloned from template. ClipCaps.None declares no blending, looping or speed features.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using System;

[Serializable]
public class AnimatorControlClip : PlayableAsset, ITimelineClipAsset
{
    public AnimatorControlBehaviour template = new AnimatorControlBehaviour();

    public ClipCaps clipCaps { get { return ClipCaps.None; } }

    public override Playable CreatePlayable ( PlayableGraph graph, GameObject owner )
    {
        var playable = ScriptPlayable<AnimatorControlBehaviour>.Create( graph, template, 0 );
        return playable;
    }
}
