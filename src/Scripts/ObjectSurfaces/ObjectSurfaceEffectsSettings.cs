/*
 * Asset holding a surface's footstep and landing particle prefabs and its audio switch value.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ObjectSurfaceEffectsSettings", menuName = "ObjectSurfaces/EffectsSettings")]
public class ObjectSurfaceEffectsSettings : ScriptableObject
{
    public GameObject FootstepParticlePrefab;
    public GameObject LandingParticlePrefab;
    public SerialisedWwiseID AudioSwitchValue;
}
