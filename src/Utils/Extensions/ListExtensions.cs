using System;
using System.Collections.Generic;

public static class ListExtensions
{
    public static void Swap<T>(this List<T> list, int indexA, int indexB)
    {
        T temp = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = temp;
    }

    public static void FindAll<T>(this List<T> list, List<T> found, Predicate<T> match)
    {
        found.Clear();
        for (int i = 0; i < list.Count; ++i)
        {
            if (match(list[i]))
            {
                found.Add(list[i]);
            }
        }
    }

    public static void Shuffle<T>(this IList<T> list)
    {
        for (int i = list.Count - 1; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    public static T PickRandom<T>(this IList<T> list)
    {
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
