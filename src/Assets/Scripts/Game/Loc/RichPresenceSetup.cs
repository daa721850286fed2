/*
 * Asset that pairs TextData with entries of Steam and Xbox Live rich presence identifier strings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "RichPresenceSetup.asset", menuName = "Briveria/Rich Presence Setup", order = 1000)]
public class RichPresenceSetup : ScriptableObject
{
	[System.Serializable]
	public class Setup
	{
		public string SteamIdentifier;
		public string XboxLiveIdentifier;
	}

	public TextData text;
	public Setup[] data;
}
