/*
 * Hint that registers with the SecretHintTracker on waking; Activate and Deactivate show or hide
 * it and keep Active in step.
 */
using UnityEngine;

public class SecretHint : MonoBehaviour
{
    protected bool Active { get; private set; }

    protected virtual void Awake()
    {
        DestroyableMonoBehaviourSingleton<SecretHintTracker>.instance.RegisterComponent(this);
    }

    /// <summary>
    /// Hiding it in Start, after Awake has registered it, keeps the hint known to the tracker while
    /// it is inactive.
    /// </summary>
    private void Start()
    {
        this.gameObject.SetActive(false);
    }

    public virtual void Activate()
    {
        this.gameObject.SetActive(true);
        Active = true;
    }

    public virtual void Deactivate()
    {
        this.gameObject.SetActive(false);
        Active = false;
    }

    protected virtual void OnDestroy()
    {
        // OnDestroy can be called during play mode exit where the singleton doesn't exists
        if (DestroyableMonoBehaviourSingleton<SecretHintTracker>.exists)
            DestroyableMonoBehaviourSingleton<SecretHintTracker>.instance.UnregisterComponent(this);
    }
}
