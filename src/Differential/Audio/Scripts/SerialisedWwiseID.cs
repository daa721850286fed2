using System;
using UnityEngine;

// Serializable wrapper for Wwise IDs so they can be handled in Unity.
// Stores the event name and resolves the ID from it on demand.
[Serializable]
public class SerialisedWwiseID
{
	[SerializeField]
	private string mName;

	private WwiseID mID;

	public SerialisedWwiseID()
	{
		// Zero is the null ID, so a new instance reports IsNull until a name resolves.
		mID = (WwiseID)0u;
	}

	public string Name
	{
		get
		{
			return mName;
		}

		set
		{
			mName = value;
			// Serialised names bypass this setter, which is why IsValid also resolves the ID
			// lazily.
			UpdateWwiseID();
		}
	}

	/// <summary>
	/// Returns whether no Id has been successfully set.
	/// NOTE: This will return true if the name has been set but not been successfully validated by the sound engine.
	/// </summary>
	public bool IsNull()
	{
		return !IsValid();
	}

	/// <summary>
	///  Tests if a Wwise ID has potentially been successfully set.
	///  NOTE: This attempts to update the ID in the case that the name has been changed but a query hasn't been made
	/// </summary>
	public bool IsValid()
	{
		// Check if the ID is already valid
		if(mID.IsValid())
		{
			return true;
		}

		// If ID is invalid, then check to see if the name has been set
		// if not, then last update failed, can't use this ID
		if(string.IsNullOrEmpty(mName))
		{
			return false;
		}

		// See if updating the ID with the name stored will get a valid ID
		UpdateWwiseID();
		// A name that still resolves to zero is retried on every later check.
		return mID.IsValid();
	}


	// Allow implicit conversion from SerialisedWwiseID to WwiseID
	public static implicit operator WwiseID(SerialisedWwiseID serialisedWwiseID)
	{
		// Check if the ID has been updated before trying to convert to a WwiseID
		if(serialisedWwiseID.IsNull())
		{
			// It is possible that updating the ID will fix things up as calling IsNull will check
			// if the ID has been set
			serialisedWwiseID.UpdateWwiseID();
		}

		// This may return the zero ID, so callers must check IsNull on the result.
		return serialisedWwiseID.mID;
	}

	private void UpdateWwiseID()
	{
		// Use the name already set, don't allow setting of name and id here
		mID = new WwiseID(mName);
	}
}
