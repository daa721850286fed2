/*
 * Calls SetActive with one flag on every non-null object in a list, and ends in the same frame.
 * The editor summary names a single object or reports the list's count.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Set Objects Active")]
[Category("Scriptos")]
public class SetObjectsActive : ActionTask
{
    public BBParameter<List<GameObject>> ObjectsToSetActive;
    public BBParameter<bool> Active;

    protected override string info
    {
        get
        {
            // The summary counts non-null entries. Exactly one gives a label with the list's first
            // entry's name. More than one reports the full list count, nulls included. None falls
            // back to the default info.
            if (ObjectsToSetActive.value != null && ObjectsToSetActive.value.Count > 0)
            {
                int numObjectsToActivate = 0;
                for (int gameObjectIndex = 0; gameObjectIndex < ObjectsToSetActive.value.Count; gameObjectIndex++)
                {
                    if (ObjectsToSetActive.value[gameObjectIndex] != null)
                        numObjectsToActivate++;
                }

                if (numObjectsToActivate == 1)
                    return "Set " + ObjectsToSetActive.value[0].name + " Active = " + Active;
                else if (numObjectsToActivate > 1)
                    return "Set " + ObjectsToSetActive.value.Count + " Objects Active = " + Active;
            }

            return base.info;
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Null entries are skipped, but the list itself has to be set.
        for (int gameObjectIndex = 0; gameObjectIndex < ObjectsToSetActive.value.Count; gameObjectIndex++)
        {
            if (ObjectsToSetActive.value[gameObjectIndex] != null)
                ObjectsToSetActive.value[gameObjectIndex].SetActive(Active.value);
        }

        EndAction();
    }
}
