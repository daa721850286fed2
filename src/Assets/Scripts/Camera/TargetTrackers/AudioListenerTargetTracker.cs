/*
 * Hands back the audio listener singleton's transform as this tracker's target.
 */
using UnityEngine;

public class AudioListenerTargetTracker : TargetTracker
{
    public override Transform GetAsTransform()
    {
        return MonoBehaviourSingleton<AudioListenerSingleton>.instance.transform;
    }
}
