using UnityEngine;

[System.Serializable]
public class UpdraftVolumeSettings
{
	[Header("Boost for Top/Bottom of Collider")]
	public float BoostEnd = 22f;
	public float BoostStart = 28f;


	[Header("Gravity (negative)")]
	public float Gravity = -15f;
	
	[Header("Up/Down Limits (postive/negative)")]
	public float LimitYUpwards = 10f;
	public float LimitYDownwards = -6f;

	/// <summary>
	/// Sets this updraft with given UpdraftVolumeSetting, however settings cant have curves due to it being a copy
	/// </summary>
	/// <param name="newSettings"></param>
	public void Set(UpdraftVolumeSettings newSettings)
	{
		// Fields are copied one by one, so a field added to this class must also be added here.
		this.BoostStart = newSettings.BoostStart;
		this.BoostEnd = newSettings.BoostEnd;
		this.Gravity = newSettings.Gravity;
		this.LimitYUpwards = newSettings.LimitYUpwards;
		this.LimitYDownwards = newSettings.LimitYDownwards;
	}
}
