/*
 * Moves and rotates each object in Objects onto a randomly chosen transform from Positions, and
 * ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using System.Collections.Generic;

[Name("Assign Positions Randomly")]
[Category("Scriptos")]
public class AssignPositionsRandomly : ActionTask
{
    public BBParameter<List<Transform>> Objects;
    public BBParameter<List<Transform>> Positions;
    protected override string info { get { return "Assign Positions Randomly to " + Objects; } }

    protected override void OnExecute()
    {
        base.OnExecute();
        AssignPositions();
        EndAction();
    }

    public void AssignPositions()
    {
        List<int> positionsAssigned = new List<int>();

        int randomPosition = 0;
        int positionIndex = 0;
        // Used positions are redrawn until every position has been used once; after that, repeats
        // are allowed. For example, 3 objects over 2 positions give the first two objects
        // different positions, and the third may take either.
        while (positionIndex < Objects.value.Count)
        {
            randomPosition = UnityEngine.Random.Range(0, Positions.value.Count);
            if (positionsAssigned.Contains(randomPosition) && positionsAssigned.Count < Positions.value.Count)
                continue;
            positionsAssigned.Add(randomPosition);
            Objects.value[positionIndex].position = Positions.value[randomPosition].position;
            Objects.value[positionIndex].rotation = Positions.value[randomPosition].rotation;
            ++positionIndex;
        }
    }
}
