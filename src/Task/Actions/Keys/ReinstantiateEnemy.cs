/*
 * Destroys the enemy managed by the parent Enemy2DPrefabHolder, re-enables instantiation and has
 * the holder check it again, then ends at once. The holder is found once in OnInit.
 */
using ParadoxNotion.Design;



public class ReinstantiateEnemy : NodeCanvas.Framework.ActionTask
{

    private Enemy2DPrefabHolder mPrefabHolder;

    protected override string OnInit()
    {
        mPrefabHolder = agent.GetComponentInParentWithAssert<Enemy2DPrefabHolder>();
        return null;
    }

    protected override void OnExecute()
    {
        mPrefabHolder.DestroyEnemy();
        mPrefabHolder.EnableInstantiation();
        mPrefabHolder.CheckInstantiation();
        EndAction();
    }
}
