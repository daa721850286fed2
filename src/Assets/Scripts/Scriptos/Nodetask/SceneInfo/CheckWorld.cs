/*
 * Passes when the current world index equals WorldIndex, which is hidden from the Inspector.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Check World")]
[Category("Scriptos")]
public class CheckWorld : ConditionTask
{
    [HideInInspector]
    public int WorldIndex;

    protected override bool OnCheck()
    {
        return DestroyableMonoBehaviourSingleton<WorldInfo>.instance.worldIndex == WorldIndex;
    }
}
