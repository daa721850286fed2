/*
 * Exposes the entrance's State as a LevelState and as five bool properties. Each bool reads or
 * sets one LevelState value within State using bitwise operations.
 */
using UnityEngine;

public class LevelEntranceHelper : MonoBehaviour
{
	public LevelEntrance LevelEntrance;

    public LevelState LevelState
    {
        get { return LevelEntrance.State; }
        set { LevelEntrance.State = value; }
    }

    public bool State1Active
    {
        get { return IsStateActive(LevelState.State1); }
        set { SetStateActive(LevelState.State1, value); } 
    }

    public bool State2Active
    {
        get { return IsStateActive(LevelState.State2); }
        set { SetStateActive(LevelState.State2, value); } 
    }

    public bool State3Active
    {
        get { return IsStateActive(LevelState.State3); }
        set { SetStateActive(LevelState.State3, value); } 
    }

    public bool State4Active
    {
        get { return IsStateActive(LevelState.State4); }
        set { SetStateActive(LevelState.State4, value); } 
    }

    public bool State5Active
    {
        get { return IsStateActive(LevelState.State5); }
        set { SetStateActive(LevelState.State5, value); } 
    }

    private bool IsStateActive(LevelState levelState)
    {
        // True only when every bit of levelState is also set in State.
        return (LevelEntrance.State & levelState) == levelState;
    }

    private void SetStateActive(LevelState levelState, bool isActive)
    {
        if(isActive)
        {
            // OR adds the given bits and leaves the others as they are, while AND with the
            // complement clears only those bits.
            LevelEntrance.State = LevelEntrance.State | levelState;
        }
        else
        {
            LevelEntrance.State = LevelEntrance.State & ~levelState;
        }
    }
}
