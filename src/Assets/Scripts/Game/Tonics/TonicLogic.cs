/*
 * Behaviour a tonic runs, started by Activate and ended by Deactivate.
 */
using UnityEngine;

public abstract class TonicLogic : ScriptableObject
{
	public abstract void Activate();

	public abstract void Deactivate();
}
