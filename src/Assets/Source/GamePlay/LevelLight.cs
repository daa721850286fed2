/*
 * Tag-labelled light that stays registered with the LevelLightTracker singleton from Awake to
 * destroy, so tag lookups can find it. HasTag defers to TagUtils over its Tags array.
 */
using UnityEngine;

public class LevelLight : MonoBehaviour
{
    public LevelLightTag[] Tags;

    private void Awake()
    {
        DestroyableMonoBehaviourSingleton<LevelLightTracker>.instance.RegisterComponent(this);
    }

    private void OnDestroy()
    {
        if (DestroyableMonoBehaviourSingleton<LevelLightTracker>.exists)
        {
            DestroyableMonoBehaviourSingleton<LevelLightTracker>.instance.UnregisterComponent(this);
        }
    }

    public bool HasTag(LevelLightTag levelLightTag)
    {
        return TagUtils.HasTag(Tags, levelLightTag);
    }
}
