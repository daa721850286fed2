/*
 * Shows the loading icon and rotating tips in answer to scene loader events. When the load screen
 * has loaded, it waits a frame, dispatches the pre-load-interaction-complete event and turns the
 * icon and tips on. When loading or scene activation finishes, it turns them off and a frame later
 * dispatches the load-screen-finished event. Subclasses that override the two coroutines must call
 * the matching protected method, or its event is never sent. The tip index is static, so later
 * loading screens resume the tip order.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadingScreenController : MonoBehaviour
{
	[SerializeField] private LoadingScreenTipController m_tipController;
	[SerializeField] protected TextData m_tipConversationData;

	private static int m_tipIndex = 0;
	protected LocalisationGameUtility m_tipConversationUtility;

	[SerializeField] private float m_tipDisplayTime = 4f;
	private WaitForUnscaledSeconds mTipUpdateWait;

	public GameObject LoadingIcon;

	private Coroutine mLoadingTipsCoroutine;

	protected virtual void Awake()
	{
		EventDispatcher<SceneLoaderLoadScreenLoaded>.Subscribe(OnSceneLoaderLoadScreenLoaded);
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Subscribe(OnSceneLoaderFinishedLoadingEvent);
		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Subscribe(OnSceneLoaderFinishedSetActiveSceneEvent);
	}

	protected virtual void Start()
	{
		if (m_tipConversationData != null)
		{
			m_tipConversationUtility = new LocalisationGameUtility(m_tipConversationData, false);
			// The tip utility and its wait exist only when tip data is assigned, and the tip cycle
			// uses both.
			mTipUpdateWait = new WaitForUnscaledSeconds(m_tipDisplayTime);
		}

		EnableLoadingScreenElements(false);
	}

	protected virtual void OnDestroy()
	{
		EventDispatcher<SceneLoaderLoadScreenLoaded>.Unsubscribe(OnSceneLoaderLoadScreenLoaded);
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Unsubscribe(OnSceneLoaderFinishedLoadingEvent);
		EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Unsubscribe(OnSceneLoaderFinishedSetActiveSceneEvent);
	}

	private IEnumerator TipsDisplayControl()
	{
		bool shouldAnimateTransition = false;

		// A stored index past the end, for example from a shorter tip set, is wrapped to the first
		// tip.
		if (m_tipIndex >= m_tipConversationUtility.Count)
			m_tipIndex = 0;

		// animate the tip box in after we have set which tip will be used
		while(true)
		{
			// The first tip shows without a transition animation; every later one animates.
			m_tipController.TransitionToNextTip(m_tipConversationUtility.GetText(m_tipIndex, PlayerType.MainPlayer), shouldAnimateTransition);

			bool isValidToolTip = false;
			int tipAttempts = 0;
			// Moves to the next non-empty tip, trying at most Count entries: with 3 tips at index
			// 1 and all empty, it tries 2, 0 and 1, then stops back at 1.
			while(!isValidToolTip && tipAttempts < m_tipConversationUtility.Count)
			{
				++tipAttempts;
				++m_tipIndex; // make sure you are choosing a new tip to display

				if (m_tipIndex >= m_tipConversationUtility.Count)
					m_tipIndex = 0;

				string toolTipText = m_tipConversationUtility.GetText(m_tipIndex, PlayerType.MainPlayer);
				if(toolTipText != null && toolTipText != string.Empty)
				{
					isValidToolTip = true;
				}
			}

			shouldAnimateTransition = true;

			// Resetting lets the one wait object time each tip afresh.
			mTipUpdateWait.Reset();
			yield return mTipUpdateWait;
		}
	}

	private void OnSceneLoaderLoadScreenLoaded(SceneLoaderLoadScreenLoaded ev)
	{
		StartCoroutine(OnLoadScreenLoaded());
	}

	private void OnSceneLoaderFinishedLoadingEvent(SceneLoaderFinishedLoadingEvent ev)
	{
		EnableLoadingScreenElements(false);
		StartCoroutine(OnSceneLoadingComplete());
	}

	private void OnSceneLoaderFinishedSetActiveSceneEvent(SceneLoaderFinishedSetActiveSceneEvent ev)
	{
		EnableLoadingScreenElements(false);
		StartCoroutine(OnSceneLoadingComplete());
	}

	void EnableLoadingScreenElements(bool enable)
	{
		LoadingIcon.SetActive(enable);

		m_tipController.gameObject.SetActive(enable);

		// Any running tip cycle is stopped first, so two cycles never run at once.
		if (this.mLoadingTipsCoroutine != null)
		{
			this.StopCoroutine(this.mLoadingTipsCoroutine);
			this.mLoadingTipsCoroutine = null;
		}
		if (enable)
		{
			// start running the tips
			this.mLoadingTipsCoroutine = this.StartCoroutine(TipsDisplayControl());
		}
	}

	protected virtual IEnumerator OnLoadScreenLoaded()
	{
		yield return null;

		LoadingScreenPreLoadInteractionComplete();
	}

	protected void LoadingScreenPreLoadInteractionComplete()
	{
		EventDispatcher<SceneLoaderLoadScreenPreLoadInteractionComplete>.Dispatch();

		EnableLoadingScreenElements(true);
	}

	protected virtual IEnumerator OnSceneLoadingComplete()
	{
		// wait on extra frame
		yield return null;

		OnLoadingScreenFinished();
	}

	protected void OnLoadingScreenFinished()
	{
		EventDispatcher<SceneLoaderLoadScreenFinished>.Dispatch();
	}
}
