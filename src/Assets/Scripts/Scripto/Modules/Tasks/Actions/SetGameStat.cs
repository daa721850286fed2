/*
 * Increments a game stat, or sets it to a given value, through the GameStatManager singleton, and
 * then ends in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

[Name("Set Game Stat")]
[Category("Scriptos")]
public class SetGameStat : ActionTask
{
    public BBParameter<EGameStats> Stat;
    /// <summary>
    /// Change is a plain field, so the mode is picked in the inspector. NewValue is hidden and only
    /// read in Set mode.
    /// </summary>
    public EStatChange Change;
    [HideInInspector]
    public BBParameter<int> NewValue;

    protected override string info { get { switch (Change)
                                            { 
                                                case EStatChange.Increment:
                                                    return "Increment " + Stat.ToString();
                                                case EStatChange.Set:
                                                default:
                                                    return "Set " + Stat.ToString() + " to " + NewValue;    
                                            } 
    } }

    public enum EStatChange { Increment, Set }

    protected override void OnExecute()
    {
        base.OnUpdate();

        // Any value other than Increment is handled as Set through the shared default label, both
        // here and in info.
        switch (Change)
        {
            case EStatChange.Increment:
                GameStatManager.instance.IncrementGameStat(Stat.value);
                break;
            case EStatChange.Set:
            default:
                GameStatManager.instance.SetGameStat(Stat.value, NewValue.value);
                break;
        }

        EndAction();
    }
}
