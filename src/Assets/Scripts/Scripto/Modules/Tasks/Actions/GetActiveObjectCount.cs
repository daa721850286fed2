/*
 * Counts the entries of Objects that are non-null and activeSelf, and writes the total to a
 * blackboard int.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Get Active Object Count")]
[Category("Scriptos/GameObject")]
public class GetActiveObjectCount : ActionTask
{
    public BBParameter<List<GameObject>> Objects;
    [BlackboardOnly]
    public BBParameter<int> ObjectCount;

    protected override string info { get { return "Get Active Object Count in " + Objects; } }

    protected override void OnExecute()
    {
        int objectCount = 0;

        for (int objectIndex = 0; objectIndex < Objects.value.Count; objectIndex++)
        {
            // activeSelf reads the object's own flag, so an object under an inactive parent still
            // counts. Null or destroyed entries fail Unity's null comparison and are skipped.
            if ((Objects.value[objectIndex] != null) && Objects.value[objectIndex].activeSelf)
                objectCount++;
        }

        ObjectCount.value = objectCount;
        EndAction();
    }
}
