/*
 * In Awake, each listed object is switched on and then off again, and the start state in its
 * GameObjectDataCache is refreshed while it is inactive. The PauseController is paused around the
 * whole pass, so pause-aware OnEnable/OnDisable handlers skip their work.
 */
using UnityEngine;

public class DeactivatedOnStartTracker : MonoBehaviour
{
    public DeactivatedOnStartTrackerStateToggled StateToggled;

    public GameObject[] GameObjects;

    private void Awake()
    {
        Singleton<PauseController>.instance.Pause(true);
        // Every object is activated in a first pass before any is deactivated, so each has been
        // active once. Null entries are skipped in both passes.
        for (int i = 0; i < GameObjects.Length; i++)
        {
            GameObject gameObject = GameObjects[i];
            if ((bool)gameObject)
            {
                gameObject.SetActive(true);
            }
        }
        for (int j = 0; j < GameObjects.Length; j++)
        {
            GameObject gameObject2 = GameObjects[j];
            if (!(bool)gameObject2)
            {
                continue;
            }
            gameObject2.SetActive(false);
            GameObjectDataCache component = gameObject2.GetComponent<GameObjectDataCache>();
            if ((bool)component)
            {
                component.UpdateStartState();
            }
        }
        Singleton<PauseController>.instance.Pause(false);
    }
}
