/*
 * Per-clip data for the animator control track: an integer parameter hash and the value to write.
 */
using UnityEngine;
using UnityEngine.Playables;

using System;

[Serializable]
public class AnimatorControlBehaviour : PlayableBehaviour
{
    public int propertyId;
    public int propertyValue;
    public Animator refField;
    
    public override void OnPlayableCreate ( Playable playable )
    {
    }
}
