/*
 * Combines several tonic logics into one, activating a copy of each in listed order and
 * deactivating them in reverse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TonicLogicList", menuName = "Tonics/TonicLogicList")]
public class TonicLogicList : TonicLogic
{
	public TonicLogic[] TonicLogics;

	private List<TonicLogic> mLogicInstances = new List<TonicLogic>();

	public override void Activate()
	{
		this.mLogicInstances.Capacity = this.TonicLogics.Length;
		for (int i = 0; i < this.TonicLogics.Length; i++)
		{
			TonicLogic tonicLogic = UnityEngine.Object.Instantiate<TonicLogic>(this.TonicLogics[i]);
			tonicLogic.Activate();
			this.mLogicInstances.Add(tonicLogic);
		}
	}

	public override void Deactivate()
	{
		for (int i = this.mLogicInstances.Count - 1; i >= 0; i--)
		{
			TonicLogic tonicLogic = this.mLogicInstances[i];
			tonicLogic.Deactivate();
			// Copies are destroyed and the list is cleared, so a later Activate starts fresh.
			UnityEngine.Object.Destroy(tonicLogic);
		}
		this.mLogicInstances.Clear();
	}
}
