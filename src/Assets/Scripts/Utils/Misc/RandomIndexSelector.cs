/*
 * Returns a random int in [min, max). When asked, it rerolls until the result differs from this
 * instance's previous pick.
 */
using UnityEngine;

internal class RandomIndexSelector
{
    private int lastIndexChosen = -1;

    // Min inclusive, max exclusive
    public int SelectIndex( int min, int max, bool excludeLastChoice = false )
    {
        int index = -1;
        do
        {
            index = Random.Range( min, max );
        } while( max - min > 1 && excludeLastChoice && index == lastIndexChosen );

        lastIndexChosen = index;
        return index;
    }
}
