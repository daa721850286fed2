/*
 * Per-clip data for the animator bool track: the parameter hash to switch on.
 */
using UnityEngine;
using UnityEngine.Playables;

using System;

[Serializable]
public class AnimatorBoolBehaviour : PlayableBehaviour
{
    public int parameterId;
    public Animator refField;

    public override void OnPlayableCreate ( Playable playable )
    {
    }
}
