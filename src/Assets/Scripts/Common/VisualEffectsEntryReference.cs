/*
 * Serializable pair naming a VisualEffects component and an effect identifier on it.
 */
using System;

[Serializable]
public class VisualEffectsEntryReference
{
	public VisualEffects VisualEffects;
	public string Identifier;
}
