/*
 * Empty asset whose instance serves as a key, compared by reference.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "SkinnedMeshRendererID", menuName = "ObjectID/SkinnedMeshRendererID")]
public class SkinnedMeshRendererID : ScriptableObject
{
}
