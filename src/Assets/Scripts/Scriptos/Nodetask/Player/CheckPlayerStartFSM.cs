/*
 * Passes when the scene's start FSM string equals FSMName exactly.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;

[Name("Check Player Start FSM")]
[Category("Scriptos")]
public class CheckPlayerStartFSM : ConditionTask
{
    public BBParameter<string> FSMName;
    
    protected override string info
    {
        get
        {
            return "Player Start FSM == " + FSMName;
        }
    }

    protected override bool OnCheck()
    {
        return MonoBehaviourSingleton<SceneStartParameters>.instance.StartFSM == FSMName.value;
    }
}
