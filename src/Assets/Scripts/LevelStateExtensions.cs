/*
 * Extension helpers for Level2DDirection and LevelState. For directions they give a signed scalar,
 * a facing rotation, a horizontal inverse and a unit vector. For LevelState, which is treated as
 * bit flags, they give the flag count, the index of the first flag and a scene configuration
 * number.
 */
using UnityEngine;

public static class Level2DDirectionExtensions
{    
    public static int AsScalar(this Level2DDirection dir)
    {
        // None gives 0, Left and Down give -1, and Up and Right give 1.
        return (dir == Level2DDirection.None) ? 0 :
            (dir == Level2DDirection.Left || dir == Level2DDirection.Down) ? -1 : 1;
    }

    public static Quaternion AsQuaternion(this Level2DDirection dir)
    {
        // Only Left and Right produce a rotation; Up, Down and None give identity.
        return (dir == Level2DDirection.Left) ? Quaternion.LookRotation(Vector3.left) :
            (dir == Level2DDirection.Right) ? Quaternion.LookRotation(Vector3.right) : Quaternion.identity;
    }

    public static Level2DDirection Inverse(this Level2DDirection dir)
    {
        // None stays None and Left becomes Right. Right, Up and Down all become Left.
        return (dir == Level2DDirection.None) ? dir :
            (Level2DDirection)((dir == Level2DDirection.Left) ? 
                Level2DDirection.Right : Level2DDirection.Left);
    }

    public static Vector2 AsVector(this Level2DDirection dir)
    {
        switch (dir)
        {
            case Level2DDirection.Up:
                return Vector2.up;
            case Level2DDirection.Down:
                return Vector2.down;
            case Level2DDirection.Left:
                return Vector2.left;
            case Level2DDirection.Right:
                return Vector2.right;
            default:
                // None, and any other value, gives a zero vector.
                return Vector2.zero;
        }
    }
}

public static class LevelStateExtensions
{
    public static readonly LevelState[] Values = (LevelState[])System.Enum.GetValues(typeof(LevelState));
    /// <summary>
    /// One less than the number of declared LevelState values.
    /// </summary>
    public static readonly int MaxValidStates = Values.Length - 1;

    public static int NumValidStates(this LevelState levelState)
    {
        // Reinterprets the state as uint so it can be read as a set of flag bits.
        return (int)((uint)levelState).BitsSet();
    }

    public static int FirstValidStateIndex(this LevelState levelState)
    {
        // None returns 0 directly instead of asking IndexOfFirstBitSet about a value with no bits
        // set.
        return (levelState == LevelState.None ? 0 : (int)((uint)levelState).IndexOfFirstBitSet());
    }

    public static int SceneConfiguration(this LevelState levelState)
    {
        // Values 0 and 1 both map to configuration 0, and larger values pass through. For example,
        // 4 gives 4.
        return ((uint)levelState > 1u ? (int)levelState : 0);
    }
}
