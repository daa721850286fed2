/*
 * Switches every particle system found under this object at Awake between scaled and unscaled
 * time, so they can keep playing while time is frozen.
 */
using UnityEngine;

public class UnfreezableFX : MonoBehaviour
{
    private ParticleSystem[] mParticleSystems;

    private void Awake()
    {
        // The default overload skips inactive children, so those are never switched.
        mParticleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    public void SetUseUnscaledtime(bool useUnscaledTime)
    {
        for(int i = 0; i < mParticleSystems.Length; i++)
        {
            ParticleSystem.MainModule main = mParticleSystems[i].main;
            main.useUnscaledTime = useUnscaledTime;
        }
    }
}
