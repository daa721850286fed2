/*
 * Marks a spawn location and tags it as grounded or underwater.
 */
using UnityEngine;

public class SpawnPoint : MonoBehaviour 
{
	public enum EnvironmentTypeEnum  
	{
		Grounded,
		Underwater,
	}
	
	public EnvironmentTypeEnum EnvironmentType;
}
