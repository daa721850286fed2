/*
 * Pairs a lookup with a tonic. GetTonicIndexInLookup returns the argument's array index, or -1 if
 * it is absent.
 */
using System;

[Serializable]
public class TonicReference
{
    public TonicLookup TonicLookup;
    public Tonic Tonic;

    public int GetTonicIndexInLookup(Tonic tonic)
    {
        for (int i = 0; i < TonicLookup.Tonics.Length; i++)
        {
            if (tonic == TonicLookup.Tonics[i])
            {
                return i;
            }
        }

        return -1;
    }
}
