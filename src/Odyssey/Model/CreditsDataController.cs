using UnityEngine;

/**

  Monobehaviour that can store a Credits data set

  (needed so Credits data can be assigned to ScreenController slots in Unity)

*/
public class CreditsDataController : MonoBehaviour
{
	/// <summary>
	/// The credits data lives in the referenced asset, not in this component.
	/// </summary>
	public CreditsData m_creditsData;
}
