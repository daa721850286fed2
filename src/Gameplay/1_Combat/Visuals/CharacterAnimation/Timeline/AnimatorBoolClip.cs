/*
 * Timeline clip asset for the animator bool track. Each created playable gets a behaviour cloned
 * from template. ClipCaps.None declares no blending, looping or speed features.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

using System;

[Serializable]
public class AnimatorBoolClip : PlayableAsset, ITimelineClipAsset
{
    public AnimatorBoolBehaviour template = new AnimatorBoolBehaviour();

    public ClipCaps clipCaps { get { return ClipCaps.None; } }

    public override Playable CreatePlayable ( PlayableGraph graph, GameObject owner )
    {
        var playable = ScriptPlayable<AnimatorBoolBehaviour>.Create( graph, template, 0 );
        return playable;
    }
}
