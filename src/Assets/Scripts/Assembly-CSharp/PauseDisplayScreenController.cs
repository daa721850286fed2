/*
 * Pause-menu display settings: resolution, graphics quality, vSync and fullscreen. Awake builds a
 * resolution list without repeated sizes and restores the saved resolution and quality indices
 * from PlayerPrefs. Each left or right handler steps its index and clamps it at the ends instead
 * of wrapping. It stores the choice (resolution, quality and fullscreen in PlayerPrefs, vSync in
 * the profile) and rebuilds a label with "<" and ">" markers that disappear at the ends.
 * Resolution changes are debounced by a one-second unscaled timer that each step restarts; the
 * stored resolution is applied when the timer runs out, on submit, or on hide. Quality and vSync
 * take effect immediately. Only a vSync change triggers a profile save when the screen hides.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PauseDisplayScreenController : UiMenuScreenController
{
	[SerializeField]
	private UITextController m_resolutionText;

	[SerializeField]
	private UITextController m_qualityText;

	[SerializeField]
	private Toggle m_fullScreenToggle;

	[SerializeField]
	private GameObject m_vSyncObject;

	[SerializeField]
	private UITextController m_vSyncText;

	[SerializeField]
	private TextData m_qualityTextData;

	[SerializeField]
	private LocalisedTextObject[] m_qualityStrings;

	[SerializeField]
	private TextData m_vSyncTextData;

	/// <summary>
	/// Deduplicated copy of Screen.resolutions; m_selectedResolution indexes it.
	/// </summary>
	private Resolution[] m_resolutions;

	private LocalisationGameUtility m_conversationGameUtility;

	private LocalisationGameUtility m_vSyncConversationGameUtility;

	private int m_selectedResolution;

	private int m_selectedQuality;

	private int m_originalVSync;

	private int m_selectedVSync;

	/// <summary>
	/// A value above zero means a resolution change is pending. OnResolutionChanged starts the
	/// delay coroutine only when it finds the timer at or below zero. OnResolutionSelected and
	/// SaveIfSettingsChanged apply the resolution and zero the timer when it is above zero. Because
	/// it starts at 1, the first of these calls behaves as if a change were pending.
	/// </summary>
	private float m_changeResolutionTimer = 1f;

	protected override void Awake()
	{
		base.Awake();
		Resolution[] resolutions = Screen.resolutions;
		List<Resolution> list = new List<Resolution>(resolutions.Length);
		int i;
		// Each entry is compared only with the last one kept, so only adjacent duplicates
		// collapse. For example, 1920x1080@60, 1920x1080@144 and 2560x1440@60 leave two entries.
		for (i = 0; i < resolutions.Length; i++)
		{
			Resolution item = resolutions[i];
			if (list.Count <= 0)
			{
				list.Add(item);
				continue;
			}
			Resolution resolution = list[list.Count - 1];
			if (item.width != resolution.width || item.height != resolution.height)
			{
				list.Add(item);
			}
		}
		m_resolutions = list.ToArray();
		m_selectedResolution = 0;
		m_selectedQuality = 0;
		// Missing keys read as 0, so with no saved resolution nothing matches and index 0 stays
		// selected.
		int @int = PlayerPrefs.GetInt(ProfileBase.PrefResolutionWidth);
		int int2 = PlayerPrefs.GetInt(ProfileBase.PrefResolutionHeight);
		int j;
		for (j = 0; j < m_resolutions.Length; j++)
		{
			if (m_resolutions[j].width == @int && m_resolutions[j].height == int2)
			{
				m_selectedResolution = j;
				break;
			}
		}
		m_selectedQuality = PlayerPrefs.GetInt(ProfileBase.PrefGraphicsQuality);
		// Keeps a stale stored value inside the label array. For example, a stored 5 with 3
		// quality strings becomes 2.
		m_selectedQuality = Mathf.Clamp(m_selectedQuality, 0, m_qualityStrings.Length - 1);
	}

	protected override void Start()
	{
		base.Start();
		m_conversationGameUtility = new LocalisationGameUtility(m_qualityTextData);
		m_vSyncConversationGameUtility = new LocalisationGameUtility(m_vSyncTextData);
	}

	public override void ShowScreen(bool isNavigationForward)
	{
		base.ShowScreen(isNavigationForward);
		SetResolutionText();
		SetQualityText();
		SetVSyncText();
		SetFullScreenToggle();
		Profile profile = MonoBehaviourSingleton<SystemManager>.instance.profile;
		if (profile != null)
		{
			// Both copies start from the profile; the original is kept for the save check on hide.
			m_originalVSync = profile.vSync;
			m_selectedVSync = profile.vSync;
		}
	}

	public void OnResolutionChanged(BaseEventData eventData)
	{
		AxisEventData axisEventData = eventData as AxisEventData;
		int selectedResolution = m_selectedResolution;
		switch (axisEventData.moveDir)
		{
		case MoveDirection.Left:
			// Stops at both ends instead of wrapping.
			if (m_selectedResolution > 0)
			{
				m_selectedResolution--;
			}
			break;
		case MoveDirection.Right:
			if (m_selectedResolution < m_resolutions.Length - 1)
			{
				m_selectedResolution++;
			}
			break;
		}
		if (selectedResolution != m_selectedResolution)
		{
			// PlayerPrefs holds the chosen size; SetResolutionText and ChangeScreenResolution read
			// it back from there.
			PlayerPrefs.SetInt(ProfileBase.PrefResolutionWidth, m_resolutions[m_selectedResolution].width);
			PlayerPrefs.SetInt(ProfileBase.PrefResolutionHeight, m_resolutions[m_selectedResolution].height);
			SetResolutionText();
			OnMenuScreenItemSelected();
			// Debounce: a timer above zero means a countdown is already active, so it is only
			// refilled to one second. Otherwise a new coroutine starts. Three quick steps
			// therefore produce one resolution change, about a second after the last step.
			bool flag = m_changeResolutionTimer > 0f;
			m_changeResolutionTimer = 1f;
			if (!flag)
			{
				StartCoroutine(ChangeResolutionAfterDelay());
			}
		}
		eventData.Use();
	}

	private IEnumerator ChangeResolutionAfterDelay()
	{
		while (m_changeResolutionTimer > 0f)
		{
			// Unscaled time keeps the countdown running even when Time.timeScale is 0.
			m_changeResolutionTimer -= Time.unscaledDeltaTime;
			yield return null;
		}
		ChangeScreenResolution();
	}

	public void OnResolutionSelected(BaseEventData eventData)
	{
		// Submitting applies a pending resolution at once instead of waiting out the delay.
		if (m_changeResolutionTimer > 0f)
		{
			m_changeResolutionTimer = 0f;
			ChangeScreenResolution();
		}
		OnMenuScreenItemSelected();
	}

	public void OnQualityChanged(BaseEventData eventData)
	{
		AxisEventData axisEventData = eventData as AxisEventData;
		int selectedQuality = m_selectedQuality;
		switch (axisEventData.moveDir)
		{
		case MoveDirection.Left:
			if (m_selectedQuality > 0)
			{
				m_selectedQuality--;
			}
			break;
		case MoveDirection.Right:
			if (m_selectedQuality < m_qualityStrings.Length - 1)
			{
				m_selectedQuality++;
			}
			break;
		}
		if (selectedQuality != m_selectedQuality)
		{
			PlayerPrefs.SetInt(ProfileBase.PrefGraphicsQuality, m_selectedQuality);
			SetQualityText();
			// ChangeQuality reads the level back from the PlayerPrefs value stored above.
			ChangeQuality();
			OnMenuScreenItemSelected();
		}
		eventData.Use();
	}

	public void OnVSyncChanged(BaseEventData eventData)
	{
		AxisEventData axisEventData = eventData as AxisEventData;
		int selectedVSync = m_selectedVSync;
		switch (axisEventData.moveDir)
		{
		case MoveDirection.Left:
			if (m_selectedVSync > 0)
			{
				m_selectedVSync--;
			}
			break;
		case MoveDirection.Right:
			// The upper bound comes from the number of vSync text entries, so each vSync value is
			// also its label index.
			if (m_selectedVSync < m_vSyncConversationGameUtility.Count - 1)
			{
				m_selectedVSync++;
			}
			break;
		}
		if (selectedVSync != m_selectedVSync)
		{
			Profile profile = MonoBehaviourSingleton<SystemManager>.instance.profile;
			// Without a profile the index still moves, but nothing is stored or applied, and
			// SetVSyncText leaves the label unchanged.
			if (profile != null)
			{
				profile.vSync = m_selectedVSync;
				MonoBehaviourSingleton<ApplicationSettings>.instance.SetVSyncCount(profile.vSync);
			}
			SetVSyncText();
			OnMenuScreenItemSelected();
		}
		eventData.Use();
	}

	private void SetResolutionText()
	{
		int @int = PlayerPrefs.GetInt(ProfileBase.PrefResolutionWidth);
		int int2 = PlayerPrefs.GetInt(ProfileBase.PrefResolutionHeight);
		// The numbers come from PlayerPrefs and the arrows from the index. For example, with 3
		// entries and index 0 the label is "1280 x 720 >" (no left arrow).
		string text = ((m_selectedResolution == 0) ? string.Empty : "< ") + string.Format("{0} x {1}", @int, int2) + ((m_selectedResolution == m_resolutions.Length - 1) ? string.Empty : " >");
		m_resolutionText.Text = text;
	}

	public void OnFullScreenToggled()
	{
		// Fullscreen is stored and applied immediately together with the stored resolution,
		// without the debounce delay.
		int value = (m_fullScreenToggle.isOn ? 1 : 0);
		PlayerPrefs.SetInt(ProfileBase.PrefFullscreen, value);
		ChangeScreenResolution();
	}

	private void SetVSyncText()
	{
		Profile profile = MonoBehaviourSingleton<SystemManager>.instance.profile;
		if (profile != null)
		{
			int vSync = profile.vSync;
			// The vSync value itself selects the label text, with the arrows hidden at 0 and at
			// Count - 1.
			string text = ((vSync == 0) ? string.Empty : "< ") + m_vSyncConversationGameUtility.GetText(vSync) + ((vSync == m_vSyncConversationGameUtility.Count - 1) ? string.Empty : " >");
			m_vSyncText.Text = text;
		}
	}

	private void SetFullScreenToggle()
	{
		// The toggle reflects the actual Screen.fullScreen state, not the PlayerPrefs value.
		m_fullScreenToggle.isOn = Screen.fullScreen;
	}

	private void ChangeScreenResolution()
	{
		int @int = PlayerPrefs.GetInt(ProfileBase.PrefResolutionWidth);
		int int2 = PlayerPrefs.GetInt(ProfileBase.PrefResolutionHeight);
		int int3 = PlayerPrefs.GetInt(ProfileBase.PrefFullscreen);
		MonoBehaviourSingleton<ApplicationSettings>.instance.SetResolution(@int, int2, int3 != 0);
	}

	private void SetQualityText()
	{
		int @int = PlayerPrefs.GetInt(ProfileBase.PrefGraphicsQuality);
		// Clamped again because PlayerPrefs may hold a value outside the label array.
		@int = Mathf.Clamp(@int, 0, m_qualityStrings.Length - 1);
		int localisedTextIndex = m_qualityStrings[@int].LocalisedTextIndex;
		string text = ((@int == 0) ? string.Empty : "< ") + m_conversationGameUtility.GetText(localisedTextIndex) + ((@int == m_qualityStrings.Length - 1) ? string.Empty : " >");
		m_qualityText.Text = text;
	}

	private void ChangeQuality()
	{
		int @int = PlayerPrefs.GetInt(ProfileBase.PrefGraphicsQuality);
		MonoBehaviourSingleton<ApplicationSettings>.instance.SetQualityLevel(@int);
		Profile profile = MonoBehaviourSingleton<SystemManager>.instance.profile;
		if (profile != null)
		{
			// The profile's vSync is applied after the quality level, so the player's vSync choice
			// is what remains in effect.
			MonoBehaviourSingleton<ApplicationSettings>.instance.SetVSyncCount(profile.vSync);
		}
	}

	public override void HideScreen(bool isNavigationForward)
	{
		SaveIfSettingsChanged();
		base.HideScreen(isNavigationForward);
	}

	private void SaveIfSettingsChanged()
	{
		// Flushes any pending resolution before the screen leaves, so a change made within the
		// last second is not lost.
		if (m_changeResolutionTimer > 0f)
		{
			m_changeResolutionTimer = 0f;
			ChangeScreenResolution();
		}
		SystemManager singleton = MonoBehaviourSingleton<SystemManager>.instance;
		Profile profile = (singleton ? singleton.profile : null);
		// Resolution, quality and fullscreen live in PlayerPrefs, so only a vSync difference from
		// ShowScreen triggers the profile save.
		if (profile != null && m_originalVSync != profile.vSync)
		{
			MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(MonoBehaviourSingleton<SavegameManager>.instance.SaveProfile());
		}
	}
}
