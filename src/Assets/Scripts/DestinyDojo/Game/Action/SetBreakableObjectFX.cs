using UnityEngine;

///<summary>
/// Set which particle effect is assigned to the breakable object
///</summary>
[RequireComponent(typeof(BreakableObject))]
public class SetBreakableObjectFX : MonoBehaviour
{
    public GameObject NormalFX;
    public GameObject UnderwaterFX;
    public bool IsUnderwater;

    private void Awake()
    {
        BreakableObject breakableObject = this.GetComponentWithAssert<BreakableObject>();
        // The prefab is chosen once in Awake. Changing IsUnderwater afterwards does not swap the
        // effect.
        if (IsUnderwater)
            breakableObject.BreakParticleEffectPrefab = UnderwaterFX;
        else
            breakableObject.BreakParticleEffectPrefab = NormalFX;
    }
}
