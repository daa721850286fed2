using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Add to a spawnable gameobject to support spawning from breakable objects
/// </summary>
public class SpawnFromBreakable : MonoBehaviour, ISpawnableFromBreakableObject {
    /// <summary>
    /// Any child objects that must also implement ISpawnableFromBreakableObject
    /// and will be called if this spawns
    /// </summary>
	[TooltipAttribute( "BreakableObject only checks the top level object for ISpawnableFromBreakableObject, " +
						"specify any required child behaviour here" )]
    public GameObject[] ChildBreakableSpawnableGameObjects;
	/// <summary>
	/// All of the child ISpawnableFromBreakableObjects.
	/// </summary>
	private List< ISpawnableFromBreakableObject > mChildISpawnableFromBreakableObjects = new List<ISpawnableFromBreakableObject>();

	/// <summary>
	/// Searches the specified childGameObjects for ISpawnableFromBreakableObjects
	/// </summary>
	private void GetChildSpawnables() {
		// Every entry must have at least one ISpawnableFromBreakableObject component, because
		// GetComponentsWithAssert is used to collect them. Results are appended to the list, not
		// replacing it.
		for ( int childIndex = 0; childIndex < ChildBreakableSpawnableGameObjects.Length; childIndex++ ) {
			ISpawnableFromBreakableObject[] childSpawnables = ChildBreakableSpawnableGameObjects[childIndex]
				.GetComponentsWithAssert< ISpawnableFromBreakableObject >();
			mChildISpawnableFromBreakableObjects.AddRange( childSpawnables );
		}
	}
	/// <summary>
	/// Searches for child spawnables and sends InitSpawnable to these objects
	/// </summary>
	public virtual void InitSpawnable() {
		// Children are collected here rather than in Awake. Until InitSpawnable has run, the
		// enable, disable and spawn callbacks reach no children.
		GetChildSpawnables();
		for ( int childISpawnableIndex = 0; childISpawnableIndex < mChildISpawnableFromBreakableObjects.Count;
				childISpawnableIndex++) {
			mChildISpawnableFromBreakableObjects[childISpawnableIndex].InitSpawnable();
		}
		
	}
	/// <summary>
	/// Called by the BreakableObject when it is reset
	/// </summary>
	public virtual void OnBreakableEnable() {
		// Children are called in the order they were collected: array order first, then component
		// order within each object.
		for ( int childISpawnableIndex = 0; childISpawnableIndex < mChildISpawnableFromBreakableObjects.Count;
				childISpawnableIndex++) {
			mChildISpawnableFromBreakableObjects[childISpawnableIndex].OnBreakableEnable();
		}
	}
	/// <summary>
	/// Called by the BreakableObject when it is disabled
	/// </summary>
	/// <param name="isBroken">If true it is being disabled because it is broken, 
	/// otherwise the BreakableObject is just being reset without breaking</param>
	public virtual void OnBreakableDisable( bool isBroken ) {
		for ( int childISpawnableIndex = 0; childISpawnableIndex < mChildISpawnableFromBreakableObjects.Count;
				childISpawnableIndex++) {
			mChildISpawnableFromBreakableObjects[childISpawnableIndex].OnBreakableDisable( isBroken );
		}
	}
	/// <summary>
	/// Spawns from breakable object. Must be implemented on the spawnable object and will be programmed for all required spawn behaviour.
	/// For example, some spawnable behaviour may require setting the position to the hitPoint, 
	/// some may just be activated ignoring the hitPoint, some will spawn from a predefined spawn point
	/// </summary>
	/// <param name="hitPoint">Hit point.</param>
	public virtual void SpawnFromBreakableObject( Vector3 hitPoint ) {
		// This object is activated before the children are told to spawn, so child objects are
		// already active in the hierarchy when their own spawn code runs.
		gameObject.SetActive( true );
		for ( int childISpawnableIndex = 0; childISpawnableIndex < mChildISpawnableFromBreakableObjects.Count
				; childISpawnableIndex++ ) {
			mChildISpawnableFromBreakableObjects[childISpawnableIndex].SpawnFromBreakableObject( hitPoint );
		}
	}
}
