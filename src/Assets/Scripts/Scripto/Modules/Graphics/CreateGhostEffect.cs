/*
 * An action that asks a GhostEffect found under a configured object to create a ghost at a
 * position from a set of prefabs, and then completes at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Name("Create Ghost Effect")]
[Category("Core/Graphics")]
public class CreateGhostEffect : ActionTask
{
    public BBParameter<GameObject> ObjectWithGhostEffect;
    public BBParameter<Vector3> Position;
    public BBParameter<GameObject[]> GhostPrefabs;

    private GhostEffect mGhostEffect;

    protected override string OnInit()
	{
        // The component is resolved once at init and reused on every execution, so the object must
        // already be assigned when the task initialises.
        mGhostEffect = ObjectWithGhostEffect.value.GetComponentInChildrenWithAssert<GhostEffect>(false);
        return null;
    }

    protected override void OnExecute()
    {
        base.OnExecute();

        mGhostEffect.CreateGhost(Position.value, GhostPrefabs.value);

        EndAction();
    }
}
