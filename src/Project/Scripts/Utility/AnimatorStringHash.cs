/*
 * A StringHash whose hash is Unity's Animator.StringToHash of the string.
 */
using UnityEngine;

[System.Serializable]
public class AnimatorStringHash : StringHash
{
	// StringHash
	protected override int HashFunction(string hashString)
	{
		return Animator.StringToHash(hashString);
	}
}
