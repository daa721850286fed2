using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class P2dTests : TestScene
	{
		[Fact]
		public void P2D_07_JumpInto2DLocksDepthAndRisesByTheLevelsJumpStats()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":6}", logic.SpeedSets.Speed2DDefault);
			logic.JumpStatSets.L2DJump.HeightNoBoost = 3f;
			logic.JumpStatSets.L2DJump.HorizontalBaseVelocity = 1.5f;

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(1);

			Assert.Same(logic.States.State2DJump, logic.StateLogic.GetState());
			Assert.True((logic.MyRigidbody.constraints & RigidbodyConstraints.FreezePositionZ) != 0);
			Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.SharpHead));
			float gravity = Mathf.Abs(logic.Motion.MotionY.GetGravity());
			Assert.Equal(Mathf.Sqrt(2f * gravity * 3f) + Time.fixedDeltaTime * gravity * 0.5f, logic.VelocityCache.GetVelocityY(), 3);
			Assert.Equal(1.5f, logic.VelocityCache.GetVelocityX(), 3);
			Assert.Equal(6f, logic.Motion.GetCurrentMaxSpeedIncorporatingAnyBoost(), 3);
		}

		[Fact]
		public void P2D_16_GrabsASwingingRopeClimbsItAndJumpsOffKeepingItsSwingSpeed()
		{
			SwingingRope rope = LvlTests.Rope<SegmentedRope>(0f, false).GetComponent<SwingingRope>();
			BoxCollider reach = rope.GetComponentInChildren<SwingingRopeCollider>().GetComponent<BoxCollider>();
			reach.gameObject.layer = Layers.LayerOnlyCollidesWithDetectionTrigger.ID;
			reach.size = new Vector3(2f, 6f, 10f);
			rope.transform.position = new Vector3(0f, 2.5f, 0f);
			PlayerLogic logic = Level2D(Vector3.zero);
			TestPlayer.AddRopeHands(logic);
			Seconds(1f);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(1);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, false);
			Frames(10);
			Assert.Same(logic.States.State2DSwingingRopeMotion, logic.StateLogic.GetState());
			Assert.True(logic.SwingingRope.IsGrabbingRope());
			float grabbedY = logic.transform.position.y;

			TestPlayer.Pad.SetAxisValue(RewiredConsts.Action.PlayerMovementVertical, 1f);
			Seconds(0.3f);
			Assert.True(logic.transform.position.y > grabbedY + 0.3f);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(2);
			Assert.Same(logic.States.State2DJump, logic.StateLogic.GetState());
			Assert.False(logic.SwingingRope.IsGrabbingRope());
			Assert.True(logic.States.Common.Common2DSwingingRope.SwingingExitVelocity.y > 1f);
		}

		[Fact]
		public void P2D_17_JumpsOntoAZipwireGrindsSwitchesToHangOnCrouchAndDropsOffOnJump()
		{
			GameObject wire = new GameObject("Zipwire");
			wire.SetActive(false);
			wire.transform.position = new Vector3(0f, 2.5f, 0f);
			wire.layer = Layers.LayerOnlyCollidesWithPlayer.ID;
			BoxCollider reach = wire.AddComponent<BoxCollider>();
			reach.isTrigger = true;
			reach.size = new Vector3(1f, 1f, 10f);
			Zipwire zipwire = wire.AddComponent<Zipwire>();
			zipwire.StartObject = new GameObject("Start");
			zipwire.StartObject.transform.SetParent(wire.transform, false);
			zipwire.StartObject.transform.localPosition = new Vector3(-8f, 0f, 0f);
			zipwire.EndObject = new GameObject("End");
			zipwire.EndObject.transform.SetParent(wire.transform, false);
			zipwire.EndObject.transform.localPosition = new Vector3(8f, 0f, 0f);
			wire.SetActive(true);
			PlayerLogic logic = Level2D(Vector3.zero);
			Seconds(1f);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(1);
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, false);
			Frames(30);
			Assert.Same(logic.States.State2DZipwireGrind, logic.StateLogic.GetState());
			Assert.Same(zipwire, logic.States.Common.Common2DZipwire.TouchingZipwire);
			Assert.Equal(2.5f, logic.transform.position.y, 1);

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, true);
			Frames(3);
			Assert.Same(logic.States.State2DZipwireHang, logic.StateLogic.GetState());
			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(2);
			Assert.Same(logic.States.State2DFall, logic.StateLogic.GetState());
			Assert.Null(logic.States.Common.Common2DZipwire.TouchingZipwire);
		}

		[Fact]
		public void P2D_15_ScrewThisInACheckpointTriggerHoldsThePoseThenStartsTheInteraction()
		{
			LvlTests.InteractionScene();
			PlayerLogic logic = Level2D(new Vector3(-6f, 0f, 0f));
			logic.MyPlayerLevelCheckpointInteractor.SpawnEffectParams.SpawnEffectDuration = 0.5f;
			GameObject checkpoint = new GameObject("Checkpoint trigger");
			checkpoint.SetActive(false);
			checkpoint.transform.position = new Vector3(0f, 1f, 0f);
			checkpoint.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 10f);
			checkpoint.GetComponent<BoxCollider>().isTrigger = true;
			checkpoint.AddComponent<ObjectEventDispatcher>();
			checkpoint.AddComponent<InteractionController>();
			checkpoint.AddComponent<LevelCheckpointInteractionTrigger>();
			System.Collections.Generic.List<string> heard = new System.Collections.Generic.List<string>();
			checkpoint.GetComponent<ObjectEventDispatcher>().Subscribe<CheckpointPreInteractionStart>(e => heard.Add("pre start"));
			checkpoint.GetComponent<ObjectEventDispatcher>().Subscribe<CheckpointPreInteractionStop>(e => heard.Add("pre stop"));
			checkpoint.GetComponent<ObjectEventDispatcher>().Subscribe<InteractionStartedEvent>(e => heard.Add("started"));
			checkpoint.SetActive(true);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetButtonState(RewiredConsts.Action.ScrewThis, true);
			Frames(3);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			pad.SetButtonState(RewiredConsts.Action.ScrewThis, false);

			logic.MyRigidbody.position = new Vector3(0f, 0f, 0f);
			Frames(3);
			pad.SetButtonState(RewiredConsts.Action.ScrewThis, true);
			Frames(2);
			Assert.Same(logic.States.State2DScrewThisInteraction, logic.StateLogic.GetState());
			Assert.True(logic.MyPlayerLevelCheckpointInteractor.IsInteracting);
			Assert.Equal(new[] { "pre start" }, heard);
			pad.SetButtonState(RewiredConsts.Action.ScrewThis, false);
			Frames(2);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			Assert.Equal(new[] { "pre start", "pre stop" }, heard);

			pad.SetButtonState(RewiredConsts.Action.ScrewThis, true);
			Seconds(0.3f);
			Assert.Equal(3, heard.Count);
			Assert.Same(logic.States.State2DScrewThisInteraction, logic.StateLogic.GetState());
			Seconds(0.5f);
			Assert.Equal(new[] { "pre start", "pre stop", "pre start", "started", "pre stop" }, heard);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			pad.SetButtonState(RewiredConsts.Action.ScrewThis, false);
		}

		[Fact]
		public void P2D_05_LayleeIsThrownOnTheButtonOnlyWithTheAbilityAndWhileAboard()
		{
			GameObject view = new GameObject("Main Camera");
			view.AddComponent<Camera>();
			Com.LuisPedroFonseca.ProCamera2D.ProCamera2D camera2D = view.AddComponent<Com.LuisPedroFonseca.ProCamera2D.ProCamera2D>();
			PlayerLogic logic = Level2D(Vector3.zero);
			LayleeThrow throwing = (LayleeThrow)logic.MyPlayerLayleeHandler.DetachedLaylee.LayleeThrowBehaviour;
			throwing.ForwardSpeed = 10f;
			throwing.ForwardSpeedScalarCurve = AnimationCurve.Constant(0f, 10f, 1f);
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			throwing.ThrowDistance = 9f;
			logic.MyPlayerLayleeHandler.SetCurrentStatus(PlayerLayleeHandler.Status.YookaAndLaylee);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			GameObject laylee = logic.MyPlayerLayleeHandler.DetachedLaylee.gameObject;
			Press(pad, RewiredConsts.Action.LayleeThrow);
			Assert.False(laylee.activeSelf);

			logic.MyPlayerAbilities.AddAbility(logic.States.Common.CommonLayleeThrow.PlayerAbilityID, ScriptableObject.CreateInstance<PlayerAbility>());
			Press(pad, RewiredConsts.Action.LayleeThrow);
			Assert.True(laylee.activeSelf);
			Assert.Contains(laylee.transform, camera2D.CameraTargets.ConvertAll(t => t.TargetTransform));
			Assert.Equal(PlayerLayleeHandler.Status.Yooka, logic.MyPlayerLayleeHandler.GetCurrentStatus());
			Seconds(0.3f);
			Assert.True(laylee.transform.position.x > 2f);
			Assert.Equal(0f, laylee.transform.position.z, 3);
			int health = logic.MyHealth.CurrentHealth;
			Press(pad, RewiredConsts.Action.LayleeThrow);
			Assert.Equal(health, logic.MyHealth.CurrentHealth);
		}

		[Fact]
		public void P2D_19_GrappleCannonCatchesTheJumpingPlayerHoldsItUntilJumpThenLaunchesIt()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			GrappleCannonPlantSettings plants = ScriptableObject.CreateInstance<GrappleCannonPlantSettings>();
			GrappleCannon cannon = LvlTests.GrappleCannonAt(new Vector3(0f, 4f, 0f), GrappleCannon.FireTypeEnum.Manual, plants);
			cannon.transform.rotation = Quaternion.Euler(-45f, 90f, 0f);
			PlayerLogic logic = Level2D(Vector3.zero);
			logic.JumpStatSets.L2DJump.HeightNoBoost = 6f;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(3);
			pad.SetButtonState(RewiredConsts.Action.Jump, false);
			for (int i = 0; i < 60 && logic.StateLogic.GetState() != logic.States.State2DGrappleCannonStationary; i++)
				Frames(1);
			Assert.Same(logic.States.State2DGrappleCannonStationary, logic.StateLogic.GetState());
			Seconds(1f);
			Assert.Same(logic.States.State2DGrappleCannonStationary, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.y >= 3.99f);

			Press(pad, RewiredConsts.Action.Jump);
			Assert.Same(logic.States.State2DGrappleCannonMotion, logic.StateLogic.GetState());
			System.Collections.Generic.List<CharState> states = new System.Collections.Generic.List<CharState>();
			for (int i = 0; i < 120; i++)
			{
				Frames(1);
				states.Add(logic.StateLogic.GetState());
			}
			Assert.Contains(logic.States.State2DGrappleCannonFall, states);
			Assert.DoesNotContain(logic.States.State2DGrappleCannonStationary, states);
		}

		[Fact]
		public void P2D_09_CrouchBlendsToTheSmallCapsuleAndBackOnExit()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			CapsuleCollider capsule = logic.GetComponent<CapsuleCollider>();
			float standingHeight = capsule.height;
			CapsuleControllerConfig crouchConfig = ScriptableObject.CreateInstance<CapsuleControllerConfig>();
			crouchConfig.Height = 1f;
			crouchConfig.Center = new Vector3(0f, 0.5f, 0f);
			logic.States.State2DCrouch.CrouchConfig = crouchConfig;

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, true);
			Frames(1);
			Assert.Same(logic.States.State2DCrouch, logic.StateLogic.GetState());
			Assert.Equal(PlayerMotion.InputCalculationModes.ModeNoInputCalculation, logic.Motion.GetInputCalculationMode());
			Seconds(0.1f);
			Assert.True(capsule.height < standingHeight && capsule.height > 1f);
			Seconds(0.2f);
			Assert.Equal(1f, capsule.height, 3);
			Assert.Equal(new Vector3(0f, 0.5f, 0f), capsule.center);

			TestPlayer.Pad.SetButtonState(RewiredConsts.Action.Crouch, false);
			Seconds(1f);
			Assert.NotSame(logic.States.State2DCrouch, logic.StateLogic.GetState());
			Assert.Equal(standingHeight, capsule.height, 2);
		}

		[Fact]
		public void P2D_06_FallFlapsWithDiminishingBoostThenDivesIntoWater()
		{
			Water("Lake", new Vector3(0f, -10f, 0f), new Vector3(200f, 20f, 10f));
			PlayerLogic logic = Level2D(new Vector3(0f, 40f, 0f), false);
			PlayerState2DFlapFall flap = logic.States.State2DFlapFall;
			flap.IsAbilityEnabled = true;
			flap.FlapBoostFalloff = AnimationCurve.Linear(0f, 1f, 1f, 0.5f);
			flap.FlapCooldownFalloff = AnimationCurve.Linear(0f, 0f, 1f, 1f);
			logic.GravitySets.Gravity2DFlapFloat.LimitYUpwards = 6f;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			Frames(5);
			Assert.Same(logic.States.State2DFall, logic.StateLogic.GetState());
			Assert.True(logic.VelocityCache.GetVelocityY() < 0f);
			pad.SetButtonState(RewiredConsts.Action.Flap, true);
			Frames(1);
			Assert.Same(flap, logic.StateLogic.GetState());
			Assert.Equal(6f, logic.VelocityCache.GetVelocityY(), 3);
			pad.SetButtonState(RewiredConsts.Action.Flap, false);
			Seconds(0.5f);
			Assert.True(logic.VelocityCache.GetVelocityY() < 0f);
			pad.SetButtonState(RewiredConsts.Action.Flap, true);
			Frames(1);
			pad.SetButtonState(RewiredConsts.Action.Flap, false);
			Assert.Equal(6f * 0.875f, logic.VelocityCache.GetVelocityY(), 3);

			while (logic.transform.position.y > 21f)
				Frames(1);
			Frames(2);
			Assert.Same(logic.States.State2DDiveIntoWater, logic.StateLogic.GetState());
			while (logic.transform.position.y > -4f)
				Frames(1);
			Frames(2);
			Assert.Same(logic.States.State2DSwimUnderwaterV2Motion, logic.StateLogic.GetState());
		}

		[Fact]
		public void P2D_08_RunSkidsIntoATurnThenSlowsToIdle()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			JsonUtility.FromJsonOverwrite("{\"MaxSpeedBase\":12}", logic.SpeedSets.Speed2DDefault);
			logic.LerpSets.DefaultLerpSet.Accel.Move.Acceleration = 40f;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());

			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			Frames(40);
			Assert.Same(logic.States.State2DMotion, logic.StateLogic.GetState());
			Assert.Equal(12f, logic.VelocityCache.GetVelocityX(), 3);
			Assert.True(logic.transform.position.x > 5f);
			Assert.Equal(1f, logic.Rotate.GetSignOfFacedDirection2DInX());

			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, -1f);
			Frames(2);
			Assert.Same(logic.States.State2DMotionSkidTurn, logic.StateLogic.GetState());
			Frames(20);
			Assert.Same(logic.States.State2DMotion, logic.StateLogic.GetState());
			Assert.True(logic.VelocityCache.GetVelocityX() < 0f);
			Assert.Equal(-1f, logic.Rotate.GetSignOfFacedDirection2DInX());
			Frames(40);
			Assert.Equal(-12f, logic.VelocityCache.GetVelocityX(), 3);

			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 0f);
			Seconds(0.5f);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			Assert.Equal(0f, logic.VelocityCache.GetVelocityX(), 3);
		}

		[Fact]
		public void P2D_12_TwirlJumpHangsOncePerJumpUntilLanding()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			logic.JumpStatSets.L2DJump.HeightNoBoost = 6f;
			logic.GravitySets.Gravity2DTwirlJump.Gravity = -20f;
			logic.GravitySets.Gravity2DTwirlJump.LimitYDownwards = -2f;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			for (int jump = 0; jump < 2; jump++)
			{
				pad.SetButtonState(RewiredConsts.Action.Jump, true);
				Frames(20);
				pad.SetButtonState(RewiredConsts.Action.Jump, false);
				Assert.Same(logic.States.State2DJump, logic.StateLogic.GetState());
				Press(pad, RewiredConsts.Action.TwirlJump);
				Assert.Same(logic.States.State2DTwirlJump, logic.StateLogic.GetState());
				Seconds(logic.States.State2DTwirlJump.TwirlDuration - 0.05f);
				Assert.Same(logic.States.State2DTwirlJump, logic.StateLogic.GetState());
				Assert.True(logic.VelocityCache.GetVelocityY() >= -2f);
				Seconds(0.1f);
				Assert.Same(logic.States.State2DFall, logic.StateLogic.GetState());
				Assert.True(logic.transform.position.y > 2f);
				Press(pad, RewiredConsts.Action.TwirlJump);
				Assert.Same(logic.States.State2DFall, logic.StateLogic.GetState());
				Seconds(1.5f);
				Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			}
		}

		[Fact]
		public void P2D_11_SpikesKnockThePlayerBackWithoutControlThenItStandsAgain()
		{
			KnockbackOnHit();
			PlayerLogic logic = Level2D(Vector3.zero);
			Spikes(new Vector3(1.5f, 1.75f, 0f), new Vector3(0.5f, 0.5f, 10f));
			Frames(1);
			int fullHealth = logic.MyHealth.CurrentHealth;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			for (int i = 0; i < 60 && logic.StateLogic.GetState() != logic.States.State2DKnockback; i++)
				Frames(1);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 0f);
			Assert.Same(logic.States.State2DKnockback, logic.StateLogic.GetState());
			Assert.Equal(fullHealth - 1, logic.MyHealth.CurrentHealth);
			Assert.True(logic.Motion.IsXZInputDisabled);
			float hitX = logic.transform.position.x;

			Seconds(0.3f);
			Assert.Same(logic.States.State2DKnockback, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.x < hitX - 0.1f);
			Seconds(0.5f);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			Assert.False(logic.Motion.IsXZInputDisabled);
			Assert.Equal(fullHealth - 1, logic.MyHealth.CurrentHealth);
		}

		[Fact]
		public void P2D_13_LeansOnAWallThenClingsToItsStickyPatchAndJumpsOff()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			logic.JumpStatSets.L2DJump.HeightNoBoost = 3f;
			logic.GravitySets.Gravity2DStickyWall.Gravity = -4f;
			logic.GravitySets.Gravity2DStickyWall.LimitYDownwards = -1f;
			Solid("Wall", new Vector3(3.5f, 4f, 0f), new Vector3(1f, 8f, 10f));
			BoxCollider patch = Solid("Sticky patch", new Vector3(2.9f, 3f, 0f), new Vector3(0.4f, 2f, 10f));
			patch.isTrigger = true;
			patch.tag = Tags.TagStickyPatch;
			patch.gameObject.layer = Layers.LayerOnlyCollidesWithDetectionTrigger.ID;
			patch.gameObject.AddComponent<StickyWall>();
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			Seconds(1f);
			Assert.Same(logic.States.State2DWallLean, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.x > 2f && logic.transform.position.x < 2.5f);

			pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(20);
			pad.SetButtonState(RewiredConsts.Action.Jump, false);
			for (int i = 0; i < 60 && logic.StateLogic.GetState() != logic.States.State2DWallStuck; i++)
				Frames(1);
			Assert.Same(logic.States.State2DWallStuck, logic.StateLogic.GetState());
			Seconds(0.2f);
			float stuckY = logic.transform.position.y;
			Seconds(0.3f);
			Assert.Same(logic.States.State2DWallStuck, logic.StateLogic.GetState());
			Assert.Equal(-1f, logic.VelocityCache.GetVelocityY(), 3);
			Assert.True(logic.transform.position.y < stuckY && logic.transform.position.y > 2f);

			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 0f);
			Seconds(0.3f);
			Press(pad, RewiredConsts.Action.Jump);
			Assert.Same(logic.States.State2DWallStuck, logic.StateLogic.GetState());
			Seconds(0.3f);
			pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(4);
			Assert.Same(logic.States.State2DJump, logic.StateLogic.GetState());
			Assert.True(logic.VelocityCache.GetVelocityY() > 10f);
		}

		[Fact]
		public void P2D_20_UpdraftLiftsThePlayerInFreefallAndOutOverItsTopThenItFalls()
		{
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			PlayerLogic logic = Level2D(new Vector3(-5f, 0f, 0f));
			GameObject updraft = new GameObject("Updraft");
			updraft.SetActive(false);
			updraft.transform.position = new Vector3(0f, 6f, 0f);
			updraft.transform.rotation = Quaternion.Euler(-90f, 0f, 0f);
			BoxCollider volume = updraft.AddComponent<BoxCollider>();
			volume.size = new Vector3(4f, 10f, 12f);
			volume.isTrigger = true;
			AddForceVolume force = updraft.AddComponent<AddForceVolume>();
			force.StartForce = 20f;
			force.EndForce = 20f;
			updraft.SetActive(true);
			logic.States.State2DFreefall.MaxVelocityBoostUp = 4f;
			logic.States.State2DFreefall.BoostUpAcceleration = 1f;
			logic.States.State2DFreefall.DecelerationRate = 1f;
			int entered = 0;
			logic.MyObjectEventDispatcher.Subscribe<PlayerEnterFreefallEvent>(e => entered++);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			for (int i = 0; i < 90 && logic.StateLogic.GetState() != logic.States.State2DFreefall; i++)
				Frames(1);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 0f);
			Assert.Same(logic.States.State2DFreefall, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.x > -3f);
			Seconds(0.3f);
			Assert.True(logic.transform.position.y > 2f);
			float y = logic.transform.position.y;
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementVertical, 1f);
			Seconds(0.2f);
			Assert.True(logic.transform.position.y - y > 0.2f * 22f);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementVertical, 0f);

			for (int i = 0; i < 180 && logic.StateLogic.GetState() == logic.States.State2DFreefall; i++)
				Frames(1);
			Assert.Same(logic.States.State2DFall, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.y > 12f);
			Assert.Equal(1, entered);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			Seconds(1f);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 0f);
			Seconds(2f);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.x > 2.5f);
		}

		[Fact]
		public void P2D_21_WadesThroughShallowWaterAndSwimsUnderDeepWater()
		{
			Water("Lake", new Vector3(20f, -10f, 0f), new Vector3(10f, 20f, 10f));
			BoxCollider shallows = Solid("Shallows", new Vector3(6f, 0.25f, 0f), new Vector3(4f, 0.5f, 10f));
			shallows.isTrigger = true;
			shallows.gameObject.layer = Layers.LayerDetectionTrigger.ID;
			shallows.gameObject.AddComponent<ShallowWater>();
			shallows.gameObject.layer = Layers.LayerOnlyCollidesWithDetectionTrigger.ID;
			Solid("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(30f, 1f, 10f));
			PlayerLogic logic = Level2D(Vector3.zero, false);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			for (int i = 0; i < 90 && logic.StateLogic.GetState() != logic.States.State2DSwimShallowWater; i++)
				Frames(1);
			Assert.Same(logic.States.State2DSwimShallowWater, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.x > 3f && logic.transform.position.x < 4.5f);
			for (int i = 0; i < 90 && logic.StateLogic.GetState() == logic.States.State2DSwimShallowWater; i++)
				Frames(1);
			Assert.Same(logic.States.State2DMotion, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.x > 7.5f);

			for (int i = 0; i < 120 && logic.StateLogic.GetState() != logic.States.State2DSwimUnderwaterV2Motion; i++)
				Frames(1);
			Assert.Same(logic.States.State2DSwimUnderwaterV2Motion, logic.StateLogic.GetState());
			Assert.Equal(WaterDepth.DepthZone.SwimUnder, logic.MyWaterStateMonitor.GetDepthZone());
			Seconds(0.6f);
			Assert.Equal(0f, logic.VelocityCache.GetVelocityY(), 3);
			Assert.True(logic.transform.position.y < -2f && logic.transform.position.y > -5f);
		}

		[Fact]
		public void P2D_18_ClingsToANetOnTheClimbButtonClimbsAndJumpsOff()
		{
			BoxCollider net = Solid("Net", new Vector3(4f, 4f, 0f), new Vector3(4f, 8f, 10f));
			net.isTrigger = true;
			net.gameObject.layer = Layers.LayerOnlyCollidesWithDetectionTrigger.ID;
			net.gameObject.AddComponent<Netting>();
			PlayerLogic logic = Level2D(new Vector3(4f, 0f, 0f));
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			Frames(10);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			pad.SetButtonState(RewiredConsts.Action.EnterClimb2D, true);
			Frames(10);
			pad.SetButtonState(RewiredConsts.Action.EnterClimb2D, false);
			Assert.Same(logic.States.State2DNettingMotion, logic.StateLogic.GetState());

			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementVertical, 1f);
			Seconds(1f);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementVertical, 0f);
			Assert.True(logic.transform.position.y > 3f);
			Seconds(0.5f);
			Assert.Same(logic.States.State2DNettingMotion, logic.StateLogic.GetState());
			Assert.True(logic.transform.position.y > 3f);
			Assert.Equal(4f, logic.transform.position.x, 3);

			pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(4);
			Assert.Same(logic.States.State2DJump, logic.StateLogic.GetState());
			Assert.True(logic.VelocityCache.GetVelocityY() > 10f);
		}

		[Fact]
		public void P2D_10_LandsHeldInStickyGooJumpsOutThenWadesInIt()
		{
			BoxCollider goo = Solid("Goo", new Vector3(0f, 0.5f, 0f), new Vector3(4f, 1f, 10f));
			goo.isTrigger = true;
			goo.tag = Tags.TagStickyPatch;
			goo.gameObject.layer = Layers.LayerOnlyCollidesWithDetectionTrigger.ID;
			goo.gameObject.AddComponent<StickyArea>();
			PlayerLogic logic = Level2D(new Vector3(0f, 4f, 0f));
			logic.States.State2DMotionSticky.DragOverDepth = AnimationCurve.Linear(0f, 0.1f, 2.5f, 0.5f);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			for (int i = 0; i < 60 && logic.StateLogic.GetState() != logic.States.State2DLandSticky; i++)
				Frames(1);
			Assert.Same(logic.States.State2DLandSticky, logic.StateLogic.GetState());
			Assert.True(logic.Motion.IsXZInputDisabled);
			Seconds(0.5f);
			Assert.Same(logic.States.State2DLandSticky, logic.StateLogic.GetState());
			Assert.Equal(0.9f, logic.transform.position.y, 2);
			Assert.Equal(0f, logic.VelocityCache.GetVelocityY(), 3);

			pad.SetButtonState(RewiredConsts.Action.Jump, true);
			Frames(3);
			pad.SetButtonState(RewiredConsts.Action.Jump, false);
			Assert.Same(logic.States.State2DJump, logic.StateLogic.GetState());
			Seconds(0.2f);
			Assert.True(logic.transform.position.y > 2f);
			for (int i = 0; i < 90 && logic.StateLogic.GetState() != logic.States.State2DLandSticky; i++)
				Frames(1);
			Seconds(1.2f);
			Assert.Same(logic.States.State2DMotionSticky, logic.StateLogic.GetState());
			Assert.False(logic.Motion.IsXZInputDisabled);
			float landedX = logic.transform.position.x;
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			Seconds(0.5f);
			Assert.True(logic.transform.position.x > landedX + 0.2f);
		}

		[Fact]
		public void P2D_22_SuperSonarHoversFiresOnItsBlastAndIsSpentUntilTheLevelResets()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			PlayerState2DSuperSonar sonar = logic.States.State2DSuperSonar;
			sonar.YVelocityOverTime = AnimationCurve.Constant(0f, 1f, 1f);
			sonar.TimeProgress = AnimationCurve.Constant(0f, 1f, 1f);
			sonar.TimeOut = 1f;
			AnimationClip blast = new AnimationClip { name = "2DSuperSonar" };
			blast.AddEvent(new AnimationEvent { functionName = "UpdateFlag", stringParameter = PlayerState2DSuperSonar.animationEventQualifier2DBlast, time = 0.5f });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("2DIdle");
			controller.AddState("2DSuperSonar", blast);
			logic.MyPlayerXFModels.GetAnimatorCurrent().runtimeAnimatorController = controller;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			Press(pad, RewiredConsts.Action.TonicAction);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());

			logic.MyPlayerAbilities.AddAbility(sonar.AbilityID, ScriptableObject.CreateInstance<PlayerAbility>());
			Press(pad, RewiredConsts.Action.TonicAction);
			Assert.Same(sonar, logic.StateLogic.GetState());
			Assert.True(logic.Motion.IsXZInputDisabled);
			Seconds(0.3f);
			Assert.Equal(1f, logic.VelocityCache.GetVelocityY(), 3);
			Assert.True(logic.transform.position.y > 0.2f);
			Assert.False(logic.MyPlayerAbilities.IsAbilityActive(sonar.AbilityID));
			Seconds(0.4f);
			Assert.True(logic.MyPlayerAbilities.IsAbilityActive(sonar.AbilityID));
			Seconds(1.5f);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());

			Press(pad, RewiredConsts.Action.TonicAction);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			EventDispatcher<LevelResetEvent>.Dispatch();
			Press(pad, RewiredConsts.Action.TonicAction);
			Assert.Same(sonar, logic.StateLogic.GetState());
		}

		[Fact]
		public void P2D_03_TailAttackStrikesInItsAnimationWindowOnlyWithTheAbility()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			AnimationClip tail = new AnimationClip { name = "2DBasicAttack" };
			tail.AddEvent(new AnimationEvent { functionName = "UpdateFlag", stringParameter = "2DBasicAttackStartAttack", time = 0.2f });
			tail.AddEvent(new AnimationEvent { functionName = "UpdateFlag", stringParameter = "2DBasicAttackStopAttack", time = 0.4f });
			tail.AddEvent(new AnimationEvent { functionName = "EndFlag", stringParameter = "2DBasicAttackEnd", time = 0.6f });
			Animate(logic, tail);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			Press(pad, RewiredConsts.Action.Attack);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());

			logic.MyPlayerAbilities.AddAbility(logic.States.State2DBasicAttack.BasicAttackAbilityID, ScriptableObject.CreateInstance<PlayerAbility>());
			Press(pad, RewiredConsts.Action.Attack);
			Assert.Same(logic.States.State2DBasicAttack, logic.StateLogic.GetState());
			Assert.False(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.BasicGround));
			Seconds(0.25f);
			Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.BasicGround));
			Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.BasicGroundProp));
			Seconds(0.2f);
			Assert.False(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.BasicGround));
			Assert.Same(logic.States.State2DBasicAttack, logic.StateLogic.GetState());
			Seconds(0.3f);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
		}

		[Fact]
		public void P2D_01_RollAttackFromARunSpeedsUpThenRollsOutToARun()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			AnimationClip roll = new AnimationClip { name = "2DRollAttack" };
			roll.AddEvent(new AnimationEvent { functionName = "PermaFlag", stringParameter = "2DRollAttackOutOfEnd", time = 0.8f });
			Animate(logic, roll);
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			Seconds(1f);
			Assert.Equal(8f, logic.VelocityCache.GetVelocityX(), 3);
			Press(pad, RewiredConsts.Action.Attack);
			Assert.Same(logic.States.State2DRollAttack, logic.StateLogic.GetState());
			Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.RollAttack));
			Assert.Equal(12f, logic.VelocityCache.GetVelocityX(), 1);
			Seconds(0.65f);
			Assert.Same(logic.States.State2DRollAttack, logic.StateLogic.GetState());
			Assert.False(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.RollAttack));
			Seconds(0.2f);
			Assert.Same(logic.States.State2DMotion, logic.StateLogic.GetState());
			Seconds(1f);
			Assert.Equal(8f, logic.VelocityCache.GetVelocityX(), 3);
		}

		[Fact]
		public void P2D_02_GroundPoundDropsOnItsAnimatorFlagsImpactsAndReboundsOrRolls()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			logic.JumpStatSets.L2DJump.HeightNoBoost = 4f;
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("2DIdle");
			controller.AddState("2DGroundPoundInto", null, 0, "", 5f);
			controller.AddState("2DGroundPoundStandard", null, 0, "", 5f);
			controller.AddState("2DGroundPoundDrop", null, 0, "", 1f, true);
			controller.AddTransition("2DGroundPoundInto", "2DGroundPoundStandard", null, 1f);
			controller.AddTransition("2DGroundPoundStandard", "2DGroundPoundDrop", null, 1f);
			foreach (string flag in new[] { "GroundPoundChoseStandardGPAnimatorFlag", "GroundPoundChoseChargedGPAnimatorFlag", "GroundPoundYLDropCommonIsActiveAnimatorFlag", "GroundPoundChargedIsEnabled" })
				controller.AddParameter(flag, AnimatorControllerParameterType.Bool);
			Animator animator = logic.MyPlayerXFModels.GetAnimatorCurrent();
			animator.runtimeAnimatorController = controller;
			SetAnimatorBoolOnStateEnter chose = animator.AddBehaviour<SetAnimatorBoolOnStateEnter>("2DGroundPoundStandard");
			chose.Parameter = "GroundPoundChoseStandardGPAnimatorFlag";
			chose.Value = true;
			SetAnimatorBoolOnStateEnter drop = animator.AddBehaviour<SetAnimatorBoolOnStateEnter>("2DGroundPoundDrop");
			drop.Parameter = "GroundPoundYLDropCommonIsActiveAnimatorFlag";
			drop.Value = true;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			for (int pound = 0; pound < 2; pound++)
			{
				pad.SetButtonState(RewiredConsts.Action.Jump, true);
				Frames(25);
				pad.SetButtonState(RewiredConsts.Action.Jump, false);
				Press(pad, RewiredConsts.Action.GroundPound);
				Assert.Same(logic.States.State2DGroundPound, logic.StateLogic.GetState());
				Seconds(0.3f);
				Assert.Equal(0f, logic.VelocityCache.GetVelocityY(), 3);
				Assert.True(logic.transform.position.y > 3f);
				Assert.False(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.GroundPound));
				Frames(8);
				Assert.Equal(-60f, logic.VelocityCache.GetVelocityY(), 3);
				Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.GroundPound));
				if (pound == 1)
					break;
				for (int i = 0; i < 20 && logic.StateLogic.GetState() == logic.States.State2DGroundPound; i++)
					Frames(1);
				Assert.Same(logic.States.State2DGroundPoundRebound, logic.StateLogic.GetState());
				Assert.True(logic.VelocityCache.GetVelocityY() > 20f);
				Seconds(1f);
				Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			}
			Press(pad, RewiredConsts.Action.Attack);
			Frames(6);
			Assert.Same(logic.States.State2DRollAttack, logic.StateLogic.GetState());
			Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.RollAttack));
			Assert.True(logic.VelocityCache.GetVelocityY() > 0f);
		}

		[Fact]
		public void P2D_24_BeeRescueHoldsThePlayerSuspendedUntilItsPathEndsThenTakesOneArmour()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			logic.MyPlayerBeeGuardArmour.AddToArmourIncreasingMax(2);
			GameObject flight = new GameObject("Rescue flight");
			flight.SetActive(false);
			flight.AddComponent<BezierSpline>();
			flight.AddComponent<SplinePath>();
			SplinePathFollowerMoveToPosition mover = flight.AddComponent<SplinePathFollowerMoveToPosition>();
			logic.MyPathFollowerAgent.Params.TraversalParams = new PathTraversalParams { Type = PathTraversalParams.TypeEnum.TimeSeconds, TimeSeconds = 1f };
			flight.SetActive(true);
			Transform safeSpot = new GameObject("Safe spot").transform;
			safeSpot.position = new Vector3(-6f, 3f, 0f);
			FSM fsm = new FSM();
			ActionState rescue = fsm.AddActionState("Rescue");
			rescue.AddAction(new SetProperty_PathFollowerAgent_enabled { value = new BBParameter<bool>(true) });
			rescue.AddAction(new BeeRescue_MoveToSafeSpot { MoveToPosition = new BBParameter<SplinePathFollowerMoveToPosition>(mover), Point = new BBParameter<Transform>(safeSpot), TimeOut = new BBParameter<float>(5f) });
			rescue.AddTransition(fsm.AddActionState("Rescued"));
			logic.gameObject.AddComponent<FSMOwner>().behaviour = fsm;
			Frames(2);
			Assert.Same(logic.States.State2DBeeRescue, logic.StateLogic.GetState());
			Assert.True(logic.MyRigidbody.isKinematic);
			Assert.False(logic.IsMovementEnabled());
			Assert.Equal(2, logic.MyPlayerBeeGuardArmour.CurrentArmour);
			Seconds(0.5f);
			Assert.Same(logic.States.State2DBeeRescue, logic.StateLogic.GetState());
			Assert.Equal(2, logic.MyPlayerBeeGuardArmour.CurrentArmour);
			Seconds(0.7f);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
			Assert.Equal(1, logic.MyPlayerBeeGuardArmour.CurrentArmour);
			Assert.False(logic.MyRigidbody.isKinematic);
			Assert.True(logic.IsMovementEnabled());
		}

		[Fact]
		public void P2D_14_CrouchAtSpeedSlidesSlowingUntilReleasedCrouchWhenSlowOnlyCrouches()
		{
			PlayerLogic logic = Level2D(Vector3.zero);
			ObjectSurfaceMovementSettings surface = logic.Ground.DefaultObjectSurfaceSettings.Movement;
			surface.SlipSlopeMinSpeedTolerance = 6f;
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.MainPlayer);
			pad.SetAxisValue(RewiredConsts.Action.PlayerMovementHorizontal, 1f);
			Seconds(0.3f);
			pad.SetButtonState(RewiredConsts.Action.Crouch, true);
			Frames(2);
			Assert.Same(logic.States.State2DCrouch, logic.StateLogic.GetState());
			pad.SetButtonState(RewiredConsts.Action.Crouch, false);
			Seconds(1f);
			Assert.True(logic.VelocityCache.GetVelocityX() > 7f);
			pad.SetButtonState(RewiredConsts.Action.Crouch, true);
			Frames(2);
			Assert.Same(logic.States.State2DSlipSlope, logic.StateLogic.GetState());
			Seconds(0.5f);
			Assert.Same(logic.States.State2DSlipSlope, logic.StateLogic.GetState());
			Assert.InRange(logic.VelocityCache.GetVelocityX(), 1f, 5f);
			Assert.Equal(1f, logic.GetComponent<CapsuleCollider>().height, 2);
			pad.SetButtonState(RewiredConsts.Action.Crouch, false);
			Frames(2);
			Assert.Same(logic.States.State2DMotion, logic.StateLogic.GetState());
		}

		[Fact]
		public void P2D_04_FallingOntoACrateBreaksItWithTheJumpOnAttackAndBouncesOff()
		{
			PlayerLogic logic = Level2D(new Vector3(0f, 4f, 0f));
			AttackDataManager.instance.DefaultAttackData.Damage = 1;
			GameObject crate = new GameObject("Crate");
			crate.layer = Layers.LayerAttackable.ID;
			crate.transform.position = new Vector3(0f, 0.5f, 0f);
			crate.AddComponent<BoxCollider>();
			crate.AddComponent<Destroy>();
			crate.AddComponent<DestroySelfAttackable>();
			crate.AddComponent<AttackableCollider>();
			Frames(4);
			Assert.Same(logic.States.State2DFall, logic.StateLogic.GetState());
			Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.JumpOn));
			for (int i = 0; i < 30 && logic.StateLogic.GetState() == logic.States.State2DFall; i++)
				Frames(1);
			Assert.Same(logic.States.State2DJumpBounceOff, logic.StateLogic.GetState());
			Assert.True(crate == null);
			Assert.True(logic.VelocityCache.GetVelocityY() > 15f);
			Assert.False(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.JumpOn));
			Seconds(0.3f);
			Assert.True(logic.transform.position.y > 4f);
			Seconds(0.15f);
			Assert.True(logic.MyPlayerAttacker.IsAttackActive(AttackTypes.JumpOn));
			Seconds(0.6f);
			Assert.Same(logic.States.State2DIdle, logic.StateLogic.GetState());
		}

		// The player's animator controller with the 2D idle and the given clips as states named after them.
		static void Animate(PlayerLogic logic, params AnimationClip[] clips)
		{
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("2DIdle");
			foreach (AnimationClip clip in clips)
				controller.AddState(clip.name, clip);
			logic.MyPlayerXFModels.GetAnimatorCurrent().runtimeAnimatorController = controller;
		}

		static void Press(Rewired.Player pad, int action)
		{
			pad.SetButtonState(action, true);
			Frames(1);
			pad.SetButtonState(action, false);
			Frames(1);
		}

		// A 2D level (its save manager, a long floor whose top is at y 0 unless the test lays its own), the player started by the level's start.
		[Fact]
		public void P2D_23_DeathDropsTheQuillsSinceTheCheckpointThenStartsThePostDeathSequence()
		{
			Add<GameObjectPooler>("Pooler");
			Add<PlayerDeathManager>("PlayerDeathManager");
			PlayerLogic logic = Level2D(Vector3.zero);
			TestPlayer.AddDeathDrop(logic);
			FSMOwner graph = PlcTests.PostDeathGraph("PostDeath", "PostDeath");
			foreach (float x in new[] { 2f, 4f })
			{
				BasePickup quill = PckTests.QuillPrefab<BasePickup>(x == 2f ? 2 : 3, false);
				quill.transform.position = new Vector3(x, 0.5f, 0f);
				quill.gameObject.SetActive(true);
			}
			Frames(2);
			logic.MyRigidbody.position = new Vector3(2f, 0f, 0f);
			Frames(2);
			EventDispatcher<PlayerSetCheckpointEvent>.Dispatch(new PlayerSetCheckpointEvent());
			logic.MyRigidbody.position = new Vector3(4f, 0f, 0f);
			Frames(2);
			Assert.Equal(5, PickupManager.instance.GetAmountCollected(PickupType.Quill));
			Assert.Null(Object.FindObjectOfType<RewardBurstController>());

			logic.MyHealth.SubtractHealth(logic.MyHealth.CurrentHealth);
			Frames(1);
			Assert.Same(logic.States.State2DDead, logic.StateLogic.GetState());
			RewardBurstController burst = Object.FindObjectOfType<RewardBurstController>();
			Assert.True(burst.gameObject.activeSelf);
			Assert.Equal(3, burst.RewardCount);
			Assert.Null(graph.currentRootStateName);
			Seconds(0.5f);
			Assert.Equal("PostDeath", graph.currentRootStateName);
		}

		// The attack data of a hit that costs one health and knocks the player back.
		internal static void KnockbackOnHit()
		{
			AttackDataManager attackData = new GameObject("AttackDataManager").AddComponent<AttackDataManager>();
			attackData.DefaultAttackData.Damage = 1;
			PlayerKnockbackData knockback = ScriptableObject.CreateInstance<PlayerKnockbackData>();
			knockback.StatusEffectType = StatusEffectType.Knockback;
			knockback.Duration = 0.1f;
			knockback.Strength = 3f;
			attackData.DefaultAttackData.AttackedStatusEffectsData.Add(knockback);
		}

		// Spikes on the attack layer that hit whatever walks into them.
		internal static GameObject Spikes(Vector3 position, Vector3 size)
		{
			GameObject spikes = new GameObject("Spikes");
			spikes.SetActive(false);
			spikes.layer = Layers.LayerAttack.ID;
			spikes.transform.position = position;
			BoxCollider spikesBox = spikes.AddComponent<BoxCollider>();
			spikesBox.size = size;
			spikesBox.isTrigger = true;
			spikes.AddComponent<Attacker>();
			spikes.AddComponent<Attack>();
			spikes.SetActive(true);
			return spikes;
		}

		static PlayerLogic Level2D(Vector3 position, bool floor = true)
		{
			TestSaves.Manager();
			PlayerLogic logic = TestPlayer.Build(position);
			if (floor)
				Solid("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 10f));
			TestPlayer.StartLevel(logic, true);
			return logic;
		}

		static BoxCollider Water(string name, Vector3 center, Vector3 size)
		{
			BoxCollider box = Solid(name, center, size);
			box.gameObject.layer = Layers.LayerWater.ID;
			box.isTrigger = true;
			return box;
		}

		static BoxCollider Solid(string name, Vector3 center, Vector3 size)
		{
			BoxCollider box = new GameObject(name).AddComponent<BoxCollider>();
			box.transform.position = center;
			box.size = size;
			return box;
		}
	}
}
