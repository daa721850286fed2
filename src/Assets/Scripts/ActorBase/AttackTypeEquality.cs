/*
 * Equality comparer for AttackTypes: two values match when == holds, and each value hashes to its
 * own integer value.
 */
using System.Collections.Generic;

using UnityEngine;

public class AttackTypeEquality : IEqualityComparer<AttackTypes> {

    public bool Equals(AttackTypes x, AttackTypes y)
    {
        return x == y;
    }

    public int GetHashCode(AttackTypes obj)
    {
        return (int)obj;
    }
}
