/*
 * Component that, in Awake, activates one list of GameObjects and deactivates the other, depending
 * on whether the running platform matches the configured EPlatform.
 */
using UnityEngine;

public class PlatformDependentSetEnabled : MonoBehaviour
{
	public enum EPlatform
	{
		PS4 = 0,
		XboxOne = 1,
		PS4_And_XboxOne = 2
	}

	[SerializeField]
	private EPlatform m_platform;

	[SerializeField]
	private GameObject[] m_enabledOnPlatform = new GameObject[0];

	[SerializeField]
	private GameObject[] m_disabledOnPlatform = new GameObject[0];

	protected void Awake()
	{
		bool isPS4 = false;
		bool isXboxOne = false;
		GameObject[] toEnable = m_disabledOnPlatform;
		GameObject[] toDisable = m_enabledOnPlatform;
		// A match is PS4 with PS4, Xbox One with XboxOne, or either console with PS4_And_XboxOne;
		// without a match the two lists swap roles.
		if (isPS4 && m_platform == EPlatform.PS4 || isXboxOne && m_platform == EPlatform.XboxOne || ((isPS4 || isXboxOne) && m_platform == EPlatform.PS4_And_XboxOne))
		{
			toEnable = m_enabledOnPlatform;
			toDisable = m_disabledOnPlatform;
		}
		for (int i = 0; i < toEnable.Length; i++)
		{
			// Null array slots are skipped rather than dereferenced.
			if (toEnable[i] != null)
			{
				toEnable[i].SetActive(true);
			}
		}
		for (int j = 0; j < toDisable.Length; j++)
		{
			if (toDisable[j] != null)
			{
				toDisable[j].SetActive(false);
			}
		}
	}
}
