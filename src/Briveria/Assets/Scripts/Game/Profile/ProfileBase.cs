/*
 * Serializable base for settings stored across save slots: language, volumes, vSync, per-player
 * input options, global stats and achievement flags. A profile is turned into JSON with
 * JsonUtility and compressed by Savegame, and LoadFromString reverses this into a Profile. The
 * static Pref properties only return fixed key strings.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class ProfileBase
{
	[Serializable]
	public class Achievement
	{
		public bool unlocked;

		public bool viewed;
	}

	public int saveSlot;

	public int language = -1;

	public int sfxVolume = 100;

	public int musicVolume = 100;

	public int speechVolume = 100;

	public int vSync = 1;

	/// <summary>
	/// Each per-player array holds four entries indexed by player id; the accessors below do no
	/// range checks, so an id outside 0 to 3 throws.
	/// </summary>
	public int[] axisXInvertedMultiplayer = new int[4];

	public int[] axisYInvertedMultiplayer = new int[4];

	public int[] aimXInvertedMultiplayer = new int[4];

	public int[] aimYInvertedMultiplayer = new int[4];

	public int[] lookSensitivityMultiplayer = new int[4] { 50, 50, 50, 50 };

	public int[] vibrationOnMultiplayer = new int[4] { 1, 1, 1, 1 };

	public int[] ControlPresets = new int[4];

	/// <summary>
	/// Sized to the count of EStats names, one slot per name.
	/// </summary>
	public int[] globalStats = new int[Enum.GetNames(typeof(EStats)).Length];

	/// <summary>
	/// Filled with Achievement objects in the constructor; StatsImpl.CheckAllAchievements walks it
	/// by index as EAchievements values.
	/// </summary>
	public Achievement[] achievements = new Achievement[Enum.GetNames(typeof(EAchievements)).Length];

	public static string PrefFullscreen
	{
		get
		{
			return "Screenmanager Is Fullscreen mode";
		}
	}

	public static string PrefResolutionHeight
	{
		get
		{
			return "Screenmanager Resolution Height";
		}
	}

	public static string PrefResolutionWidth
	{
		get
		{
			return "Screenmanager Resolution Width";
		}
	}

	public static string PrefGraphicsQuality
	{
		get
		{
			return "UnityGraphicsQuality";
		}
	}

	public static string PrefSelectMonitor
	{
		get
		{
			return "UnitySelectMonitor";
		}
	}

	public static string PrefFirstLaunch
	{
		get
		{
			return "FirstLaunch";
		}
	}

	public ProfileBase()
	{
		for (int i = 0; i < achievements.Length; i++)
		{
			achievements[i] = new Achievement();
		}
	}

	public byte[] SaveToString()
	{
		// Returns compressed bytes of this object's pretty-printed JSON, which LoadFromString
		// reads back.
		return Savegame.Compress(JsonUtility.ToJson(this, true));
	}

	public static Profile LoadFromString(byte[] data)
	{
		// Missing or empty data gives null rather than a default profile.
		if (data == null || data.Length == 0)
		{
			return null;
		}
		try
		{
			// The data is always read back as a Profile, whatever subclass saved it.
			Profile result = JsonUtility.FromJson<Profile>(Savegame.Decompress(data));
			return result;
		}
		catch (ArgumentException)
		{
			return null;
		}
	}

	public virtual void UpdateFromSavegame()
	{
	}

	public virtual string GetSavegameSummary(int slot, string format)
	{
		return null;
	}

	public int GetAxisXInverted(int playerID)
	{
		return axisXInvertedMultiplayer[playerID];
	}

	public int GetAxisYInverted(int playerID)
	{
		return axisYInvertedMultiplayer[playerID];
	}

	public int GetAimXInverted(int playerID)
	{
		return aimXInvertedMultiplayer[playerID];
	}

	public int GetAimYInverted(int playerID)
	{
		return aimYInvertedMultiplayer[playerID];
	}

	public int GetLookSensitivity(int playerID)
	{
		return lookSensitivityMultiplayer[playerID];
	}

	public int GetVibrationOn(int playerID)
	{
		return vibrationOnMultiplayer[playerID];
	}

	public void SetAxisXInverted(int playerID, int value)
	{
		axisXInvertedMultiplayer[playerID] = value;
	}

	public void SetAxisYInverted(int playerID, int value)
	{
		axisYInvertedMultiplayer[playerID] = value;
	}

	public void SetAimXInverted(int playerID, int value)
	{
		aimXInvertedMultiplayer[playerID] = value;
	}

	public void SetAimYInverted(int playerID, int value)
	{
		aimYInvertedMultiplayer[playerID] = value;
	}

	public void SetLookSensitivity(int playerID, int value)
	{
		lookSensitivityMultiplayer[playerID] = value;
	}

	public void SetVibrationOn(int playerID, int value)
	{
		vibrationOnMultiplayer[playerID] = value;
	}
}
