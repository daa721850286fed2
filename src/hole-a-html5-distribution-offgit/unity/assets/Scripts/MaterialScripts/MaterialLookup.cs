using UnityEngine;

[DisallowMultipleComponent]
public class MaterialLookup : MonoBehaviour {
	[System.Serializable]
	public class MaterialData {
		public MaterialLookupID ID = null;
		public RendererMaterialReference MaterialReference = null;
	}

	public MaterialData[] MaterialDatas = new MaterialData[0];

	public RendererMaterialReference GetRendererMaterialReference(MaterialLookupID materialID, bool assertIfMissing) {
		for(int index = 0; index < MaterialDatas.Length; ++index) {
			if(MaterialDatas[index].ID == materialID) {
				return MaterialDatas[index].MaterialReference;
			}
		}

		if(assertIfMissing) {
			Debug.LogError("MaterialLookup on " + name + " has no material for " + materialID);
		}
		return null;
	}
}
