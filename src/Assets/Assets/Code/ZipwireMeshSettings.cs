/*
 * Defines a ScriptableObject asset, created from the ComponentSettings menu, that holds a
 * mid-piece prefab and a mesh list.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ZipwireMeshSettings", menuName = "ComponentSettings/ZipwireMeshSettings")]
public class ZipwireMeshSettings : ScriptableObject
{
	public GameObject	MidPiecePrefab;
	public List<Mesh>	Meshes = new List<Mesh>();
}
