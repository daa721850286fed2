/*
 * Builds quill pickups for a hand-placed layout. Awake instantiates the quill prefab under each
 * direct child, at that child's PickupData position, and copies the scene data into the new
 * instance. Stop and Resume toggle the cached tweeners and LOD components as a group.
 */
using UnityEngine;

public class QuillLayout : MonoBehaviour {

    public QuillPickup QuillPrefab;
    
    private SimpleTweenerFixedUpdate[] mTweens;
    private SimpleRotateFixedUpdate[] mRotateTweens;
    private ComponentLOD[] mComponentLODs;
    
    private void Awake() {
        // Passing true includes inactive children, so components under disabled objects are
        // toggled too.
        mTweens = GetComponentsInChildren<SimpleTweenerFixedUpdate>(true);
        mRotateTweens = GetComponentsInChildren<SimpleRotateFixedUpdate>(true);
        mComponentLODs = GetComponentsInChildren<ComponentLOD>(true);

        // The new quills are parented under the children, not under this transform, so childCount
        // does not grow while the loop runs.
        for (int i = 0; i < transform.childCount; i++) {
            // Every direct child must carry a PickupData; the asserting lookup enforces this.
            var pickupData = transform.GetChild(i).GetComponentWithAssert<PickupData>();
            var go = Instantiate(QuillPrefab.gameObject, pickupData.transform.position, Quaternion.identity, pickupData.transform);
            
            var quillPickup = go.GetComponent<QuillPickup>();
            quillPickup.PickupData.SetSceneDataOnNewPrefabInstance(pickupData);
        }
    }

    /// <summary>
    /// Makes sure the given instance has a PickupData, adding one if needed, then copies the values
    /// from the prefab's PickupData when the prefab has one.
    /// </summary>
    public void GetPickupDataFromQuillPrefab(GameObject quillInstance) {
        var pickupData = quillInstance.GetComponent<PickupData>();
        if (!pickupData) {
            pickupData = quillInstance.AddComponent<PickupData>();
        }
        
        if (QuillPrefab.PickupData) {
            pickupData.UpdatePickupDataFromPrefabPickupData(QuillPrefab.PickupData);
        }
    }

    /*
     * Implemented to reduce lag while openning the menu
     */
    public void StopTweeners() {
        
        // Null checks cover a call made before Awake has cached the arrays.
        if (mComponentLODs != null) {
            for (int i = 0; i < mComponentLODs.Length; i++) {
                mComponentLODs[i].enabled = false;
            }
        }
        if(mTweens != null) {
            for(int i = 0; i < mTweens.Length; i++) {
                mTweens[i].enabled = false;
            }
        }
        if(mRotateTweens != null) {
            for(int i = 0; i < mRotateTweens.Length; i++) {
                mRotateTweens[i].enabled = false;
            }
        }
    }
    /// <summary>
    /// Turns the same three groups back on, so it undoes StopTweeners.
    /// </summary>
    public void ResumeTweeners() {
        if(mTweens != null) {
            for(int i = 0; i < mTweens.Length; i++) {
                mTweens[i].enabled = true;
            }
        }
        if(mRotateTweens != null) {
            for(int i = 0; i < mRotateTweens.Length; i++) {
                mRotateTweens[i].enabled = true;
            }
        }
        if (mComponentLODs != null) {
            for (int i = 0; i < mComponentLODs.Length; i++) {
                mComponentLODs[i].enabled = true;
            }
        }
    }
}
