using UnityEngine;

/// <summary>
/// The math rock has a net max of trowza tokens that can be spawned in a single level. This MonoBehaviour is added
/// to every Prop_TrowzerToken_DEFAULT in the MathRock prefab with the MathRockTokenSelector.StaticModels and MathRockTokenSelector.DynamicModels arrays set up
/// so the Prop_TrowzerToken_DEFAULT knows which model what model prefab it should have.
/// Each Prop_TrowzerToken_DEFAULT uses the Identifier which is set in PickupData to know which model to create and instantiate.
/// </summary>
[RequireComponent(typeof(TrowzaTokenPickup))]
public class TrowzerTokenModelSelector : MonoBehaviour
{
	/// <summary>
	/// The default length matches MaxTrowzaTokenPickupsPerState, so each Identifier from 0 to 4 has
	/// a slot. Serialised inspector values replace this default.
	/// </summary>
	public GameObject[] StaticModels = new GameObject[TrowzaTokenPickup.MaxTrowzaTokenPickupsPerState];
	public GameObject[] DynamicModels = new GameObject[TrowzaTokenPickup.MaxTrowzaTokenPickupsPerState];
}
