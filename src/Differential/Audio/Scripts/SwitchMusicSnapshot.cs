/*
 * Moves to a Unity audio mixer snapshot over the configured time when a Player-tagged collider
 * enters or leaves this trigger. If a snapshot is unassigned, that side does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

[Serializable]
public class SwitchMusicSnapshot : MonoBehaviour
{
    public AudioMixerSnapshot OnEnter;
    public AudioMixerSnapshot OnExit;
    public float TransitionEnterTime = 1.0f;
    public float TransitionExitTime = 1.0f;

    private void OnTriggerEnter(Collider other)
    {
        if(OnEnter && other.CompareTag("Player")) 
        {
            OnEnter.TransitionTo(this.TransitionEnterTime);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (OnExit && other.CompareTag("Player"))
        {
            OnExit.TransitionTo(this.TransitionExitTime);
        }
    }
}
