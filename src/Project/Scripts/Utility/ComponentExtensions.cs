/*
 * Lookup helpers for components. The six WithAssert methods forward to the matching Unity
 * GetComponent call and return its result unchanged, null or empty arrays included. The
 * StopAtThisComponentType pair walks the hierarchy below a component depth first, collecting
 * TComponent from each visited object but not descending into any child object that carries the
 * start type, or that is inactive unless includeInactive is set.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ComponentExtensions
{
	public static T GetComponentWithAssert<T>(this Component thisComponent)
	{
		T component = thisComponent.GetComponent<T>();
		return component;
	}

	public static T[] GetComponentsWithAssert<T>(this Component thisComponent)
	{
		T[] component = thisComponent.GetComponents<T>();
		return component;
	}

	public static T GetComponentInChildrenWithAssert<T>(this Component thisComponent, bool includeInactive = false)
	{
		T component = thisComponent.GetComponentInChildren<T>(includeInactive);
		return component;
	}

	public static T[] GetComponentsInChildrenWithAssert<T>(this Component thisComponent, bool includeInactive = false)
	{
		T[] component = thisComponent.GetComponentsInChildren<T>(includeInactive);
		return component;
	}

	public static T GetComponentInParentWithAssert<T>(this Component thisComponent)
	{
		T component = thisComponent.GetComponentInParent<T>();
		return component;
	}

	public static T[] GetComponentsInParentWithAssert<T>(this Component thisComponent)
	{
		T[] component = thisComponent.GetComponentsInParent<T>();
		return component;
	}

	public static TComponent[] GetComponentsInChildrenStopAtThisComponentType<TComponent>(this Component thisComponent, bool includeInactive = false)
	{
		// The start type is the runtime type of the calling component; the overload below takes it
		// from TThis instead.
		System.Type startType = thisComponent.GetType();
		List<TComponent> components = new List<TComponent>();
		GetComponentsInChildrenStopAtThisComponentTypeRecursive(thisComponent, startType, thisComponent.gameObject, components, includeInactive);
		return components.ToArray();
	}

	public static TComponent[] GetComponentsInChildrenStopAtThisComponentType<TComponent, TThis>(this Component thisComponent, bool includeInactive = false)
	{
		System.Type startType = typeof(TThis);
		List<TComponent> components = new List<TComponent>();
		GetComponentsInChildrenStopAtThisComponentTypeRecursive(thisComponent, startType, thisComponent.gameObject, components, includeInactive);
		return components.ToArray();
	}

	static void GetComponentsInChildrenStopAtThisComponentTypeRecursive<TComponent>(Component startComponent, System.Type startComponentType, GameObject checkGameObject, List<TComponent> components, bool includeInactive)
	{
		// The start object itself is never pruned: it is collected even when inactive, and its own
		// type match is not checked.
		if (checkGameObject != startComponent.gameObject)
		{
			if (!includeInactive && !checkGameObject.activeSelf)
				return;

			// Example: from A (holding the start type) with child B, grandchild C holding the
			// start type, and C's child D, components come from A and B only; C and D are skipped.
			Component existingComponent = checkGameObject.GetComponent(startComponentType);
			if (existingComponent != null)
				return;
		}

		components.AddRange(checkGameObject.GetComponents<TComponent>());

		for (int i = 0; i < checkGameObject.transform.childCount; ++i)
		{
			Transform child = checkGameObject.transform.GetChild(i);
			GetComponentsInChildrenStopAtThisComponentTypeRecursive(startComponent, startComponentType, child.gameObject, components, includeInactive);
		}
	}
}
