using UnityEngine;

[CreateAssetMenu(fileName = "AchievementSetup.asset", menuName = "Briveria/Achievement Setup", order = 1000)]
public class AchievementSetup : ScriptableObject
{
	[System.Serializable]
	public class Setup
	{
		public EAchievements AchievementType;
		public string SteamIdentifier;
		public int NameIndex;
		public int DescriptionIndex;
		public int OrderInUI;
		public bool Secret;
		public Sprite IconLocked;
		public Sprite IconUnlocked;
		public Sprite Preview;
	}

	public TextData text;
	public Setup[] data;
}
