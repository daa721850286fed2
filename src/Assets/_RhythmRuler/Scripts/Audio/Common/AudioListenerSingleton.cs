/*
 * Moves this object, which carries the Wwise listener, to the most recently registered positioner
 * each frame. Positioners form a stack: the last one registered wins, and unregistering it falls
 * back to the one registered before it. The component is enabled only while the list is non-empty,
 * so Update never reaches the null returned for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary> Singleton that deals to Wwise audio. </summary>
[RequireComponent(typeof(AkAudioListener))]
public class AudioListenerSingleton : MonoBehaviourSingleton<AudioListenerSingleton>
{
    #region Interface
    public AkAudioListener Listener { get; private set; }

    List<AudioListenerPositioner> mPositioners = new List<AudioListenerPositioner>();

    protected override void Awake()
    {
        base.Awake();
        Listener = gameObject.AddComponentIfDoesntExist<AkAudioListener>();

        gameObject.tag = Tags.TagDoNotPause;

        enabled = (mPositioners.Count > 0);
    }

    protected override void OnDestroy()
    {
        Destroy(Listener);

        base.OnDestroy();
    }
    #endregion

    #region MonoBehaviour
    private void Update()
    {
        transform.position = GetCurrentPositioner().transform.position;
    }
    #endregion

    #region Positioner Functionality
    public void RegisterPositioner(AudioListenerPositioner audioListenerPositioner)
    {
        mPositioners.Add(audioListenerPositioner);
        enabled = true;
    }

    public void UnregisterPositioner(AudioListenerPositioner audioListenerPositioner)
    {
        // Remove drops one occurrence only, so a positioner registered twice needs two
        // unregisters.
        mPositioners.Remove(audioListenerPositioner);

        if (mPositioners.Count == 0)
            enabled = false;
    }

    private AudioListenerPositioner GetCurrentPositioner()
    {
        return (mPositioners.Count > 0) ? mPositioners[mPositioners.Count - 1] : null;
    }
    #endregion
}
