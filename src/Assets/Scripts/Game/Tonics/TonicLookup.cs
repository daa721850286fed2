/*
 * Holds the tonic list together with its compatibility and combo assets.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TonicLookup.asset", menuName = "Tonics/TonicLookup")]
public class TonicLookup : ScriptableObject
{
	public Tonic[] Tonics;

	public TonicCompatibility TonicCompatibility;

	public TonicComboLookup TonicComboLookup;
}
