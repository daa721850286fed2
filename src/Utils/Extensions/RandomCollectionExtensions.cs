using System.Collections.Generic;
using UnityEngine;

public static class RandomCollectionExtensions
{
    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; --i)
        {
            int j = Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    public static T PickRandom<T>(this IList<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }
}
