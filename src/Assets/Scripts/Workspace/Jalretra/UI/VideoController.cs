using UnityEngine;
using UnityEngine.UI;

public class VideoController : DestroyableMonoBehaviourSingleton<VideoController> {

	public RawImage VideoImage;

	private MovieTexture mVideo;

	public bool isPlaying {
		get { return mVideo != null && mVideo.isPlaying; }
	}

	public void ShowVideo(MovieTexture video) {
		if (mVideo != null)
			mVideo.Stop();

		mVideo = video;

		if (VideoImage) {
			VideoImage.texture = video;
			VideoImage.gameObject.SetActive(true);
		}

		if (mVideo != null)
			mVideo.Play();
	}

	public void HideVideo() {
		if (mVideo != null)
			mVideo.Stop();

		mVideo = null;

		if (VideoImage) {
			VideoImage.texture = null;
			VideoImage.gameObject.SetActive(false);
		}
	}
}
