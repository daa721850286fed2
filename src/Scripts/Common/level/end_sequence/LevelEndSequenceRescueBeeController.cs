/*
 * Chooses which bee the level end sequence shows. In 2D scenes it uses the bee guard data of the
 * level at the FirstValidStateIndex index when a bee was rescued, and none otherwise. Outside 2D
 * it uses the overworld bee guard data carried by the event. The data is cleared when the sequence
 * finishes.
 */
using UnityEngine;

public class LevelEndSequenceRescueBeeController : MonoBehaviour
{
	public UIBeePrefabController BeePrefabController;

    private void Awake ()
    {
        EventDispatcher<LevelEndSequenceStartedEvent>  .Subscribe(OnLevelEndSequenceStarted);
        EventDispatcher<LevelEndSequenceFinishedEvent> .Subscribe(OnLevelEndSequenceFinished);
    }

    private void Start ()
    {
        // The subscriptions are made in Awake, before the object is hidden here.
        gameObject.SetActive(false);
    }

    private void OnDestroy ()
    {
        EventDispatcher<LevelEndSequenceStartedEvent>  .Unsubscribe(OnLevelEndSequenceStarted);
        EventDispatcher<LevelEndSequenceFinishedEvent> .Unsubscribe(OnLevelEndSequenceFinished);
    }

    private void OnLevelEndSequenceStarted (LevelEndSequenceStartedEvent ev)
    {
        var worldInfo = WorldInfo.instance;

        if (worldInfo.IsScene2D)
        {
            if (ev.DidRescueBee)
            {
                var levelState = ev.LevelState;
                var preStateIndex = levelState.FirstValidStateIndex();
                var worldData = worldInfo.worldData;
                var levelData = worldData.levels[preStateIndex];

                BeePrefabController.BeeGuardData = levelData.beeGuardData;
            }
            else
            {
                BeePrefabController.BeeGuardData = null;
            }
        }
        else
        {
            BeePrefabController.BeeGuardData = ev.OverworldBeeGuardData;
        }
    }

    private void OnLevelEndSequenceFinished (LevelEndSequenceFinishedEvent ev)
    {
        BeePrefabController.BeeGuardData = null;
    }
}
