/*
 * Drives the serialised components in its two lists from global events. After the first scene load
 * finishes it initialises them, which applies any stored data. On SavegameWillSaveEvent each
 * writes its state into the savegame, and on SavegameLoadedEvent each reapplies state from the
 * newly loaded savegame. SerialisedDataCanBeRead becomes true after either initialisation or a
 * load.
 */
using UnityEngine;

public class SerialisedDataComponentManager : DestroyableMonoBehaviourSingleton<SerialisedDataComponentManager>
{
	[HideInInspector]
	public bool SerialisedDataCanBeRead = false;

	[HideInInspector]
	public SerialisedObjectState[] SerialisedObjectStateList = new SerialisedObjectState[0];

	[HideInInspector]
	public SerialisedBlackboardVariables[] SerialisedBlackboardVariablesList = new SerialisedBlackboardVariables[0];

	protected override void Awake()
	{
		base.Awake();

		EventDispatcher<SavegameWillSaveEvent>.Subscribe(OnSavegameWillSaveEvent);
		EventDispatcher<SavegameLoadedEvent>.Subscribe(OnSavegameLoadedEvent);

		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Subscribe(OnSceneLoaderFinishedLoadingEvent);
	}

	/// <summary>
	/// Unsubscribes so the static dispatchers stop calling into this instance once it is destroyed.
	/// </summary>
	protected override void OnDestroy()
	{
		EventDispatcher<SavegameWillSaveEvent>.Unsubscribe(OnSavegameWillSaveEvent);
		EventDispatcher<SavegameLoadedEvent>.Unsubscribe(OnSavegameLoadedEvent);

		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Unsubscribe(OnSceneLoaderFinishedLoadingEvent);

		base.OnDestroy();
	}

	private void OnSavegameWillSaveEvent(SavegameWillSaveEvent ev)
	{
		for(int i = 0; i < SerialisedObjectStateList.Length; i++)
		{
			SerialisedObjectStateList[i].UpdateData();
		}

		for(int i = 0; i < SerialisedBlackboardVariablesList.Length; i++)
		{
			SerialisedBlackboardVariablesList[i].UpdateData();
		}
	}

	private void OnSavegameLoadedEvent(SavegameLoadedEvent ev)
	{
		for(int i = 0; i < SerialisedObjectStateList.Length; i++)
		{
			SerialisedObjectStateList[i].ApplyData();
		}

		for(int i = 0; i < SerialisedBlackboardVariablesList.Length; i++)
		{
			SerialisedBlackboardVariablesList[i].ApplyData();
		}

		SerialisedDataCanBeRead = true;
	}

	private void OnSceneLoaderFinishedLoadingEvent(SceneLoaderFinishedLoadingEvent ev)
	{
		// Unsubscribes first, so initialisation runs only for the first scene-loaded event this
		// instance receives.
		EventDispatcher<SceneLoaderFinishedLoadingEvent>.Unsubscribe(OnSceneLoaderFinishedLoadingEvent);

		InitSerialisedDataComponents();

		SerialisedDataCanBeRead = true;
	}

	private void InitSerialisedDataComponents()
	{
		for(int i = 0; i < SerialisedObjectStateList.Length; i++)
		{
			SerialisedObjectStateList[i].Init();
		}

		for(int i = 0; i < SerialisedBlackboardVariablesList.Length; i++)
		{
			SerialisedBlackboardVariablesList[i].Init();
		}
	}
}
