/*
 * Component that exposes a LanguageSetup reference assigned in the Inspector.
 */
using UnityEngine;

public class GameInfo : MonoBehaviour
{
	public LanguageSetup languageSetup;
}
