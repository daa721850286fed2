using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Xunit;

namespace Game.Tests
{
	public class CnvTests : TestScene
	{
		[Fact]
		public void CNV_04_AnimatorBoolTrackFollowsDominantClip()
		{
			int sitting = Animator.StringToHash("Sitting");
			int waving = Animator.StringToHash("Waving");
			TimelineAsset timeline = ScriptableObject.CreateInstance<TimelineAsset>();
			AnimatorBoolTrack track = timeline.CreateTrack<AnimatorBoolTrack>("Pose");
			TimelineClip sit = track.CreateClip<AnimatorBoolClip>();
			sit.start = 0.0;
			sit.duration = 0.5;
			((AnimatorBoolClip)sit.asset).template.parameterId = sitting;
			TimelineClip wave = track.CreateClip<AnimatorBoolClip>();
			wave.start = 0.5;
			wave.duration = 0.5;
			((AnimatorBoolClip)wave.asset).template.parameterId = waving;

			Animator animator = Add<Animator>("Trowzer");
			PlayableDirector director = Add<PlayableDirector>("Cutscene");
			director.playOnAwake = false;
			director.playableAsset = timeline;
			director.SetGenericBinding(track, animator);
			director.Play();

			Seconds(0.25f);
			Assert.True(animator.GetBool(sitting));
			Assert.False(animator.GetBool(waving));

			Seconds(0.5f);
			Assert.False(animator.GetBool(sitting));
			Assert.True(animator.GetBool(waving));
		}
	}
}
