/*
 * Destroys the GameObject held in the Destroy blackboard variable and ends at once.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Category("Scriptos/Tonics"), Name("Tonic GameObject Destroy")]
public class TonicGameObjectDestroy : ActionTask
{

    [BlackboardOnly]
    public BBParameter<GameObject> Destroy;

    protected override string info
    {
        get
        {
            return string.Format("Destroy {0}", Destroy);
        }
    }

    protected override void OnExecute()
    {
        base.OnExecute();
        // Unity defers the actual destruction to the end of the current frame.
        UnityEngine.Object.Destroy(this.Destroy.value);
        EndAction();
    }
}
