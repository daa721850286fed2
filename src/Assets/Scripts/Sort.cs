/*
 * Stable in-place insertion sort: an element only moves past neighbours that compare strictly
 * greater, so equal items keep their order.
 */
using System.Collections.Generic;

public static class Sort
{
    public static void InsertionSort<T>(List<T> data, System.Comparison<T> comparison)
    {
        for (int i = 1; i < data.Count; ++i)
        {
            for (int j = i; j > 0 && comparison(data[j - 1], data[j]) > 0; --j)
            {
                data.Swap(j, j - 1);
            }
        }
    }
}
