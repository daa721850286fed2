using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AudTests : TestScene
	{
		static void Callback(AudioCallbackHandler handler, AkCallbackType type, AkCallbackInfo info)
		{
			handler.AudioEventCallback(new AkEventCallbackMsg { type = type, info = info });
		}

		[Fact]
		public void AUD_07_MusicSyncMarkers()
		{
			FSMOwner owner = Add<FSMOwner>("Boss music");
			FSM fsm = new FSM();
			ActionState intro = fsm.AddActionState("Intro");
			intro.AddAction(new WaitForAudioMarkerEvent { MarkerHash = new StringHash("Drop") });
			ActionState drop = fsm.AddActionState("Drop");
			ActionState chorus = fsm.AddActionState("Chorus");
			ActionState outro = fsm.AddActionState("Outro");
			outro.AddAction(new WaitForMusicSyncBeat());
			intro.AddTransition(drop);
			drop.AddTransition(chorus, new CheckAudioMusicSyncUserCueEvent { UserCueHash = new StringHash("Chorus") });
			chorus.AddTransition(outro, new CheckMusicSyncBarEvent());
			owner.behaviour = fsm;
			Frames(1);

			AudioCallbackHandler handler = new AudioCallbackHandler();
			Callback(handler, AkCallbackType.AK_Marker, new AkMarkerCallbackInfo { strLabel = "Verse" });
			Callback(handler, AkCallbackType.AK_MusicSyncBar, new AkMusicSyncCallbackInfo());
			Frames(1);
			Assert.Equal("Intro", owner.currentRootStateName);

			Callback(handler, AkCallbackType.AK_Marker, new AkMarkerCallbackInfo { strLabel = "Drop" });
			Frames(1);
			Assert.Equal("Drop", owner.currentRootStateName);

			Callback(handler, AkCallbackType.AK_MusicSyncUserCue, new AkMusicSyncCallbackInfo { userCueName = "Bridge" });
			Frames(1);
			Assert.Equal("Drop", owner.currentRootStateName);
			Callback(handler, AkCallbackType.AK_MusicSyncUserCue, new AkMusicSyncCallbackInfo { userCueName = "Chorus" });
			Frames(1);
			Assert.Equal("Chorus", owner.currentRootStateName);

			Callback(handler, AkCallbackType.AK_MusicSyncBeat, new AkMusicSyncCallbackInfo());
			Frames(1);
			Assert.Equal("Chorus", owner.currentRootStateName);
			Callback(handler, AkCallbackType.AK_MusicSyncBar, new AkMusicSyncCallbackInfo());
			Frames(1);
			Assert.Equal("Outro", owner.currentRootStateName);
			Callback(handler, AkCallbackType.AK_MusicSyncBeat, new AkMusicSyncCallbackInfo());
			Frames(1);
			Assert.False(owner.isRunning);
		}
	}
}
