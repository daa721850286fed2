/*
 * Singleton registry of components of one type that are registered and unregistered explicitly,
 * with search, sort and iteration over that list. The order of results follows registration order
 * unless Sort has reordered the shared list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComponentTracker<TTracker, TComponent> : DestroyableMonoBehaviourSingleton<TTracker> where TTracker : DestroyableMonoBehaviourSingleton<TTracker> where TComponent : Component
{
	/// <summary>
	/// Nothing stops duplicates: registering a component twice lists it twice, and each unregister
	/// removes one occurrence.
	/// </summary>
	private List<TComponent> mComponents = new List<TComponent>();

	public void RegisterComponent(TComponent component)
	{
		mComponents.Add(component);
	}

	public void UnregisterComponent(TComponent component)
	{
		mComponents.Remove(component);
	}

	public void FindAll(List<TComponent> found, Predicate<TComponent> match)
	{
		mComponents.FindAll(found, match);
	}

	/// <summary>
	/// Results replace the contents of found. Because TMatch is a struct type parameter, Match is
	/// called on the struct directly, without a delegate or boxing.
	/// </summary>
	public void FindAll<TMatch>(List<TComponent> found, TMatch componentMatch) where TMatch : struct, IComponentMatch<TComponent>
	{
		found.Clear();
		for (int i = 0; i < mComponents.Count; i++)
		{
			TComponent val = mComponents[i];
			if (componentMatch.Match(val))
			{
				found.Add(val);
			}
		}
	}

	public TComponent Find(Predicate<TComponent> match)
	{
		return mComponents.Find(match);
	}

	/// <summary>
	/// Returns the first match in list order, or null when nothing matches.
	/// </summary>
	public TComponent Find<TMatch>(TMatch componentMatch) where TMatch : struct, IComponentMatch<TComponent>
	{
		for (int i = 0; i < mComponents.Count; i++)
		{
			TComponent val = mComponents[i];
			if (componentMatch.Match(val))
			{
				return val;
			}
		}
		return null;
	}

	public void Sort(Comparison<TComponent> comparison)
	{
		mComponents.Sort(comparison);
	}

	public void DoForEach(Action<TComponent> action)
	{
		// Iteration is by index over the live list, so a component registered during the loop is
		// also visited, and unregistering one can skip the next.
		for (int i = 0; i < mComponents.Count; i++)
		{
			action(mComponents[i]);
		}
	}
}
