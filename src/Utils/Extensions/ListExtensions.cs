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
}
