using UnityEngine;

/**

  ScriptableObject that holds one whole credits data set

*/
public class CreditsData : ScriptableObject
{
    /// <summary>
    /// Sections keep their array order, and renaming the field drops saved data.
    /// </summary>
    public CreditsSection[] m_sections;
}
