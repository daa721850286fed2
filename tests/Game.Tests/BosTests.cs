using NodeCanvas.StateMachines;
using NodeCanvas.Tasks.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class BosTests : TestScene
	{
		static FSM Pattern(string name, bool interruptible)
		{
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			fsm.name = name;
			fsm.AddActionState("Attack").AddAction(new WaitForNextFrame());
			if (interruptible)
				fsm.AddActionState("Interrupted").AddAction(new WaitForNextFrame());
			return fsm;
		}

		static int NextPattern(BossAttackPatternSequence sequence)
		{
			int current = sequence.CurrentPattern;
			for (int i = 0; i < 10 && sequence.CurrentPattern == current; i++)
				Frames(1);
			return sequence.CurrentPattern;
		}

		[Fact]
		public void BOS_02_PatternSequenceRunsPatternsInTurn()
		{
			FSMOwner owner = Add<FSMOwner>("Boss patterns");
			BossAttackPatternSequence sequence = ScriptableObject.CreateInstance<BossAttackPatternSequence>();
			sequence.AttackPatterns = new[] { Pattern("Shots", false), Pattern("Charge", true), Pattern("Bombs", false) };
			Frames(1);
			sequence.Init(owner);
			sequence.StartNextAttackPattern();
			Assert.Equal(0, sequence.CurrentPattern);
			Assert.Same(sequence.AttackPatterns[0], owner.behaviour);

			Assert.Equal(1, NextPattern(sequence));
			Assert.True(owner.isRunning);

			Assert.False(sequence.Interrupt());
			sequence.SetInterruptable(true);
			Assert.True(sequence.Interrupt());
			Assert.Equal("Interrupted", owner.currentRootStateName);
			sequence.SetInterruptable(false);

			Assert.Equal(2, NextPattern(sequence));
			Assert.Equal(0, NextPattern(sequence));
		}

		[Fact]
		public void BOS_01_HitFlashTweensTheBossMaterials()
		{
			GameObject body = new GameObject("Boss body");
			body.SetActive(false);
			MeshRenderer renderer = body.AddComponent<MeshRenderer>();
			renderer.material = new Material(Shader.Find("Standard"));
			TweenRendererMaterialColor tween = body.AddComponent<TweenRendererMaterialColor>();
			tween.Start = Color.white;
			tween.Params.Ease = ETweens.Linear;
			tween.enabled = false;
			body.SetActive(true);
			BossFlash flash = Add<BossFlash>("Boss");
			flash.MaterialTweens = new[] { tween };
			flash.Duration = 0.5f;
			Frames(1);
			Assert.Equal(Color.white, renderer.material.GetColor("_Color"));

			flash.StartFlash(Color.red);
			Seconds(0.25f);
			Color halfway = renderer.material.GetColor("_Color");
			Assert.Equal(1f, halfway.r, 3);
			Assert.InRange(halfway.g, 0.3f, 0.7f);
			Assert.True(tween.enabled);

			Seconds(0.5f);
			Assert.Equal(Color.red, renderer.material.GetColor("_Color"));
			Assert.False(tween.enabled);

			flash.StartFlash(Color.yellow);
			flash.DoReset();
			Frames(2);
			Assert.Equal(Color.white, renderer.material.GetColor("_Color"));
		}

		[Fact]
		public void BOS_03_BombStretchesItsDecalDownToTheGround()
		{
			GameObject ground = new GameObject("Ground");
			ground.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
			GameObject bombObject = new GameObject("Bomb");
			bombObject.SetActive(false);
			bombObject.transform.position = new Vector3(2f, 6.5f, 0f);
			GameObject decal = new GameObject("Decal");
			decal.transform.SetParent(bombObject.transform, false);
			BossBomb bomb = bombObject.AddComponent<BossBomb>();
			bomb.HitMask = ~0;
			bomb.Decal = decal.transform;
			bombObject.SetActive(true);
			Frames(2);
			Assert.Equal(3.25f, decal.transform.localScale.y, 3);
			Assert.Equal(-1.5f, decal.transform.localPosition.z, 3);
			Assert.Equal(1f, decal.transform.localScale.x, 3);

			bombObject.transform.position = new Vector3(2f, 2.5f, 0f);
			Frames(2);
			Assert.Equal(1.25f, decal.transform.localScale.y, 3);
			Assert.Equal(-0.5f, decal.transform.localPosition.z, 3);
		}

		[Fact]
		public void BOS_05_ShieldRefillsItsBrokenSegmentsWhenActivated()
		{
			GameObject shieldObject = new GameObject("Shield");
			shieldObject.SetActive(false);
			GameObject[] segments = new GameObject[3];
			for (int i = 0; i < segments.Length; i++)
			{
				segments[i] = new GameObject("Segment " + i);
				segments[i].transform.SetParent(shieldObject.transform, false);
				segments[i].AddComponent<Health>().MaxHealth = 1;
				segments[i].AddComponent<Attackable>().Type = EAttackables.Boss;
			}
			BossShield shield = shieldObject.AddComponent<BossShield>();
			shieldObject.SetActive(true);
			Frames(1);

			segments[0].SetActive(false);
			segments[2].SetActive(false);
			shield.Activate();
			Assert.All(segments, s => Assert.True(s.activeSelf));

			shield.Deactivate();
			Assert.False(shieldObject.activeSelf);
			segments[1].SetActive(false);
			shield.Activate();
			Assert.True(shieldObject.activeSelf);
			Assert.All(segments, s => Assert.True(s.activeSelf));
		}

		[Fact]
		public void BOS_07_ShieldTasksDropAndRaiseTheWholeShield()
		{
			GameObject shieldObject = new GameObject("Shield");
			shieldObject.SetActive(false);
			GameObject[] segments = new GameObject[2];
			for (int i = 0; i < segments.Length; i++)
			{
				segments[i] = new GameObject("Segment " + i);
				segments[i].transform.SetParent(shieldObject.transform, false);
				segments[i].AddComponent<Attackable>().Type = EAttackables.Boss;
			}
			shieldObject.AddComponent<BossShield>();
			shieldObject.SetActive(true);
			Frames(1);

			Assert.Equal(NodeCanvas.Framework.Status.Success, new ExecuteFunction_Boss_StopShield().ExecuteAction(shieldObject.transform, null));
			Assert.False(shieldObject.activeSelf);
			Assert.Equal(NodeCanvas.Framework.Status.Success, new ExecuteFunction_Boss_StartShield().ExecuteAction(shieldObject.transform, null));
			Assert.True(shieldObject.activeSelf);
		}
	}
}
