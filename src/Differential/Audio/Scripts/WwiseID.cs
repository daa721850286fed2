using System.Runtime.InteropServices;

// Struct used to act as a wrapper for Wwise IDs.
// Struct has only one field, which is same as Wwise ID dataype, so using
// it does not incur any runtime performance hit
[StructLayout(LayoutKind.Sequential)]
public struct WwiseID
{
	public WwiseID(string idName)
	{
        // The ID is resolved by the sound engine from the name, and zero counts as null
        // throughout.
        ID = AkSoundEngine.GetIDFromString(idName);
	}

	public WwiseID(uint id)
	{
		ID = id;
	}

    public uint ID
    {
        get; private set;
    }

	// Allow implicit conversion from WwiseID to uint type
	public static implicit operator uint(WwiseID wWiseID)
	{
		return wWiseID.ID;
	}

	// Allow implicit conversion from uint to WwiseID
	public static implicit operator WwiseID(uint id)
	{
		return new WwiseID(id);
	}

	// Allow implicit conversion from int to WwiseID
	public static implicit operator WwiseID(int id)
	{
		// In an unchecked context, negative ints wrap to large uint values rather than failing.
		return (WwiseID)(uint)id;
	}

	// Allow implicit conversion from string to WwiseID
	public static implicit operator WwiseID(string idName)
	{
		return new WwiseID(idName);
	}

	public bool IsNull()
	{
		return ID == 0;
	}

	public bool IsValid()
	{
		return !IsNull();
	}

	public string DebugGetName()
	{
		// Returns the number only, because the name is not kept.
		return ID.ToString();
	}
}
