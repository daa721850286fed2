/*
 * Per-clip data; the mixer reads parameterId as the trigger to fire.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[Serializable]
public class AnimatorTriggerBehaviour : PlayableBehaviour
{
    public Animator refField;
    public int parameterId;

    public override void OnPlayableCreate(Playable playable) { }
}
