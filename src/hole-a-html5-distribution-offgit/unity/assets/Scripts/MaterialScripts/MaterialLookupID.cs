using UnityEngine;

[CreateAssetMenu(fileName = "MaterialLookupID", menuName = "Briveria/MaterialLookupID")]
public class MaterialLookupID : ScriptableObject {
}
