using UnityEngine;

[CreateAssetMenu(fileName = "PublicStatSetup.asset", menuName = "Briveria/Public Stat Setup", order = 1000)]
public class PublicStatSetup : ScriptableObject
{
	[System.Serializable]
	public class Setup
	{
		public string steamIdentifier;
		public int nameIndex;
	}

	public TextData text;
	public Setup[] data;
}
