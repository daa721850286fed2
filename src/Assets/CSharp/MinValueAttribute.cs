using UnityEngine;

public class MinValueAttribute : PropertyAttribute
{
	public readonly float Min;

	public MinValueAttribute(float min)
	{
		Min = min;
	}
}
