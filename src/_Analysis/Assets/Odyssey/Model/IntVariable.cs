using UnityEngine;

// An IntVariable holds an int value that can be updated in the inspector
[CreateAssetMenu( fileName = "IntVariable", menuName = "Briveria/Data/IntVariable" )]
public class IntVariable : ScriptableObject
{
	public int Value;

	/// <summary>
	/// Lets an IntVariable stand wherever an int is expected, but it needs a non-null reference.
	/// </summary>
	public static implicit operator int( IntVariable intVariable )
	{
		return intVariable.Value;
	}
}
