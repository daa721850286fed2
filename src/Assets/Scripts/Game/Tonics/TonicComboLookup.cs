/*
 * Finds which combos a list of tonics completes, largest combos first, and can fold them into
 * their override tonics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TonicComboLookup", menuName = "Tonics/TonicComboLookup")]
public class TonicComboLookup : ScriptableObject
{
	public TonicCombo[] TonicCombos;

	/// <summary>
	/// Scratch list reused by every GetComboForTonics call, so each call overwrites the last
	/// result.
	/// </summary>
	private List<TonicCombo> mValidCombos = new List<TonicCombo>();

	public TonicCombo GetComboForTonics(List<Tonic> tonics)
	{
		GetAllValidCombosForTonics(tonics, mValidCombos);
		if (mValidCombos.Count == 0)
		{
			return null;
		}
		return mValidCombos[0];
	}

	public void GetAllValidCombosForTonics(List<Tonic> tonics, List<TonicCombo> tonicCombos)
	{
		tonicCombos.Clear();
		for (int i = 0; i < TonicCombos.Length; i++)
		{
			TonicCombo tonicCombo = TonicCombos[i];
			if (IsValidCombo(tonics, tonicCombo))
			{
				tonicCombos.Add(tonicCombo);
			}
		}
		tonicCombos.Sort(ValidComboCompare);
	}

	public void ReplaceTonicCombosWithOverrides(List<Tonic> tonics)
	{
		TonicCombo tonicCombo = GetComboForTonics(tonics);
		// Each pass adds the override and removes one instance of each member, until no combo
		// matches.
		while (tonicCombo != null)
		{
			tonics.Add(tonicCombo.Override);
			for (int j = 0; j < tonicCombo.Tonics.Length; j++)
			{
				tonics.Remove(tonicCombo.Tonics[j]);
			}
			tonicCombo = GetComboForTonics(tonics);
		}
	}

	public bool IsValidCombo(List<Tonic> tonics, TonicCombo tonicCombo)
	{
		int num = 0;
		int num2 = 0;
		for (int i = 0; i < tonics.Count; i++)
		{
			Tonic a = tonics[i];
			// With IsOrderDependant, combo [A,B] matches list [A,B] but not [B,A]: matching B
			// bumps num2 to 1, so A is then sought from index 1 and missed.
			for (int j = num2; j < tonicCombo.Tonics.Length; j++)
			{
				Tonic b = tonicCombo.Tonics[j];
				if (a == b)
				{
					if (tonicCombo.IsOrderDependant)
					{
						num2++;
					}
					num++;
					break;
				}
			}
		}
		return num == tonicCombo.Tonics.Length;
	}

	private static int ValidComboCompare(TonicCombo lhs, TonicCombo rhs)
	{
		// Negated so that combos with more tonics sort first.
		return lhs.Tonics.Length.CompareTo(rhs.Tonics.Length) * -1;
	}
}
