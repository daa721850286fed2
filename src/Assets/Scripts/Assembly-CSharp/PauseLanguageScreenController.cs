/*
 * Pause-menu language picker over the entries of a LanguageSetup asset. ShowScreen finds the entry
 * matching the profile's language and remembers it. Left and right steps, clamped at both ends,
 * apply the new language through SystemManager and reload text immediately. A reset action jumps
 * to entry 0. On hide, a profile save starts only if the selected entry differs from the one found
 * in ShowScreen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PauseLanguageScreenController : UiMenuScreenController
{
	[SerializeField]
	private LanguageSetup m_languageSetup;

	[SerializeField]
	private UITextController m_languageText;

	private LocalisationGameUtility m_conversationGameUtility;

	/// <summary>
	/// Index into m_languageSetup.data, not a SystemLanguage value.
	/// </summary>
	private int m_selectedLanguage;

	private int m_originalSelectedLanguage;

	protected override void Start()
	{
		base.Start();
		m_conversationGameUtility = new LocalisationGameUtility(m_languageSetup.text);
	}

	public override void ShowScreen(bool isNavigationForward)
	{
		GetCurrentLanguage();
		SetLanguageText();
		// Snapshot taken after GetCurrentLanguage, so SaveIfSettingsChanged compares against the
		// language in effect when the screen opened.
		m_originalSelectedLanguage = m_selectedLanguage;
		base.ShowScreen(isNavigationForward);
	}

	public override void HideScreen(bool isNavigationForward)
	{
		SaveIfSettingsChanged();
		base.HideScreen(isNavigationForward);
	}

	public void OnLanguageChanged(BaseEventData eventData)
	{
		Profile profile = MonoBehaviourSingleton<SystemManager>.instance.profile;
		// Without a profile the move is neither applied nor consumed.
		if (profile == null)
		{
			return;
		}
		AxisEventData axisEventData = eventData as AxisEventData;
		int selectedLanguage = m_selectedLanguage;
		switch (axisEventData.moveDir)
		{
		case MoveDirection.Left:
			// Clamped at both ends, with no wraparound.
			if (m_selectedLanguage > 0)
			{
				m_selectedLanguage--;
			}
			break;
		case MoveDirection.Right:
			if (m_selectedLanguage < m_languageSetup.data.Length - 1)
			{
				m_selectedLanguage++;
			}
			break;
		}
		if (selectedLanguage != m_selectedLanguage)
		{
			// The language is applied and text reloaded before the label is rebuilt.
			ChangeLanguage();
			SetLanguageText();
			OnMenuScreenItemSelected();
		}
		eventData.Use();
	}

	public void OnResetSelected()
	{
		// Entry 0 serves as the reset choice; the save on hide still happens if it differs from
		// the original.
		m_selectedLanguage = 0;
		ChangeLanguage();
		SetLanguageText();
	}

	private void ChangeLanguage()
	{
		SystemManager singleton = MonoBehaviourSingleton<SystemManager>.instance;
		if (singleton != null)
		{
			singleton.SetProfileLanguage(m_languageSetup.data[m_selectedLanguage].language);
			singleton.ReloadText();
		}
	}

	private void SaveIfSettingsChanged()
	{
		SystemManager singleton = MonoBehaviourSingleton<SystemManager>.instance;
		Profile profile = (singleton ? singleton.profile : null);
		if (profile != null && m_originalSelectedLanguage != m_selectedLanguage)
		{
			MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(MonoBehaviourSingleton<SavegameManager>.instance.SaveProfile());
		}
	}

	private void GetCurrentLanguage()
	{
		SystemManager instance = MonoBehaviourSingleton<SystemManager>.instance;
		SystemLanguage systemLanguage = SystemLanguage.Unknown;
		if (instance != null)
		{
			Profile currentProfile = instance.profile;
			// A profile language of 0 or less leaves SystemLanguage.Unknown. That selects an entry
			// listing Unknown if there is one, otherwise entry 0 by default.
			if (currentProfile.language > 0)
			{
				systemLanguage = instance.GetProfileLanguage();
			}
		}
		m_selectedLanguage = 0;
		for (int i = 0; i < m_languageSetup.data.Length; i++)
		{
			if (m_languageSetup.data[i].language == systemLanguage)
			{
				m_selectedLanguage = i;
				break;
			}
		}
	}

	private void SetLanguageText()
	{
		// Guards the array reads below against an index past the end.
		if (m_selectedLanguage < m_languageSetup.data.Length)
		{
			// For example, with 4 entries and index 3 the label is "< name" (no right arrow).
			string text = ((m_selectedLanguage == 0) ? string.Empty : "< ") + m_conversationGameUtility.GetText(m_languageSetup.data[m_selectedLanguage].nameIndex) + ((m_selectedLanguage == m_languageSetup.data.Length - 1) ? string.Empty : " >");
			m_languageText.Text = text;
		}
	}
}
