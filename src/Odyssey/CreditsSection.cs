using UnityEngine;

/**

  Class that represents a credits section in the credits screen

*/
[System.Serializable]
public class CreditsSection
{
	/// <summary>
	/// Both fields are serialised by name, so renaming either drops values already saved in assets.
	/// </summary>
	public int m_numberOfColumns;
	public string[] m_names;
}
