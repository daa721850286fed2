/*
 * Sums the Value of each Weight-tagged collider inside this trigger into CurrentWeight. Entering
 * adds the value and subscribes RemoveWeight to that weight's disable callback. Exiting, or the
 * weight being disabled, subtracts the value and unsubscribes. The total is clamped so it never
 * drops below zero.
 */
using UnityEngine;
using UnityEngine.Assertions;

public class WeightScale : MonoBehaviour
{
	[ReadOnly]
	public float	CurrentWeight;


	private void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag(Tags.TagWeight))
		{
			var weight = other.GetComponent<Weight>();
			if(weight != null)
			{
				CurrentWeight += weight.Value;

				weight.OnDisableGameObject += RemoveWeight;
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if(other.CompareTag(Tags.TagWeight))
		{
			var weight = other.GetComponent<Weight>();
			if(weight != null)
			{
				RemoveWeight(weight);
			}
		}
	}

	private void RemoveWeight(Weight weight)
	{
		CurrentWeight -= weight.Value;
		weight.OnDisableGameObject -= RemoveWeight;

		if(CurrentWeight < 0.0f)
		{
			CurrentWeight = 0.0f;
		}
	}
}
