using System;

// Custom string serialization, you will definitely want a custom PropertyDrawer to match; [http://docs.unity3d.com/560/Documentation/ScriptReference/PropertyDrawer.html; http://docs.unity3d.com/560/Documentation/ScriptReference/CustomPropertyDrawer.html]
// Using whatever methods you would like to convert a string to a hash, save the resulting hash to the serialized int for future use.
// When you get a request with a particular string you will need to convert that string to a hash using the same method you used to create the original mHash.

using UnityEngine;
using UnityEngine.Events;


[Serializable]
public class StringHash : ISerializationCallbackReceiver, IEquatable<StringHash>
{
    // Unit Fields
    static readonly int InvalidHash;

    // Serializable Fields
    [SerializeField]
    string mHashString;
    
    // Private Fields
    int mHash = InvalidHash;

    // Properties
    public string HashString
    {
        get { return mHashString; }
        set { mHashString = value; UpdateHash(); }
    }

    // Unity Hash
    public int Hash
    {
        get { return mHash; }
        set { mHash = value; mHashString = null; } // This means the string is now out of date and needs regenerating
    }

    // Constructors
    public StringHash()
    {

    }

    public StringHash(string hashString)
    {
        HashString = hashString;
    }

    public StringHash(int hash)
    {
        Hash = hash;
    }


    // Serialization
    public void OnBeforeSerialize()
    {
    }

    public void OnAfterDeserialize()
    {
        // mHash is not serialized, so it is rebuilt from the stored string after every load.
        UpdateHash();
    }

    // Functions
    public override string ToString()
    {
        return string.Format("String:{0}, Hash:{1}", this.HashString, this.Hash);
    }

    // Equality Functions
    public override int GetHashCode()
    {
        return Hash;
    }

    public override bool Equals(object other)
    {
        return other is StringHash && Equals((StringHash)other);
    }

    public bool Equals(StringHash other)
    {
        return this == other;
    }

    // Operator Functions
    public static bool operator == (StringHash lhs, StringHash rhs)
    {
        if (object.ReferenceEquals(lhs, null) || object.ReferenceEquals(rhs, null))
        {
            return object.ReferenceEquals(lhs, rhs);
        }
        // Only hashes are compared, so two strings with the same hash count as equal. Two nulls
        // are equal; a null and a non-null are not.
        return lhs.Hash == rhs.Hash;
    }

    public static bool operator != (StringHash lhs, StringHash rhs)
    {
        return !(lhs == rhs);
    }
    
    // Conversions
    public static implicit operator int (StringHash stringHash)
    {
        // A null StringHash throws here.
        return stringHash.Hash;
    }

    // Properties
    public bool IsNull()
    {
        // A string whose hash happens to equal InvalidHash also reads as null.
        return Hash == InvalidHash;
    }

    public bool IsValid()
    {
        return !IsNull();
    }

    /// <summary>
    /// Reached from the string constructor through the HashString setter; an override is used even
    /// from that base constructor.
    /// </summary>
    protected virtual int HashFunction(string hashString)
    {
        return hashString.GetHashCode();
    }

    private void UpdateHash()
    {
        // Null and empty strings always map to InvalidHash without calling HashFunction.
        if ( string.IsNullOrEmpty(HashString) )
        {
            // Empty string, gmae object with no refernece to this string
            mHash = InvalidHash;
            return;
        }

        mHash = HashFunction(HashString);
    }
}
