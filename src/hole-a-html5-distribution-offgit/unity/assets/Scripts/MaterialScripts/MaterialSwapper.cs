/*
 * Applies one MaterialSwapList at a time to materials found through the sibling MaterialLookup,
 * and can later put back the materials in place at wake-up. Awake snapshots, for each lookup
 * entry, its ID and the manager's shared material at its index, in a list shaped like a swap list.
 * ApplyMaterialSwap pushes each swap's material through MaterialManager.SetMaterial and records
 * the list. RemoveMaterialSwap, given that same list, pushes the snapshot materials back and
 * clears the record.
 */
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(MaterialLookup))]
public class MaterialSwapper : MonoBehaviour {
    private MaterialLookup mMaterialLookup = null;
    private MaterialSwapList mCurrentMaterialSwap = null;
    private MaterialSwapList mOriginalMaterialSwap = null;
    
    // Use this for initialization
    private void Awake () {
        mMaterialLookup = this.GetComponentWithAssert<MaterialLookup>();
        mOriginalMaterialSwap = ScriptableObject.CreateInstance<MaterialSwapList>();
        mOriginalMaterialSwap.MaterialSwaps = new MaterialSwapList.MaterialSwap[mMaterialLookup.MaterialDatas.Length];

        for(int index = 0; index < mMaterialLookup.MaterialDatas.Length; ++index) {
            MaterialLookup.MaterialData materialData = mMaterialLookup.MaterialDatas[index];
            // Captures the source material at startup, so swaps can be undone after the manager's
            // array has been changed.
            mOriginalMaterialSwap.MaterialSwaps[index] = new MaterialSwapList.MaterialSwap(    materialData.ID, 
                                                                                                materialData.MaterialReference.MaterialManager.sharedMaterials[materialData.MaterialReference.MaterialIndex]);
        }
    }

    public void ApplyMaterialSwap(MaterialSwapList materialSwapList) {
        // A new list is ignored while one is applied; the current list must be removed first.
        if(mCurrentMaterialSwap != null) {
            return;
        }

        for(int index = 0; index < materialSwapList.MaterialSwaps.Length; ++index) {
            MaterialSwapList.MaterialSwap materialSwap = materialSwapList.MaterialSwaps[index];
            RendererMaterialReference materialReference = mMaterialLookup.GetRendererMaterialReference(materialSwap.MaterialID, false);

            // References that test false are skipped, so one unresolved ID does not stop the
            // remaining swaps.
            if(!materialReference) {
                continue;
            }

            materialReference.MaterialManager.SetMaterial(materialReference.MaterialIndex, materialSwap.NewMaterial);
        }

        mCurrentMaterialSwap = materialSwapList;
    }

    public void RemoveMaterialSwap(MaterialSwapList materialSwapList) {
        // Only the list currently applied can be removed; any other list, or none applied, does
        // nothing.
        if(mCurrentMaterialSwap == null || mCurrentMaterialSwap != materialSwapList) {
            return;
        }

        for(int index = 0; index < materialSwapList.MaterialSwaps.Length; ++index) {
            MaterialSwapList.MaterialSwap materialSwap = materialSwapList.MaterialSwaps[index];
            RendererMaterialReference materialReference = mMaterialLookup.GetRendererMaterialReference(materialSwap.MaterialID, false);

            if(!materialReference) {
                continue;
            }

            // Only IDs named in the list are restored, each to its startup material.
            materialReference.MaterialManager.SetMaterial(materialReference.MaterialIndex, GetOriginalMaterialForID(materialSwap.MaterialID));
        }

        mCurrentMaterialSwap = null;
    }

    public MaterialSwapList GetCurrentMaterialSwap() {
        return mCurrentMaterialSwap;
    }

    private Material GetOriginalMaterialForID(MaterialLookupID materialLookupID) {
        for(int index = 0; index < mOriginalMaterialSwap.MaterialSwaps.Length; ++index) {
            MaterialSwapList.MaterialSwap materialSwap = mOriginalMaterialSwap.MaterialSwaps[index];
            
            // Linear scan comparing IDs by equality; the first match wins, and null means the
            // snapshot has no entry.
            if(materialSwap.MaterialID == materialLookupID) {
                return materialSwap.NewMaterial;
            }
        }

        return null;
    }
}
