/*
 * Pairs an Animator name with its precomputed StringToHash id, so callers read and write
 * parameters and triggers, and address states, by int instead of by string. Each constructor
 * builds the name in a different shape: a layer-qualified state path, a transition path, a bare
 * parameter name, or a layer name with its index. LayerID stays 0 unless one of the two layer
 * constructors sets it.
 */
using UnityEngine;

public class PlayerAnimationHashItem
{
	public string Name;
	public int Hash;
	public int LayerID;

	/// <summary>
	/// Builds a state path such as ("Base Layer", "Idle") → "Base Layer.Idle"; LayerID is left at
	/// 0.
	/// </summary>
	public PlayerAnimationHashItem(string layerName, string stateName)
	{
		Name = layerName + "." + stateName;
		Hash = Animator.StringToHash(Name);
	}

	public PlayerAnimationHashItem(string layerName, string stateFromName, string stateToName)
	{
		// Qualifies both ends with the layer, e.g. ("Base", "Run", "Jump") → "Base.Run ->
		// Base.Jump".
		Name = layerName + "." + stateFromName + " -> " + layerName + "." + stateToName;
		Hash = Animator.StringToHash(Name);
	}

	public PlayerAnimationHashItem(string parameter)
	{
		Name = parameter;
		Hash = Animator.StringToHash(Name);
	}

	public PlayerAnimationHashItem(int layerId, string layerName)
	{
		Name = layerName;
		LayerID = layerId;
		Hash = Animator.StringToHash(Name);
	}

	public PlayerAnimationHashItem(PlayerAnimationHash.AnimatorLayers layerId, string layerName)
	{
		Name = layerName;
		LayerID = (int)layerId;
		Hash = Animator.StringToHash(Name);
	}

	public void SetBool(Animator animator, bool onOff)
	{
		animator.SetBool(Hash, onOff);
	}

	public void SetInt(Animator animator, int integer)
	{
		animator.SetInteger(Hash, integer);
	}

	public int GetInt(Animator animator)
	{
		return animator.GetInteger(Hash);
	}

	public bool GetBool(Animator animator)
	{
		return animator.GetBool(Hash);
	}

	public float GetFloat(Animator animator)
	{
		return animator.GetFloat(Hash);
	}

	public void SetFloat(Animator animator, float value)
	{
		animator.SetFloat(Hash, value);
	}

	public void BlendFloat(Animator animator, float value, float maxDelta)
	{
		// Moves the parameter by at most maxDelta per call, e.g. current 0, target 1, maxDelta
		// 0.25 gives 0.25, then 0.5 on the next call.
		animator.SetFloat(Hash, Mathf.MoveTowards(animator.GetFloat(Hash), value, maxDelta));
	}

	public void SetTrigger(Animator animator)
	{
		animator.SetTrigger(Hash);
	}

	public void ResetTrigger(Animator animator)
	{
		animator.ResetTrigger(Hash);
	}
}
