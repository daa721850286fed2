/*
 * Effect-selection asset that picks a prefab from the surface the owning object is on. Initialise
 * finds the ObjectSurfaceTracker above the VisualEffects component. GetEffectPrefab then compares
 * the tracker's current settings asset against each override.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ObjectSurfaceVisualEffectSelector", menuName = "EffectSelectors/ObjectSurfaceVisualEffectSelector")]
public class ObjectSurfaceVisualEffectSelector : VisualEffectSelector
{
    public GameObject DefaultPrefab;
    public SurfaceEffect[] SurfaceOverrides;

    [System.Serializable]
    public struct SurfaceEffect
    {
        public GameObject Prefab;
        public ObjectSurfaceEffectsSettings ObjectSurfaceEffectsSettings;
    }

    private ObjectSurfaceTracker mObjectSurfaceTracker;

    public override void Initialise(VisualEffects visualEffects)
    {
        mObjectSurfaceTracker = visualEffects.GetComponentInParentWithAssert<ObjectSurfaceTracker>();
    }

    public override GameObject GetEffectPrefab()
    {
        ObjectSurfaceEffectsSettings objectSurfaceSettings = mObjectSurfaceTracker.SurfaceEffectsSettings;
        // Matches by reference in array order, so the first override listing a given settings
        // asset wins. DefaultPrefab is the result when none match.
        for (int i = 0; i < SurfaceOverrides.Length; i++)
        {
            SurfaceEffect surfaceEffect = SurfaceOverrides[i];
            if (surfaceEffect.ObjectSurfaceEffectsSettings == objectSurfaceSettings)
            {
                return surfaceEffect.Prefab;
            }
        }

        return DefaultPrefab;
    }
}
