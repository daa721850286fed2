using UnityEngine;
using ParadoxNotion.Design;
using NodeCanvas.Framework;
using UnityEngine.Playables;

[Category("Animation")]
public class IsPlayableDirectorFinished : ConditionTask<PlayableDirector>
{
    //Called when the task is enabled and should check for its condition
    protected override bool OnCheck(){
        // Paused and stopped both count as finished; only Playing returns false.
        return agent.state != PlayState.Playing;
    }
}
