/*
 * Value-type pair with field-by-field equality and hashing, so equal pairs behave as equal keys in
 * dictionaries and sets. The static Tuple.Create builds one with its type arguments inferred.
 */
using System;
using System.Collections.Generic;



public struct Tuple<T1, T2> : IEquatable<Tuple<T1, T2>>
{
    public T1 Item1;
    public T2 Item2;

    public Tuple(T1 item1, T2 item2)
    {
        Item1 = item1;
        Item2 = item2;
    }

    public override string ToString()
    {
        return string.Format("Tuple({0}, {1})", Item1, Item2);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // Example: item hashes 1 and 2 give (17*23+1)*23+2 = 9018. Overflow wraps because of
            // unchecked, and null items add 0.
            var hash = 17;

            hash = hash * 23 + (Item1 != null ? Item1.GetHashCode() : 0);
            hash = hash * 23 + (Item2 != null ? Item2.GetHashCode() : 0);

            return hash;
        }
    }

    public override bool Equals(object o)
    {
        // Null and boxed values of any other type return false.
        if (!(o is Tuple<T1, T2>))
        {
            return false;
        }

        var t = (Tuple<T1, T2>)o;
        return Equals(t);
    }

    public bool Equals(Tuple<T1, T2> other)
    {
        // EqualityComparer.Default handles null items and uses IEquatable when the item type has
        // it.
        return EqualityComparer<T1>.Default.Equals(Item1, other.Item1) && EqualityComparer<T2>.Default.Equals(Item2, other.Item2);
    }

    public static bool operator ==(Tuple<T1, T2> a, Tuple<T1, T2> b)
    {
        // A struct can't be null, so the operator can go straight to Equals.
        return a.Equals(b);
    }

    public static bool operator !=(Tuple<T1, T2> a, Tuple<T1, T2> b)
    {
        return !(a == b);
    }

    public void Unpack(Action<T1, T2> unpackerDelegate)
    {
        // Passes both items to the delegate in order.
        unpackerDelegate(Item1, Item2);
    }
}



public static class Tuple
{
    public static Tuple<T1, T2> Create<T1, T2>(T1 item1, T2 item2)
    {
        return new Tuple<T1, T2>(item1, item2);
    }
}
