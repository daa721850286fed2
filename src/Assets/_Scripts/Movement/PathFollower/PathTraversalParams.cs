/*
 * Describes how a path is traversed, either at a fixed speed or over a fixed time, and converts
 * one into the other for a given path length.
 */
using System;

[Serializable]
public struct PathTraversalParams
{
	public TypeEnum Type;
    [MinValue(0.1f)]
	public float Speed;
	public float TimeSeconds;

	public enum TypeEnum
	{
		Speed,
		TimeSeconds
	}
	
	public float GetDuration(float pathLength) {
		switch (Type) {
			case TypeEnum.Speed:
                return pathLength / Speed;

            case TypeEnum.TimeSeconds:
                return TimeSeconds;
		}

        return 0;
	}

	public float GetMovementSpeed(float pathLength) {
		switch (Type) {
			case TypeEnum.Speed:
				return Speed;

            case TypeEnum.TimeSeconds:
                return pathLength / TimeSeconds;
		}

        return 0;
	}
	
	/// <summary>
	/// Example: a length-20 path at speed 4 lasts 5 s. With TimeSeconds 5 the speed is 4, and the
	/// normalised speed is 0.2 of the path per second.
	/// </summary>
	public float GetNormalisedMovementSpeed(float pathLength) {
		return GetMovementSpeed(pathLength) / pathLength;
	}
}
