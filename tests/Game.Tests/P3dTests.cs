using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class P3dTests : TestScene
	{
		[Fact]
		public void P3D_01_JumpFromIdleRisesAtTheSpeedOfItsDesignedHeight()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			logic.JumpStatSets.L3DJump.HeightNoBoost = 2f;

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(1);

			Assert.Same(logic.States.State3DJump, logic.StateLogic.GetState());
			float gravity = Mathf.Abs(logic.Motion.MotionY.GetGravity());
			Assert.True(gravity > 0f);
			Assert.Equal(Mathf.Sqrt(2f * gravity * 2f) + Time.fixedDeltaTime * gravity * 0.5f, logic.VelocityCache.GetVelocityY(), 3);
		}

		[Fact]
		public void P3D_02_TheHubPlayerTurnsOnTheSpotRunsWalksAtHalfStickAndFlipsAround()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			TestPlayer.StartMotion(logic, 8f, 10f);
			Animator animator = logic.MyPlayerXFModels.GetAnimatorCurrent();
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Frames(5);
			Assert.Same(logic.States.State3DMotion, logic.StateLogic.GetState());
			Seconds(1.5f);
			Assert.Equal(90f, logic.transform.eulerAngles.y, 1);
			Assert.Equal(8f, logic.VelocityCache.GetVelocityX(), 2);
			Assert.Equal(8f, PlayerAnimationHash.Parameter3DMotionDefaultBTBlend.GetFloat(animator), 2);
			TestPlayer.Pad.SetAxisValue(0, 0.5f);
			Seconds(1.5f);
			Assert.InRange(logic.VelocityCache.GetVelocityX(), 3.5f, 5f);
			Assert.Equal(logic.VelocityCache.GetVelocityX(), PlayerAnimationHash.Parameter3DMotionDefaultBTBlend.GetFloat(animator), 2);
			TestPlayer.Pad.SetAxisValue(0, -1f);
			Seconds(1.5f);
			Assert.Same(logic.States.State3DMotion, logic.StateLogic.GetState());
			Assert.Equal(270f, logic.transform.eulerAngles.y, 1);
			Assert.Equal(-8f, logic.VelocityCache.GetVelocityX(), 2);
		}
		[Fact]
		public void P3D_08_OnTheWaterSurfaceThePlayerIdlesSwimsBoostsAndJumpsOut()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			BoxCollider lake = Add<BoxCollider>("Lake");
			lake.gameObject.layer = Layers.LayerWater.ID;
			lake.transform.position = new Vector3(80f, -5f, 0f);
			lake.size = new Vector3(40f, 10f, 40f);
			lake.isTrigger = true;
			logic.MyPlayerAsk.ForcePosition(new Vector3(70f, 2f, 0f), 90f);
			Seconds(1.5f);
			Assert.Same(logic.States.State3DSwimSurfaceIdle, logic.StateLogic.GetState());
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(0.5f);
			Assert.Same(logic.States.State3DSwimSurfaceMotion, logic.StateLogic.GetState());
			float swimSpeed = logic.VelocityCache.GetVelocityX();
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Attack, true);
			Frames(1);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Attack, false);
			Assert.Same(logic.States.State3DSwimSurfaceBoost, logic.StateLogic.GetState());
			Seconds(0.5f);
			Assert.True(logic.VelocityCache.GetVelocityX() > swimSpeed + 1f);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(1);
			Assert.Same(logic.States.State3DJump, logic.StateLogic.GetState());
			Seconds(0.3f);
			Assert.True(logic.transform.position.y > 0.5f);
		}
		[Fact]
		public void P3D_09_ThePlayerSlidesDownASteepSlopeOnlyAndStandsAtItsFoot()
		{
			BoxCollider steep = Add<BoxCollider>("SteepSlope");
			steep.size = new Vector3(10f, 1f, 10f);
			steep.transform.position = new Vector3(30f, 3f, 0f);
			steep.transform.rotation = Quaternion.Euler(0f, 0f, 60f);
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			logic.MyPlayerAsk.ForcePosition(new Vector3(30f, 5f, 0f), 0f);
			bool slid = false;
			for (int i = 0; i < 60; i++)
			{
				Frames(1);
				slid |= logic.StateLogic.GetState() == logic.States.State3DSteepSlope;
			}
			Assert.True(slid);
			Assert.True(logic.transform.position.x < 28f);
			Seconds(1f);
			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());
			Assert.Equal(0f, logic.transform.position.y, 1);

			steep.transform.rotation = Quaternion.Euler(0f, 0f, 40f);
			logic.MyPlayerAsk.ForcePosition(new Vector3(30f, 5f, 0f), 0f);
			for (int i = 0; i < 60; i++)
			{
				Frames(1);
				Assert.NotSame(logic.States.State3DSteepSlope, logic.StateLogic.GetState());
			}
		}
		[Fact]
		public void P3D_10_OnIceLayleePullsThePlayerAlongTheChosenAxisAndYookaWobblesAgainstAWall()
		{
			PlayerLogic logic = TestPlayer.Build(Vector3.zero);
			ObjectSurfaceSettings ice = Object.Instantiate(logic.Ground.DefaultObjectSurfaceSettings);
			ice.Movement = ScriptableObject.CreateInstance<ObjectSurfaceMovementSettings>();
			ice.Movement.EnterAutoSlide = true;
			BoxCollider ground = Add<BoxCollider>("Ice");
			ground.size = new Vector3(100f, 1f, 100f);
			ground.center = new Vector3(0f, -0.5f, 0f);
			ground.gameObject.AddComponent<ObjectSurface>().Settings = ice;
			BoxCollider wall = Add<BoxCollider>("Wall");
			wall.size = new Vector3(1f, 4f, 20f);
			wall.transform.position = new Vector3(15.5f, 2f, 0f);
			PlayerState3DXZAlignedAutoSlide slide = logic.States.State3DXZAlignedAutoSlide;
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":16}", slide.LayleePullSpeedSet = ScriptableObject.CreateInstance<SpeedSet>());
			slide.LerpSet = Object.Instantiate(slide.LerpSet);
			slide.LerpSet.Accel = new PlayerLerpSet.PlayerLerp { Move = ScriptableObject.CreateInstance<MoveLerp>(), Rotate = slide.LerpSet.Accel.Rotate };
			slide.LerpSet.Accel.Move.Acceleration = 100f;
			TestPlayer.StartLevel(logic, false);
			Frames(2);
			Assert.Same(logic.States.State3DXZAlignedAutoSlideIdle, logic.StateLogic.GetState());
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Frames(6);
			TestPlayer.Pad.SetAxisValue(0, 0f);
			Assert.Same(logic.States.State3DXZAlignedAutoSlide, logic.StateLogic.GetState());
			Animator animator = logic.MyPlayerXFModels.GetAnimatorCurrent();
			// the first-time-on-ice animation reaching its idle loop raises the animator's flag
			PlayerAnimationHash.Parameter3DIceIdleIsActiveAnimatorFlag.SetBool(animator, true);
			Frames(2);
			TestPlayer.Pad.SetAxisValue(0, 0.8f);
			TestPlayer.Pad.SetAxisValue(1, 0.4f);
			Frames(3);
			TestPlayer.Pad.SetAxisValue(0, 0f);
			TestPlayer.Pad.SetAxisValue(1, 0f);
			Seconds(3f);
			Assert.InRange(logic.transform.position.x, 13f, 15f);
			Assert.Equal(0f, logic.transform.position.z, 2);

			TestPlayer.Pad.SetAxisValue(0, 1f);
			Frames(2);
			TestPlayer.Pad.SetAxisValue(0, 0f);
			Assert.True(PlayerAnimationHash.Parameter3DIceYLIsMovingShortDistanceGameFlag.GetBool(animator));
			Seconds(1f);
			Assert.InRange(logic.transform.position.x, 13f, 15f);
			Assert.Same(logic.States.State3DXZAlignedAutoSlide, logic.StateLogic.GetState());
		}
		[Fact]
		public void P3D_05_TheHubPlayerFallsAndGroundPoundsDownToTheGround()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			logic.MyPlayerAsk.ForcePosition(new Vector3(0f, 6f, 0f), 0f);
			Frames(3);
			Assert.Same(logic.States.State3DFall, logic.StateLogic.GetState());
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.GroundPound, true);
			Frames(1);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.GroundPound, false);
			Assert.Same(logic.States.State3DGroundPound, logic.StateLogic.GetState());
			Animator animator = logic.MyPlayerXFModels.GetAnimatorCurrent();
			// the pound's prepare and Laylee's drop animations raise the animator's flags
			PlayerAnimationHash.ParameterGroundPoundChoseStandardGPAnimatorFlag.SetBool(animator, true);
			PlayerAnimationHash.ParameterGroundPoundYLDropCommonIsActiveAnimatorFlag.SetBool(animator, true);
			float fastest = 0f;
			for (int i = 0; i < 10; i++)
			{
				Frames(1);
				fastest = Mathf.Min(fastest, logic.VelocityCache.GetVelocityY());
			}
			Assert.Equal(logic.States.State3DGroundPound.VelocityPoundMoveDown, fastest, 2);
			Assert.Equal(0f, logic.transform.position.y, 2);
			Assert.True(Object.FindObjectOfType<CameraShakeManager>().IsActive());
			Assert.Same(logic.States.State3DGroundPound, logic.StateLogic.GetState());
		}
		[Fact]
		public void P3D_06_TheEntranceJumpsThePlayerInAlongAPathAndWalksItOutFacingAwayOrBack()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			Add<LevelInstanceInfo>("LevelInstanceInfo");
			GameObject pagie = new GameObject("Pagie entrance");
			pagie.SetActive(false);
			pagie.transform.position = new Vector3(0f, 0f, 6f);
			pagie.AddComponent<SpawnPoint>();
			LevelEntrance entrance = pagie.AddComponent<LevelEntrance>();
			entrance.WorldID.worldSetup = ScriptableObject.CreateInstance<WorldSetup>();
			entrance.WorldID.worldSetup.worlds = new[] { TestSaves.World(1) };
			entrance.DisableBehavioursOnLevelEnter = new MonoBehaviour[0];
			entrance.DisableCollidersOnLevelEnter = new Collider[0];
			entrance.DisableObjectsOnLevelEnter = new GameObject[0];
			FSMOwner jump = TestPlayer.Graph(pagie, new ExecuteFunction_LevelEntranceEnemyPagieInteractionController_SetPlayerJumpIntoLevelPath());
			LevelEntranceEnemyPagieInteractionController controller = pagie.AddComponent<LevelEntranceEnemyPagieInteractionController>();
			controller.PlayerJumpParams = TestPlayer.EntrancePath(Vector3.zero, new Vector3(0f, 3f, 3f), new Vector3(0f, 0f, 6f));
			controller.PlayerEnterPagieFSM = TestPlayer.Graph(new GameObject("Mouth"));
			pagie.AddComponent<LevelStatsHelper>().LevelEntrance = entrance;
			EnemyPagieChallengeLevelCompleteHandler handler = pagie.AddComponent<EnemyPagieChallengeLevelCompleteHandler>();
			handler.LevelCompleteVisual = new GameObject("Dead Pagie", typeof(Animator));
			handler.ChallengeLevelVisual = new GameObject("Pagie");
			handler.LevelEntranceTrigger = pagie.AddComponent<BoxCollider>();
			handler.LevelEntranceTrigger.isTrigger = true;
			handler.DisableBehavioursOnLevelComplete = new MonoBehaviour[0];
			handler.DisableObjectsOnLevelComplete = new GameObject[0];
			handler.PostLevelCompleteStartFSM = new FSMOwner[0];
			handler.LevelCompletePathParams = TestPlayer.EntrancePath(new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 2f));
			handler.LevelFailPathParams = TestPlayer.EntrancePath(new Vector3(0f, 0f, 6f), new Vector3(0f, 0f, 3f));
			handler.LevelCompleteFSM = TestPlayer.Graph(pagie, new ExecuteFunction_EnemyPagieChallengeLevelCompleteHandler_SetPlayerLevelCompletePath());
			handler.LevelFailedFSM = TestPlayer.Graph(pagie, new ExecuteFunction_EnemyPagieChallengeLevelCompleteHandler_SetPlayerLevelFailedPath());
			pagie.SetActive(true);
			Frames(2);

			jump.StartBehaviour();
			Frames(1);
			Assert.Same(logic.States.State3DJumpIntoLevel, logic.StateLogic.GetState());
			Seconds(0.45f);
			Assert.InRange(logic.transform.position.y, 1f, 3.1f);
			Seconds(0.7f);
			Assert.InRange(logic.transform.position.z, 5.9f, 6.4f);
			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());

			// back from the level, failed: the entrance walks the player out facing back at it
			EventDispatcher<EnterLevelEntranceEvent>.Dispatch(new EnterLevelEntranceEvent { LevelEntrance = entrance });
			EventDispatcher<PlayerSpawnedEvent>.Dispatch(new PlayerSpawnedEvent());
			Frames(2);
			Assert.Same(logic.States.State3DExitLevelFail, logic.StateLogic.GetState());
			Assert.True(Vector3.Angle(Vector3.back, logic.transform.forward) < 1f);
			Seconds(1.2f);
			Assert.InRange(logic.transform.position.z, 2.6f, 3.1f);
			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());

			// beaten: the walk-out faces the entrance's forward, and the beaten entrance stays done
			EventDispatcher<EnterLevelEntranceEvent>.Dispatch(new EnterLevelEntranceEvent { LevelEntrance = entrance });
			WorldInfo.instance.levelState = LevelState.State1;
			EventDispatcher<LevelEndSequenceChallengeFinishedEvent>.Dispatch(new LevelEndSequenceChallengeFinishedEvent { Success = true });
			logic.MyPlayerAsk.ForcePosition(pagie.transform.position, 0f);
			Frames(1);
			EventDispatcher<PlayerSpawnedEvent>.Dispatch(new PlayerSpawnedEvent());
			Frames(2);
			Assert.Same(logic.States.State3DExitLevelSuccess, logic.StateLogic.GetState());
			Assert.True(Vector3.Angle(Vector3.forward, logic.transform.forward) < 1f);
			Seconds(1.2f);
			Assert.InRange(logic.transform.position.z, 1.7f, 2.1f);
			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());
			Assert.True(handler.LevelCompleteVisual.activeSelf);
		}
		[Fact]
		public void P3D_11_AWindTunnelCarriesThePlayerAlongItsAxisAndLetsItGoAtItsEnd()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic logic = TestPlayer.Spawn(new Vector3(0.5f, 0f, 0f), false);
			GameObject tunnel = new GameObject("WindTunnel");
			tunnel.SetActive(false);
			tunnel.AddComponent<XZAlignedWindTunnelGroup>().Force = 10f;
			GameObject part = new GameObject("Part");
			part.transform.SetParent(tunnel.transform, false);
			part.transform.position = new Vector3(0f, 2f, 10f);
			BoxCollider volume = part.AddComponent<BoxCollider>();
			volume.size = new Vector3(3f, 4f, 24f);
			volume.isTrigger = true;
			part.AddComponent<XZAlignedWindTunnel>();
			tunnel.SetActive(true);
			Frames(3);
			Assert.Same(logic.States.State3DInWindTunnel, logic.StateLogic.GetState());
			Seconds(1f);
			Assert.Equal(0f, logic.transform.position.x, 2);
			Assert.InRange(logic.transform.position.z, 5f, 20f);
			Seconds(3f);
			Assert.True(logic.transform.position.z > 30f);
			Assert.NotSame(logic.States.State3DInWindTunnel, logic.StateLogic.GetState());
		}

		[Fact]
		public void P3D_04_SpikesKnockTheHubPlayerBackItLandsAndTheStickEndsTheKnockback()
		{
			P2dTests.KnockbackOnHit();
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			P2dTests.Spikes(new Vector3(1.5f, 1f, 0f), new Vector3(0.5f, 2f, 10f));
			Frames(1);
			int fullHealth = logic.MyHealth.CurrentHealth;
			TestPlayer.Pad.SetAxisValue(0, 1f);
			for (int i = 0; i < 60 && logic.StateLogic.GetState() != logic.States.State3DKnockback; i++)
				Frames(1);
			TestPlayer.Pad.SetAxisValue(0, 0f);
			Assert.Same(logic.States.State3DKnockback, logic.StateLogic.GetState());
			Assert.Equal(fullHealth - 1, logic.MyHealth.CurrentHealth);
			float hitX = logic.transform.position.x;
			Seconds(1f);
			Assert.Same(logic.States.State3DKnockback, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.x < hitX - 0.1f);
			TestPlayer.Pad.SetAxisValue(0, -1f);
			Frames(5);
			Assert.Same(logic.States.State3DMotion, logic.StateLogic.GetState());
		}
		[Fact]
		public void P3D_03_ABumperKeepsBouncingTheHubPlayerOffUntilItIsGoneAndThePlayerLands()
		{
			AttackDataManager attackData = Add<AttackDataManager>("AttackDataManager");
			attackData.DefaultAttackData.AttackedStatusEffectsData.Add(ScriptableObject.CreateInstance<PlayerBounceOffData>());
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			GameObject bumper = new GameObject("Bumper");
			bumper.SetActive(false);
			bumper.layer = Layers.LayerAttack.ID;
			bumper.transform.position = new Vector3(5f, 0.25f, 0f);
			BoxCollider box = bumper.AddComponent<BoxCollider>();
			box.size = new Vector3(2f, 0.5f, 2f);
			box.isTrigger = true;
			bumper.AddComponent<Attacker>();
			bumper.AddComponent<JumpBounceOffSettings>();
			bumper.AddComponent<Attack>();
			bumper.SetActive(true);
			logic.MyPlayerAsk.ForcePosition(new Vector3(5f, 4f, 0f), 0f);
			bool bounced = false;
			float lowest = 4f;
			float highest = 0f;
			for (int i = 0; i < 60; i++)
			{
				Frames(1);
				bounced |= logic.StateLogic.GetState() == logic.States.State3DJumpBounceOff;
				lowest = Mathf.Min(lowest, logic.transform.position.y);
				if (bounced)
					highest = Mathf.Max(highest, logic.transform.position.y);
			}
			Assert.True(bounced);
			Assert.True(highest > lowest + 1f);
			Seconds(2f);
			Assert.Same(logic.States.State3DJumpBounceOff, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.y > 1f);
			bumper.SetActive(false);
			Seconds(2f);
			Assert.Same(logic.States.State3DIdle, logic.StateLogic.GetState());
			Assert.Equal(0f, logic.transform.position.y, 2);
		}



	
		[Fact]
		public void P3D_07_HoldingPushPullAtAHandleGrabsTheBlockDragsItWithTheStickAndLetsGo()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, false);
			TestPlayer.StartMotion(logic, 8f, 20f);
			PushPullHandleHolder block = TestPlayer.PushPullBlock(new Vector3(1.6f, 0.5f, 0f), true);
			Add<RigidbodyMoverManager>("Rigidbody movers");
			Seconds(0.5f);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.PushPull, true);
			Seconds(1f);
			Assert.Contains(logic.StateLogic.GetState(), new CharState[] { logic.States.State3DPushPullIdle, logic.States.State3DPushPullMotion });
			TestPlayer.Pad.SetAxisValue(0, 1f);
			Seconds(0.5f);
			float pushedX = block.transform.position.x;
			Assert.True(pushedX > 2.1f);
			TestPlayer.Pad.SetAxisValue(0, -1f);
			Seconds(1.5f);
			Assert.True(block.transform.position.x < pushedX - 0.3f);
			TestPlayer.Pad.SetAxisValue(0, 0f);
			Seconds(0.5f);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.PushPull, false);
			Frames(2);
			Assert.DoesNotContain(logic.StateLogic.GetState(), new CharState[] { logic.States.State3DPushPullIdle, logic.States.State3DPushPullMotion });
			float releasedX = block.transform.position.x;
			TestPlayer.Pad.SetAxisValue(0, -1f);
			Seconds(0.5f);
			Assert.Equal(releasedX, block.transform.position.x, 2);
		}
	}
}
