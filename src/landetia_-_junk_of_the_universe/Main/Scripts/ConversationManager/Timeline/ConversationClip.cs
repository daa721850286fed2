/*
 * Timeline clip asset that creates a ConversationBehaviour playable from its inspector template,
 * so each clip holds its own text data and index. The blending and clip-in caps let overlapping
 * clips produce the input weights that the mixer compares.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

[Serializable]
public class ConversationClip : PlayableAsset, UnityEngine.Timeline.ITimelineClipAsset
{
    public ConversationBehaviour template = new ConversationBehaviour();

    public UnityEngine.Timeline.ClipCaps clipCaps
    {
        get { return UnityEngine.Timeline.ClipCaps.Blending | UnityEngine.Timeline.ClipCaps.ClipIn; }
    }

    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        ScriptPlayable<ConversationBehaviour> playable = ScriptPlayable<ConversationBehaviour>.Create(graph, template);
        return playable;
    }
}
