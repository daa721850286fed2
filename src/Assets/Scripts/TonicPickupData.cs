/*
 * Exposes the referenced tonic and, on Awake, writes its lookup index into the sibling
 * PickupData's Identifier.
 */
using UnityEngine;

public class TonicPickupData : MonoBehaviour
{
	public TonicReference TonicReference;

	public Tonic Tonic
	{
		get
		{
			return TonicReference.Tonic;
		}
	}

	private void Awake()
	{
		this.GetComponentWithAssert<PickupData>().Identifier = TonicReference.GetTonicIndexInLookup(Tonic);
	}
}
