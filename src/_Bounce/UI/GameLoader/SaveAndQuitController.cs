/*
 * Leaves the current game and returns to the splash scene, with or without saving first. Both
 * entry points remove all players and disable input maps, then run DoQuit as a coroutine.
 * SaveAndQuit waits for SaveSlot to finish before unloading the game; Quit unloads it at once.
 * DoQuit fades out the HUD silhouette if it is faded in and waits for FadeOutEnd. It then invokes
 * the callback, interrupts any scene load and loads the splash scene.
 */
using System;
using System.Collections;

using UnityEngine;

public class SaveAndQuitController : DestroyableMonoBehaviourSingleton<SaveAndQuitController>
{
    private bool mIsQuitFadeOutCompleted = false;

    public void SaveAndQuit(Action willQuitCallback)
    {
        SystemManager systemManager = SystemManager.instance;
        systemManager.RemoveAllPlayers();
        systemManager.EnableAllInputMaps(false);

        StartCoroutine(DoSaveAndQuit(willQuitCallback));
    }

    public void Quit(Action willQuitCallback)
    {
        SystemManager systemManager = SystemManager.instance;
        systemManager.RemoveAllPlayers();
        systemManager.EnableAllInputMaps(false);

        SavegameManager.instance.UnloadGame();

        StartCoroutine(DoQuit(willQuitCallback));
    }

    private IEnumerator DoSaveAndQuit(Action willQuitCallback)
    {
        SavegameManager savegameManager = SavegameManager.instance;
        yield return savegameManager.SaveSlot();
        savegameManager.UnloadGame();

        StartCoroutine(DoQuit(willQuitCallback));
    }

    private IEnumerator DoQuit(Action willQuitCallback)
    {
        if (HudSilhouetteController.exists && HudSilhouetteController.instance.IsFadeIn)
        {
            mIsQuitFadeOutCompleted = true;
            // The FadeOutEnd handler is subscribed before Animate, so an end event raised during
            // Animate is still caught.
            EventDispatcher<FadeOutEnd>.Subscribe(OnQuitFadeOutCompleted);

            mIsQuitFadeOutCompleted = false;
            HudSilhouetteController.instance.Animate(true);

            // There is no timeout; the coroutine waits until the FadeOutEnd handler sets the flag.
            while (!mIsQuitFadeOutCompleted)
            {
                yield return null;
            }
        }

        if (willQuitCallback != null)
        {
            // The callback runs after any fade and before players are removed again and the splash
            // scene is requested.
            willQuitCallback();
        }

        SystemManager systemManager = SystemManager.instance;
        systemManager.RemoveAllPlayers();

        // InterruptLoad runs before the splash scene is requested.
        SceneTransitionController.instance.InterruptLoad();

        EScenes sceneToLoad = EScenes._Bounce_Frontend_Splash;
        SceneTransitionController.instance.LoadScene(sceneToLoad);
    }

    void OnQuitFadeOutCompleted(FadeOutEnd ev)
    {
        // The handler unsubscribes itself, so only the first FadeOutEnd after Animate counts.
        EventDispatcher<FadeOutEnd>.Unsubscribe(OnQuitFadeOutCompleted);
        mIsQuitFadeOutCompleted = true;
    }
}
