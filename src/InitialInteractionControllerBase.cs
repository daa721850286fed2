/*
 * Screen base class that runs main-user discovery while shown, moving a static stage through
 * Inactive, StartDiscovery, WaitUser and Complete. ShowScreen arms discovery, Update starts it on
 * the next frame, and UserEngagement callbacks switch between a busy icon and a start prompt until
 * completion. A successful result marks the stage Complete, pops this screen and dispatches
 * InitialInteractionCompleteEvent, while any other result re-arms discovery for a retry. Because
 * the stage is static, it is shared by every instance and read by the NodeCanvas condition through
 * IsUserDiscoveryComplete.
 */
using UnityEngine;

public abstract class InitialInteractionControllerBase : UiMenuScreenController
{
	/// <summary>
	/// When true, each show restarts discovery even after an earlier success.
	/// </summary>
	public bool m_resetUserDiscoveryOnShow = false;
	static DiscoveryStage m_stage = DiscoveryStage.Inactive;
	/// <summary>
	/// Set to m_pcStart in Awake and not changed anywhere else in this class.
	/// </summary>
	GameObject m_startMessage = null;

	[SerializeField] private GameObject m_busyIcon;
	[SerializeField] private GameObject m_pcStart;
	[SerializeField] private GameObject m_xboxStart;
	[SerializeField] private GameObject m_ps4Start;
	[SerializeField] private GameObject m_switchStart;

	[SerializeField] private GameObject m_logoDefault;
	[SerializeField] private GameObject m_logoChinese;
	[SerializeField] private GameObject m_logoJapanese;
	[SerializeField] private GameObject m_logoKorean;

	enum DiscoveryStage : int
	{
		Inactive = 0,
		StartDiscovery,
		WaitUser,
		Complete
	}

	public static bool IsUserDiscoveryComplete
	{
		get { return (m_stage == DiscoveryStage.Complete); }
	}

	protected override void Awake()
	{
		base.Awake();

		m_startMessage = m_pcStart;
		// Resets the shared static stage, so a newly created screen starts discovery afresh even
		// if an earlier instance completed.
		ResetUserDiscoveryStage();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	public void SetupLogo()
	{
		SystemLanguage language = SystemManager.instance.GetProfileLanguage();

		m_logoDefault.SetActive(false);
		m_logoChinese.SetActive(false);
		m_logoJapanese.SetActive(false);
		m_logoKorean.SetActive(false);

		switch (language)
		{
			case SystemLanguage.Korean:
				m_logoKorean.SetActive(true);
				break;
			case SystemLanguage.Japanese:
				m_logoJapanese.SetActive(true);
				break;
			case SystemLanguage.Chinese:
				m_logoChinese.SetActive(true);
				break;
			default:
				m_logoDefault.SetActive(true);
				break;
		}
	}
	public override void ShowScreen(bool isNavigationForward)
	{
		ShowStartButton(false);
		ShowBusyIcon(false);

		SetupLogo();
		if (m_resetUserDiscoveryOnShow)
		{
			ResetUserDiscoveryStage();
		}
		// Only an Inactive stage is armed. A Complete stage stays Complete unless
		// m_resetUserDiscoveryOnShow reset it above, so the screen shows without rediscovering.
		if (m_stage == DiscoveryStage.Inactive)
		{
			m_stage = DiscoveryStage.StartDiscovery;
		}

		base.ShowScreen(isNavigationForward);
	}
	
	public override void HideScreen(bool isNavigationForward)
	{
		base.HideScreen(isNavigationForward);

		// Dropping the callbacks here keeps a hidden screen from reacting to discovery results,
		// and the stage itself is left unchanged.
		UserEngagement.engagementComplete -= OnUserDiscoveryComplete;
		UserEngagement.engagementWaitInteraction -= OnUserDiscoveryWaitInteraction;
		UserEngagement.engagementWaitBusy -= OnUserDiscovertyWaitBusy;
	}

	static void ResetUserDiscoveryStage()
	{
		m_stage = DiscoveryStage.Inactive;
	}

	void Update()
	{
		// While the stage stays StartDiscovery, including after a failed attempt or when no
		// UserEngagement exists, this retries every frame.
		if (m_stage == DiscoveryStage.StartDiscovery)
		{
			StartUserDiscovery();
		}
	}

	void StartUserDiscovery()
	{
		UserEngagement userEngagement = SystemManager.userEngagement;

		if (userEngagement != null)
		{
			// A discovery that is already running is stopped first, so only one DiscoverMainUser
			// coroutine is active.
			if (userEngagement.IsBusy())
			{
				userEngagement.StopUserDiscovery();
			}

			// Removing each handler before adding it keeps exactly one subscription per handler
			// when discovery restarts.
			UserEngagement.engagementWaitInteraction -= OnUserDiscoveryWaitInteraction;
			UserEngagement.engagementWaitInteraction += OnUserDiscoveryWaitInteraction;

			UserEngagement.engagementWaitBusy -= OnUserDiscovertyWaitBusy;
			UserEngagement.engagementWaitBusy += OnUserDiscovertyWaitBusy;

			UserEngagement.engagementComplete -= OnUserDiscoveryComplete;
			UserEngagement.engagementComplete += OnUserDiscoveryComplete;

			// The coroutine runs on the CoroutineHelper singleton rather than on this component.
			MonoBehaviourSingleton<CoroutineHelper>.instance.StartCoroutine(userEngagement.DiscoverMainUser());

			m_stage = DiscoveryStage.WaitUser;
		}
	}

	void ShowStartButton(bool enable)
	{
		if (m_startMessage != null)
		{
			m_startMessage.SetActive(enable);
		}
	}

	void ShowBusyIcon(bool enable)
	{
		m_busyIcon.SetActive(enable);
	}

	void OnUserDiscoveryWaitInteraction(UserEngagement.EngagementResult result)
	{
		ShowBusyIcon(false);
		ShowStartButton(true);
	}

	void OnUserDiscovertyWaitBusy(UserEngagement.EngagementResult result)
	{
		ShowBusyIcon(true);
		ShowStartButton(false);
	}

	void OnUserDiscoveryComplete(UserEngagement.EngagementResult result)
	{
		ShowBusyIcon(false);
		ShowStartButton(false);

		UserEngagement.engagementComplete -= OnUserDiscoveryComplete;
		UserEngagement.engagementWaitInteraction -= OnUserDiscoveryWaitInteraction;
		UserEngagement.engagementWaitBusy -= OnUserDiscovertyWaitBusy;

		if (result == UserEngagement.EngagementResult.Success)
		{
			m_stage = DiscoveryStage.Complete;

			m_menuController.PopScreen(this, true);

			EventDispatcher<InitialInteractionCompleteEvent>.Dispatch();
		}
		else
		{
			// Going back to StartDiscovery makes Update start a new attempt on the next frame,
			// which also re-adds the callbacks removed above.
			m_stage = DiscoveryStage.StartDiscovery;
		}
	}
}
