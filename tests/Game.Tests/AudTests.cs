using System.Linq;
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

		static AkPostedEvent LastPosted()
		{
			return AkSoundEngine.PostedEvents[AkSoundEngine.PostedEvents.Count - 1];
		}

		[Fact]
		public void AUD_01_WwiseAudioCore()
		{
			AkSoundEngine.ClearRecords();
			GameObject frog = new GameObject("Frog");
			AudioEngine.PostEvent("Play_Jump", frog);
			AudioEngine.SetSwitch("Surface", "Grass", frog);
			AudioEngine.SetRTPCValue("Speed", 0.5f, frog);
			AudioEngine.SetState("Music", "Boss");
			AudioEngine.LoadBank("Level1", false);
			Assert.Equal("Play_Jump", LastPosted().eventName);
			Assert.Same(frog, LastPosted().gameObject);
			Assert.Equal(AkSoundEngine.GetIDFromString("Grass"), AkSoundEngine.GetSwitch("Surface", frog));
			Assert.Equal(0.5f, AkSoundEngine.GetRTPCValue("Speed", frog));
			Assert.Equal(AkSoundEngine.GetIDFromString("Boss"), AkSoundEngine.GetState("Music"));
			Assert.True(AkSoundEngine.IsBankLoaded("Level1"));
			AudioEngine.UnloadBank("Level1");
			Frames(1);
			Assert.False(AkSoundEngine.IsBankLoaded("Level1"));

			string marker = null;
			EventDispatcher<AudioMarkerEvent>.EventCallback onMarker = e => marker = e.MarkerHash.HashString;
			EventDispatcher<AudioMarkerEvent>.Subscribe(onMarker);
			Callback(new AudioCallbackHandler(), AkCallbackType.AK_Marker, new AkMarkerCallbackInfo { strLabel = "Drop" });
			EventDispatcher<AudioMarkerEvent>.Unsubscribe(onMarker);
			Assert.Equal("Drop", marker);

			AudioListenerSingleton listener = Add<AudioListenerSingleton>("Listener");
			AudioListenerPositioner camera = Add<AudioListenerPositioner>("Camera");
			camera.transform.position = new Vector3(0f, 5f, -10f);
			Frames(1);
			Assert.Equal(camera.transform.position, listener.transform.position);
			AudioListenerPositioner player = Add<AudioListenerPositioner>("Player");
			player.transform.position = new Vector3(3f, 0f, 0f);
			Frames(1);
			Assert.Equal(player.transform.position, listener.transform.position);
			player.gameObject.SetActive(false);
			Frames(1);
			Assert.Equal(camera.transform.position, listener.transform.position);
			camera.gameObject.SetActive(false);
			Assert.False(listener.enabled);
		}

		[Fact]
		public void AUD_03_SoundEffectsPlayOnTheObjectOrADetachedOne()
		{
			AkSoundEngine.ClearRecords();
			Add<GameObjectPooler>("Pooler");
			GameObject splash = new GameObject("Splash sound");
			splash.SetActive(false);
			GameObject frog = new GameObject("Frog");
			frog.transform.position = new Vector3(2f, 0f, 0f);
			Animator animator = frog.AddComponent<Animator>();
			SoundEffects sounds = frog.AddComponent<SoundEffects>();
			sounds.DetachedSoundObject = splash;
			AnimationClip croak = new AnimationClip();
			croak.AddEvent(new AnimationEvent { functionName = "AkEvent", stringParameter = "Play_Croak", time = 0.1f });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Croak", croak);
			controller.SetDefaultState("Croak");
			animator.runtimeAnimatorController = controller;
			Seconds(0.2f);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Croak"));
			Assert.Same(frog, LastPosted().gameObject);

			sounds.AkEventDetached("Play_Splash");
			GameObject detached = LastPosted().gameObject;
			Assert.Equal("Play_Splash", LastPosted().eventName);
			Assert.NotSame(frog, detached);
			Assert.True(detached.activeSelf);
			Assert.Equal(frog.transform.position, detached.transform.position);

			sounds.AkEventNotRecent("Play_Step");
			sounds.AkEventNotRecent("Play_Step");
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Step"));
			Seconds(0.25f);
			sounds.AkEventNotRecent("Play_Step");
			Assert.Equal(2, AkSoundEngine.GetPostedEvents("Play_Step").Count);

			sounds.SetEnabled(false);
			sounds.AkEvent("Play_Croak");
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Croak"));
		}

		[Fact]
		public void AUD_05_TweenerSoundsAtEachEndAndSpeedParameter()
		{
			AkSoundEngine.ClearRecords();
			GameObject door = new GameObject("Door");
			door.AddComponent<ObjectEventDispatcher>();
			SimpleTweener tweener = door.AddComponent<SimpleTweener>();
			tweener.TweenerType = SimpleTweenerType.Position;
			tweener.Target = new Vector3(0f, 2f, 0f);
			tweener.Params = new TweenParams { Mode = TweenMode.PingPong, Ease = ETweens.Linear, Duration = 0.5f };
			SimpleTweenerSoundEffects sounds = door.AddComponent<SimpleTweenerSoundEffects>();
			sounds.OnMovementStartAtA = new SerialisedWwiseID { Name = "Play_Door_Open" };
			sounds.OnMovementFinishAtB = new SerialisedWwiseID { Name = "Play_Door_Opened" };
			sounds.OnMovementStartAtB = new SerialisedWwiseID { Name = "Play_Door_Close" };
			sounds.OnMovementFinishAtA = new SerialisedWwiseID { Name = "Play_Door_Closed" };
			sounds.SpeedToParameter = new SerialisedWwiseID { Name = "Door_Speed" };

			Frames(2);
			Assert.Equal("Play_Door_Open", LastPosted().eventName);
			Assert.Same(door, LastPosted().gameObject);
			Assert.True(sounds.enabled);
			Assert.True(AkSoundEngine.GetRTPCValue("Door_Speed", door) > 0f);

			Seconds(0.5f);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Door_Opened"));
			Seconds(0.1f);
			Assert.Equal("Play_Door_Close", LastPosted().eventName);
			Seconds(0.5f);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Door_Closed"));
			Assert.Equal(2, AkSoundEngine.GetPostedEvents("Play_Door_Open").Count);
		}

		[Fact]
		public void AUD_02_EventOnEnableAndFrozenTimeState()
		{
			AkSoundEngine.ClearRecords();
			GameObject torch = new GameObject("Torch");
			torch.SetActive(false);
			torch.AddComponent<AudioEventPoster>().EventName = "Play_Torch";
			torch.SetActive(true);
			Assert.Equal("Play_Torch", LastPosted().eventName);
			Assert.Same(torch, LastPosted().gameObject);
			torch.SetActive(false);
			torch.SetActive(true);
			Assert.Equal(2, AkSoundEngine.GetPostedEvents("Play_Torch").Count);

			Time.timeScale = 0f;
			SetTimeScaleRTPC rtpc = Add<SetTimeScaleRTPC>("Time scale RTPC");
			Assert.Equal(AK.STATES.FREEZE_TIME.STATE.ACTIVE, AkSoundEngine.GetState(AK.STATES.FREEZE_TIME.GROUP));
			Time.timeScale = 1f;
			Object.Destroy(rtpc.gameObject);
			Frames(1);
			Assert.NotEqual(AK.STATES.FREEZE_TIME.STATE.ACTIVE, AkSoundEngine.GetState(AK.STATES.FREEZE_TIME.GROUP));
		}

		[Fact]
		public void AUD_04_FalloffToRTPCFromTargetDistance()
		{
			AkSoundEngine.ClearRecords();
			Transform player = new GameObject("Player").transform;
			player.position = new Vector3(5f, 0f, 0f);
			GameObject waterfall = new GameObject("Waterfall");
			waterfall.SetActive(false);
			waterfall.AddComponent<SphereCollider>().radius = 10f;
			waterfall.AddComponent<TransformTargetTracker>().Target = player;
			FalloffToRTPC falloff = waterfall.AddComponent<FalloffToRTPC>();
			falloff.RTPC = new AK.Wwise.RTPC { Name = "Waterfall_Volume" };
			falloff.FalloffCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f);
			falloff.Volume = 2f;
			waterfall.SetActive(true);
			Frames(1);
			Assert.Equal(1f, AkSoundEngine.GetRTPCValue("Waterfall_Volume", waterfall), 3);
			player.position = new Vector3(0f, 0f, 8f);
			Frames(1);
			Assert.Equal(0.4f, AkSoundEngine.GetRTPCValue("Waterfall_Volume", waterfall), 3);

			GameObject cart = new GameObject("Cart");
			Rigidbody body = cart.AddComponent<Rigidbody>();
			body.useGravity = false;
			AudioVelocityController rolling = cart.AddComponent<AudioVelocityController>();
			UiTests.Field(rolling, "m_rigidBody", body);
			UiTests.Field(rolling, "m_volumeRtpc", "Cart_Speed");
			UiTests.Field(rolling, "m_maximumSpeed", 4f);
			body.velocity = new Vector3(1f, 0f, 0f);
			Frames(1);
			body.velocity = new Vector3(3f, 0f, 0f);
			Frames(1);
			Assert.Equal(0.75f, AkSoundEngine.GetRTPCValue("Cart_Speed", cart), 3);
		}

		[Fact]
		public void AUD_06_PlayerAudioForSpawnLandingAirWaterAndSurface()
		{
			AkSoundEngine.ClearRecords();
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			logic.Ground.DefaultObjectSurfaceSettings.Effects.AudioSwitchValue.Name = "Grass";
			PlayerAudio audio = logic.GetComponent<PlayerAudio>();
			audio.StartedSpawnEvent = new AK.Wwise.Event { Name = "Play_Plyr_Spawn" };
			audio.StartedDespawnEvent = new AK.Wwise.Event { Name = "Play_Plyr_Despawn" };
			BoxCollider floor = Add<BoxCollider>("Floor");
			floor.size = new Vector3(100f, 1f, 100f);
			floor.center = new Vector3(0f, -0.5f, 0f);
			TestPlayer.StartLevel(logic, true);
			Frames(2);
			GameObject player = logic.gameObject;
			System.Func<uint, int> posted = id => AkSoundEngine.PostedEvents.Count(e => e.eventID == id);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Plyr_Spawn"));
			Assert.Equal(AK.SWITCHES.GLOBAL_OWX2D.SWITCH.LEVEL_2D, AkSoundEngine.GetSwitch(AK.SWITCHES.GLOBAL_OWX2D.GROUP, player));
			Assert.Equal(AkSoundEngine.GetIDFromString("Grass"), AkSoundEngine.GetSwitch(AK.SWITCHES.PLYR_FS_2D_TYPE.GROUP, player));
			Assert.Equal(AK.STATES.PLAYER_POSITION.STATE.ON_GROUND, AkSoundEngine.GetState(AK.STATES.PLAYER_POSITION.GROUP));
			int landings = posted(AK.EVENTS.PLAY_PLYR_LAND);
			Assert.True(landings >= 1);

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(5);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, false);
			Assert.Equal(AK.STATES.PLAYER_POSITION.STATE.IN_AIR, AkSoundEngine.GetState(AK.STATES.PLAYER_POSITION.GROUP));
			Seconds(2f);
			Assert.Equal(AK.STATES.PLAYER_POSITION.STATE.ON_GROUND, AkSoundEngine.GetState(AK.STATES.PLAYER_POSITION.GROUP));
			Assert.Equal(landings + 1, posted(AK.EVENTS.PLAY_PLYR_LAND));

			BoxCollider water = Add<BoxCollider>("Water");
			water.gameObject.layer = Layers.LayerWater.ID;
			water.isTrigger = true;
			water.size = new Vector3(20f, 4f, 20f);
			water.transform.position = new Vector3(0f, 1f, 0f);
			Frames(3);
			Assert.Equal(AK.STATES.PLAYER_POSITION.STATE.UNDERWATER, AkSoundEngine.GetState(AK.STATES.PLAYER_POSITION.GROUP));
			Assert.Equal(1, posted(AK.EVENTS.PLAY_AMB_UNDERWATER));
			water.transform.position = new Vector3(0f, -6f, 0f);
			Seconds(1f);
			Assert.Equal(1, posted(AK.EVENTS.STOP_AMB_UNDERWATER));
			Assert.Equal(AK.STATES.PLAYER_POSITION.STATE.ON_GROUND, AkSoundEngine.GetState(AK.STATES.PLAYER_POSITION.GROUP));
		}
	}
}
