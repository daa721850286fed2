/*
 * Bit helpers for uint that scan from the lowest bit, shifting right once per step.
 */
using UnityEngine;



public static class UIntExtensions
{
    /// <summary>
    /// Example: 0b1011 gives 3, and 0 gives 0.
    /// </summary>
    public static int BitsSet(this uint value)
    {
        var bitsSet = 0;
        for (; value > 0; value >>= 1)
        {
            if ((value & 1) == 1)
            {
                ++bitsSet;
            }
        }

        return bitsSet;
    }
    
    /// <summary>
    /// Example: for 8, index goes 0, 1, 2, 3 and stops at the set bit, returning 3. For 0 the loop
    /// never runs and -1 is returned.
    /// </summary>
    public static int IndexOfFirstBitSet(this uint value)
    {
        var index = -1;
        for (; value > 0; value >>= 1)
        {
            ++index;
            if ((value & 1) == 1)
            {
                break;
            }
        }
        return index;
    }
}
