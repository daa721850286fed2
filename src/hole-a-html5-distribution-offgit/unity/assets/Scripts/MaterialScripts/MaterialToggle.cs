/*
 * Switches the sibling SkinnedMeshRenderer's material between MaterialOn and MaterialOff, using
 * the renderer found once in Awake.
 */
using UnityEngine;

public class MaterialToggle : MonoBehaviour {
    // Public
    public Material MaterialOn = null;
    public Material MaterialOff = null;

    // Private
    private SkinnedMeshRenderer mMeshRenderer = null;
    
    private void Awake() {
        mMeshRenderer = this.GetComponentWithAssert<SkinnedMeshRenderer>();
    }

    public void SetMaterialOn(bool enable) {
        mMeshRenderer.material = enable ? MaterialOn : MaterialOff;
    }
}
