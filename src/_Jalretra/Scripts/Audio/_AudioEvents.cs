/// <summary>
/// Marker event carrying the marker label as a StringHash, with check and wait nodes that pass on
/// only markers whose hash equals their MarkerHash parameter.
/// </summary>
public class AudioMarkerEvent : EventParams
{
	/// <summary>
	/// Rewritten from the marker label by AudioCallbackHandler before each dispatch.
	/// </summary>
	public StringHash MarkerHash = new StringHash();
}

[ParadoxNotion.Design.Name("Check Audio Marker Event")]
[ParadoxNotion.Design.Category("Jalretra/Events/Check")]
public class CheckAudioMarkerEvent : CheckEventDispatcherEvent<AudioMarkerEvent>
{
	public NodeCanvas.Framework.BBParameter<StringHash> MarkerHash;

	protected override string OnInit()
	{
		base.OnInit();
		// Prepares the parameter's hash through OnAfterDeserialize before any events arrive.
		MarkerHash.value.OnAfterDeserialize();
		return null;
	}

	protected override void OnEvent(AudioMarkerEvent eventParams)
	{
		if(MarkerHash.value == eventParams.MarkerHash)
			base.OnEvent(eventParams);
	}
}

[ParadoxNotion.Design.Name("Wait For Audio Marker Event")]
[ParadoxNotion.Design.Category("Jalretra/Events/Wait")]
public class WaitForAudioMarkerEvent : WaitForEventDispatcherEvent<AudioMarkerEvent>
{
	public NodeCanvas.Framework.BBParameter<StringHash> MarkerHash;

	protected override string OnInit()
	{
		base.OnInit();
		MarkerHash.value.OnAfterDeserialize();
		return null;
	}

	protected override void OnEvent(AudioMarkerEvent eventParams)
	{
		// Same filter as the check node.
		if(MarkerHash.value == eventParams.MarkerHash)
			base.OnEvent(eventParams);
	}
}
