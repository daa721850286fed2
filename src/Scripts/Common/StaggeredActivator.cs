/*
 * Activates a list of objects one by one, waiting a set number of frames between them. A coroutine
 * started on each unpaused enable does this. Disabling deactivates the whole list. Both steps are
 * skipped while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StaggeredActivator : MonoBehaviour
{
    public int NumFramesBetweenActivations = 1;
    public List<GameObject> ObjectsToActivate = new List<GameObject>();



    private void OnEnable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Each enable starts a new coroutine. Deactivating this GameObject stops it.
        StartCoroutine(ActivateObjects());
    }

    private void OnDisable()
    {
        if (Singleton<PauseController>.instance.IsPaused)
        {
            return;
        }

        // Every listed object is deactivated, including ones the coroutine has not reached yet.
        for (int index = 0; index < ObjectsToActivate.Count; ++index)
        {
            ObjectsToActivate[index].SetActive(false);
        }
    }

    private IEnumerator ActivateObjects()
    {
        for (int index = 0; index < ObjectsToActivate.Count; ++index)
        {
            ObjectsToActivate[index].SetActive(true);

            // With NumFramesBetweenActivations 2 and three objects, they turn on at frames 0, 2
            // and 4. A value of 0 or less turns them all on in the same frame.
            for (int frameIndex = 0; frameIndex < NumFramesBetweenActivations; ++frameIndex)
            {
                yield return null;
            }
        }
    }
}
