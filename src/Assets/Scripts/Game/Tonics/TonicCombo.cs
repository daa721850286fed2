/*
 * Tonics that together become the Override tonic, optionally in order.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TonicCombo", menuName = "Tonics/TonicCombo")]
public class TonicCombo : ScriptableObject
{
	public Tonic[] Tonics;

	public Tonic Override;

	public bool IsOrderDependant;
}
