using UnityEngine;

public class VisibilityData : ScriptableObject
{
	public int meshCount;
}
