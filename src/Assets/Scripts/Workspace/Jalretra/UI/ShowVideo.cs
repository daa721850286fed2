/*
 * Plays a MovieTexture through the VideoController singleton and runs until it reports playback
 * has stopped, then hides the video and ends with success; with no controller it ends at once.
 */
using ParadoxNotion.Design;
using UnityEngine;
using NodeCanvas.Framework;

[Name("Show Video")]
[Category("Jalretra/UI")]
public class ShowVideo : ActionTask {

	protected override string info {
		get {return "Show Video: "+Video; }}

	public BBParameter<MovieTexture> Video;

	protected override void OnExecute(){

		if (VideoController.instance)
		{
			VideoController.instance.ShowVideo(Video.value);
		}
		else
		{
			EndAction();
		}
	}

	protected override void OnUpdate()
	{
		if (!VideoController.instance.isPlaying)
		{
			VideoController.instance.HideVideo();
			EndAction();
		}
	}
}
