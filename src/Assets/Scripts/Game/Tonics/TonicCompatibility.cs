/*
 * Holds tonic pairs that may not be active together, and answers whether a given pair is allowed.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "TonicCompatibility", menuName = "Tonics/TonicCompatibility")]
public class TonicCompatibility : ScriptableObject
{
	[Serializable]
	public struct InvalidCombination
	{
		public Tonic TonicA;

		public Tonic TonicB;
	}

	[HideInInspector]
	[SerializeField]
	private TonicCompatibility.InvalidCombination[] mInvalidCombinations = new TonicCompatibility.InvalidCombination[0];

	public bool IsTonicCombinationValid(Tonic tonicA, Tonic tonicB)
	{
		for (int i = 0; i < this.mInvalidCombinations.Length; i++)
		{
			TonicCompatibility.InvalidCombination invalidCombination = this.mInvalidCombinations[i];
			if (invalidCombination.TonicA == tonicA && invalidCombination.TonicB == tonicB)
			{
				return false;
			}
			// Checked in both orders, so (A,B) also blocks (B,A).
			if (invalidCombination.TonicA == tonicB && invalidCombination.TonicB == tonicA)
			{
				return false;
			}
		}
		return true;
	}
}
