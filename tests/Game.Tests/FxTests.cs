using System.Collections.Generic;
using DG.Tweening;
using NodeCanvas.StateMachines;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class FxTests : TestScene
	{
		[Fact]
		public void FX_01_EasingAndTweenMaths()
		{
			for (ETweens ease = ETweens.Linear; ease <= ETweens.InOutBounce; ease++)
			{
				if (ease >= ETweens.InElastic && ease <= ETweens.InOutElastic)
					continue;
				TweenInterpolator interpolator = TweenInterpolator.CreateInterpolator(ease);
				Assert.True(interpolator.IsSuitableEaseType(ease) || ease == ETweens.Linear, ease.ToString());
				Assert.Equal(0f, interpolator.GetT(0f, 2f, ease), 4);
				Assert.Equal(1f, interpolator.GetT(2f, 2f, ease), 4);
			}
			Assert.Equal(0.25f, TweenInterpolator.CreateInterpolator(ETweens.InQuad).GetT(1f, 2f, ETweens.InQuad), 4);
			Assert.Equal(0.75f, TweenInterpolator.CreateInterpolator(ETweens.OutQuad).GetT(1f, 2f, ETweens.OutQuad), 4);
			Assert.Equal(ETweens.OutBounce, TweenInterpolator.CreateInterpolator(ETweens.InBounce).GetInvert(ETweens.InBounce));
			TweenFloat elastic = new TweenFloat(2f, 4f, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.InElastic, Duration = 0.5f });
			Assert.Equal(4f, elastic.TweenValue(0.6f));
			Assert.Equal(0f, TweenInterpolator.CreateInterpolator(ETweens.OutElastic).GetT(0f, 2f, ETweens.OutElastic));

			TweenCurve curve = new TweenCurve { TweenType = ETweens.AnimationCurve, AnimationCurve = AnimationCurve.Linear(0f, 1f, 1f, 0f) };
			Assert.Equal(0.75f, TweenInterpolator.CreateInterpolator(curve).GetT(0.5f, 2f, ETweens.AnimationCurve), 4);

			Assert.Equal(ETweens.OutBounce, ETweensUtilities.ConvertFromDOTweenEaseType(Ease.OutBounce));
			Assert.Equal(ETweens.AnimationCurve, ETweensUtilities.ConvertFromDOTweenEaseType(Ease.INTERNAL_Custom));
			Assert.Equal(ETweens.Unset, ETweensUtilities.ConvertFromDOTweenEaseType(Ease.OutBack));

			TweenParams blended = new TweenParams();
			TweenParams.Blend(new TweenParams { Ease = ETweens.InSine, Duration = 1f, StartDelay = 0f }, new TweenParams { Duration = 3f, StartDelay = 1f }, ref blended, 0.5f);
			Assert.Equal(ETweens.InSine, blended.Ease);
			Assert.Equal(2f, blended.Duration, 4);
			Assert.Equal(2.5f, blended.TotalDuration, 4);
		}

		[Fact]
		public void FX_02_ValueTweenLibrary()
		{
			TweenFloat tween = new TweenFloat(2f, 4f, new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 1f, StartDelay = 0.5f });
			int started = 0;
			int finished = 0;
			tween.AddCallback(() => started++, TweenCallbackType.PostStartDelay);
			tween.AddCallback(() => finished++, TweenCallbackType.Finish);

			float value = 0f;
			for (int i = 0; i < 24; i++)
			{
				Engine.Tick(0.02f);
				value = tween.TweenValue();
			}
			Assert.Equal(2f, value);
			Assert.Equal(0, started);
			for (int i = 0; i < 26; i++)
			{
				Engine.Tick(0.02f);
				value = tween.TweenValue();
			}
			Assert.Equal(3f, value, 2);
			Assert.Equal(1, started);
			for (int i = 0; i < 30; i++)
			{
				Engine.Tick(0.02f);
				value = tween.TweenValue();
			}
			Assert.Equal(4f, value);
			Assert.Equal(1, finished);
			Assert.False(tween.IsTweening());

			TweenVector3 back = new TweenVector3(Vector3.zero, new Vector3(0f, 8f, 0f), new TweenParams { Mode = TweenMode.PingPong, Ease = ETweens.InQuad, Duration = 1f });
			Vector3 position = back.TweenValue(0.5f);
			Assert.Equal(2f, position.y, 3);
			back.TweenValue(0.5f);
			position = back.TweenValue(0.5f);
			Assert.Equal(6f, position.y, 3);
			Assert.True(back.IsTweening());
		}

		[Fact]
		public void FX_03_SimpleTweeners()
		{
			GameObject lift = new GameObject("Lift");
			lift.transform.position = new Vector3(1f, 0f, 0f);
			ObjectEventDispatcher events = lift.AddComponent<ObjectEventDispatcher>();
			int started = 0;
			int finished = 0;
			events.Subscribe<SimpleTweenerTweenStartEvent>(e => started++);
			events.Subscribe<SimpleTweenerTweenFinishEvent>(e => finished++);
			SimpleTweener tweener = lift.AddComponent<SimpleTweener>();
			tweener.TweenerType = SimpleTweenerType.Position;
			tweener.Target = new Vector3(0f, 3f, 0f);
			tweener.Params = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.Linear, Duration = 1f };
			Seconds(0.5f);
			Assert.Equal(1.5f, lift.transform.position.y, 1);
			Assert.Equal(1, started);
			Seconds(0.6f);
			Assert.Equal(new Vector3(1f, 3f, 0f), lift.transform.position);
			Assert.False(tweener.enabled);
			Assert.Equal(1, finished);

			GameObject gate = new GameObject("Gate");
			gate.SetActive(false);
			SteppedSimpleTweener stepped = gate.AddComponent<SteppedSimpleTweener>();
			stepped.TweenerType = SimpleTweenerType.Position;
			stepped.Mode = TweenMode.Once;
			stepped.StepEase = ETweens.Linear;
			stepped.StepDuration = 0.5f;
			stepped.StepEndDelay = 0.25f;
			stepped.NumberOfSteps = 2;
			stepped.Target = new Vector3(4f, 0f, 0f);
			gate.SetActive(true);
			Seconds(0.6f);
			Assert.Equal(2f, gate.transform.position.x, 3);
			Seconds(1f);
			Assert.Equal(4f, gate.transform.position.x, 3);
			Assert.False(stepped.enabled);

			Rigidbody platform = new GameObject("Platform").AddComponent<Rigidbody>();
			platform.useGravity = false;
			platform.isKinematic = true;
			platform.gameObject.AddComponent<RigidbodyMover>();
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			SimpleTweenerFixedUpdate fixedTweener = platform.gameObject.AddComponent<SimpleTweenerFixedUpdate>();
			fixedTweener.TweenerType = SimpleTweenerType.Position;
			fixedTweener.Target = new Vector3(0f, 0f, 2f);
			fixedTweener.Params = new TweenParams { Mode = TweenMode.Once, Ease = ETweens.InOutSine, Duration = 0.5f };
			for (int i = 0; i < 40; i++)
				Engine.Tick(Time.fixedDeltaTime);
			Assert.Equal(2f, platform.position.z, 2);
			Assert.False(fixedTweener.enabled);
		}

		[Fact]
		public void FX_20_AnimatorUtilities()
		{
			Animator player = Add<Animator>("Player model");
			player.transform.localPosition = new Vector3(2f, 1f, 0f);
			player.Play("Run");
			Animator stand = Add<Animator>("Cutscene double");
			AnimationBlender blender = stand.gameObject.AddComponent<AnimationBlender>();
			stand.Play("Idle");
			Seconds(0.5f);
			Assert.False(blender.IsTransitioning());

			blender.MatchAnimatorInFixedTime(player, 0.25f, 0, true);
			Assert.True(blender.IsTransitioning());
			Assert.True(stand.IsInTransition(0));
			Frames(5);
			Assert.InRange(stand.transform.localPosition.x, 0.1f, 1.9f);

			Seconds(0.25f);
			Assert.False(blender.IsTransitioning());
			Assert.True(stand.GetCurrentAnimatorStateInfo(0).IsName("Run"));
			Assert.Equal(player.GetCurrentAnimatorStateInfo(0).normalizedTime, stand.GetCurrentAnimatorStateInfo(0).normalizedTime, 3);
			Assert.Equal(player.transform.localPosition, stand.transform.localPosition);

			RootMotionReceiver receiver = Add<RootMotionReceiver>("Rider");
			player.gameObject.AddComponent<OnAnimatorMoveNotifier>().Receiver = receiver;
			Frames(1);
			Assert.Equal(new Vector3(2f, 1f, 0f), receiver.RootPosition);
		}

		class RootMotionReceiver : OnAnimatorMoveReceiver
		{
			public Vector3 RootPosition;

			public override void ReceiveOnAnimatorMove(Vector3 rootMotionPosition, Quaternion rootMotionRotation)
			{
				RootPosition = rootMotionPosition;
			}
		}

		[Fact]
		public void FX_05_ObjectRocksAboutItsPresetAxisThenStops()
		{
			ObjectShakePreset preset = ScriptableObject.CreateInstance<ObjectShakePreset>();
			preset.Params.ShakeAxis = Vector3.forward;
			preset.Params.ShakeMaxAngle = 20f;
			preset.Params.ShakeStrengthCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f));
			GameObject sign = new GameObject("Hit sign");
			sign.SetActive(false);
			sign.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
			ObjectShake shake = sign.AddComponent<ObjectShake>();
			shake.Preset = preset;
			sign.SetActive(true);

			Seconds(0.5f);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f) * Quaternion.Euler(0f, 0f, 20f), sign.transform.rotation) < 0.5f);
			Seconds(0.6f);
			Assert.False(shake.enabled);
			Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 90f, 0f), sign.transform.rotation) < 0.5f);
		}

		[Fact]
		public void FX_04_SpinForASetTimeThenStop()
		{
			GameObject fan = new GameObject("Fan");
			fan.SetActive(false);
			SimpleRotate rotate = fan.AddComponent<SimpleRotate>();
			rotate.spinspeedy = 90f;
			rotate.spinTime = 1f;
			fan.SetActive(true);
			Seconds(0.5f);
			Assert.Equal(45f, fan.transform.eulerAngles.y, 0);
			Seconds(1f);
			Assert.Equal(90f, fan.transform.eulerAngles.y, 1);
		}

		[Fact]
		public void FX_06_RigidbodyFollowsTargetClampedToCollider()
		{
			Transform target = new GameObject("Player").transform;
			target.position = new Vector3(10f, 0f, 0f);
			BoxCollider zone = Add<BoxCollider>("Zone");
			zone.size = new Vector3(4f, 4f, 4f);
			GameObject fish = new GameObject("Fish");
			fish.SetActive(false);
			Rigidbody body = fish.AddComponent<Rigidbody>();
			body.useGravity = false;
			body.isKinematic = true;
			fish.AddComponent<RigidbodyMover>();
			fish.AddComponent<TransformTargetTracker>().Target = target;
			RigidbodyFollowTargetClampToCollider follow = fish.AddComponent<RigidbodyFollowTargetClampToCollider>();
			follow.MovementSpeed = 2f;
			follow.Collider = zone;
			fish.SetActive(true);
			Add<RigidbodyMoverManager>("RigidbodyMoverManager");
			Seconds(0.5f);
			Assert.Equal(1f, body.position.x, 1);
			Seconds(2f);
			Assert.Equal(new Vector3(2f, 0f, 0f), body.position);
		}

		[Fact]
		public void FX_16_FallDistanceFromWhereTheFallBegan()
		{
			GameObject crate = new GameObject("Crate");
			crate.SetActive(false);
			crate.transform.position = new Vector3(0f, 10f, 0f);
			crate.AddComponent<Rigidbody>();
			FallTracker tracker = crate.AddComponent<FallTracker>();
			crate.SetActive(true);
			Seconds(0.5f);
			Assert.True(tracker.IsFalling);
			Assert.Equal(10f, tracker.StartedFallingYPosition, 1);
			Assert.Equal(tracker.StartedFallingYPosition - crate.transform.position.y, tracker.GetFallDistance(), 4);
			Assert.InRange(tracker.GetFallDistance(), 1f, 1.4f);
		}

		[Fact]
		public void FX_19_RandomBlinksAndLookAt()
		{
			GameObject face = new GameObject("Face");
			face.SetActive(false);
			Animator animator = face.AddComponent<Animator>();
			CharacterBlink blink = face.AddComponent<CharacterBlink>();
			blink.MinBlinkInterval = 0.2f;
			blink.MaxBlinkInterval = 0.2f;
			Transform target = new GameObject("Target").transform;
			target.position = new Vector3(5f, 0f, 0f);
			face.AddComponent<LookAt>().target = target;
			face.SetActive(true);
			Seconds(0.1f);
			Assert.False(animator.GetBool("Blink"));
			Assert.True(Vector3.Angle(Vector3.right, face.transform.forward) < 0.1f);
			Seconds(0.15f);
			Assert.True(animator.GetBool("Blink"));
		}

		[Fact]
		public void FX_09_MeshShownBetweenFixedSteps()
		{
			Add<InterpolationController>("InterpolationController");
			Add<Camera>("Camera");
			GameObject ball = new GameObject("Ball");
			ball.SetActive(false);
			Rigidbody body = ball.AddComponent<Rigidbody>();
			body.useGravity = false;
			MeshRenderer shown = ball.AddComponent<MeshRenderer>();
			InterpolatedMesh mesh = ball.AddComponent<InterpolatedMesh>();
			ball.SetActive(true);
			body.velocity = new Vector3(10f, 0f, 0f);
			for (int i = 0; i < 3; i++)
				Engine.Tick(Time.fixedDeltaTime);
			float stepped = ball.transform.position.x;
			Engine.Tick(Time.fixedDeltaTime * 0.5f);
			Assert.Equal(stepped + 10f * Time.fixedDeltaTime * 0.5f, ball.transform.position.x, 3);
			Engine.Tick(Time.fixedDeltaTime * 0.5f);
			Assert.Equal(stepped + 10f * Time.fixedDeltaTime, ball.transform.position.x, 3);

			shown.enabled = false;
			Frames(2);
			Assert.False(mesh.enabled);
			shown.enabled = true;
			Frames(1);
			Assert.True(mesh.enabled);
		}

		[Fact]
		public void FX_07_NamedEffectPlayedUntilEveryPlayerStopsIt()
		{
			Add<GameObjectPooler>("Pooler");
			GameObject dustPrefab = new GameObject("Dust");
			dustPrefab.SetActive(false);
			dustPrefab.AddComponent<Destroy>().Delay = 0.2f;
			GameObject frog = new GameObject("Frog");
			frog.SetActive(false);
			frog.transform.position = new Vector3(3f, 1f, 0f);
			VisualEffects effects = frog.AddComponent<VisualEffects>();
			effects.AnimationEffects.Add(new VisualEffects.AnimationEffect { EffectIdentifier = "Dust", EffectPrefab = dustPrefab });
			frog.SetActive(true);

			effects.PlayEffect("Dust");
			Transform dust = frog.transform.GetChild(0);
			Assert.True(dust.gameObject.activeInHierarchy);
			Assert.Equal(frog.transform.position, dust.position);
			effects.PlayEffect("Dust");
			effects.StopEffect("Dust");
			Seconds(0.5f);
			Assert.True(dust.gameObject.activeInHierarchy);
			effects.StopEffect("Dust");
			Assert.Null(dust.parent);
			Assert.True(dust.gameObject.activeSelf);
			Seconds(0.3f);
			Assert.False(dust.gameObject.activeSelf);
		}

		[Fact]
		public void FX_11_ObjectFadesOutThroughItsManagedMaterial()
		{
			Material paint = new Material(Shader.Find("Standard")) { color = Color.white };
			GameObject ghost = new GameObject("Ghost");
			ghost.SetActive(false);
			MeshRenderer body = ghost.AddComponent<MeshRenderer>();
			body.sharedMaterials = new[] { paint };
			MaterialManager materials = ghost.AddComponent<MaterialManager>();
			materials.sharedMaterials = new[] { paint };
			materials.rendererMaps = new[] { new MaterialManager.RendererMap { renderer = body, materials = new[] { 0 } } };
			ObjectFade fade = ghost.AddComponent<ObjectFade>();
			fade.StartFadingIn = false;
			fade.MaterialManager = materials;
			ghost.SetActive(true);
			int finished = 0;
			fade.AddFinishCallback(() => finished++);

			fade.StartFadeOut();
			Seconds(0.5f);
			Assert.NotSame(paint, body.sharedMaterial);
			Assert.Equal(0.5f, body.sharedMaterial.color.a, 1);
			Assert.Equal((int)UnityEngine.Rendering.RenderQueue.Transparent, body.sharedMaterial.renderQueue);
			Assert.Equal(1f, paint.color.a);
			Seconds(0.6f);
			Assert.Equal(0f, body.sharedMaterial.color.a);
			Assert.Equal(1, finished);

			fade.StartFadeIn();
			Seconds(0.5f);
			fade.StartFadeOut();
			Seconds(0.5f);
			Assert.Equal(0.5f, body.sharedMaterial.color.a, 1);
			Seconds(0.6f);
			Assert.Equal(0f, body.sharedMaterial.color.a);
			Assert.Equal(2, finished);
		}

		[Fact]
		public void FX_17_SoundOnStateEnterAndDestroyOnStateExit()
		{
			AkSoundEngine.ClearRecords();
			GameObject spark = new GameObject("Spark");
			spark.SetActive(false);
			Animator animator = spark.AddComponent<Animator>();
			spark.AddComponent<SoundEffects>();
			spark.AddComponent<Destroy>();
			animator.AddBehaviour<PlaySoundEffectOnStateEnter>("Burst").Event = new AK.Wwise.Event { Name = "Play_Spark" };
			animator.AddBehaviour<DestroyOnStateExit>("Burst");
			spark.SetActive(true);

			animator.Play("Burst");
			Frames(1);
			Assert.Single(AkSoundEngine.GetPostedEvents("Play_Spark"));
			Assert.Same(spark, AkSoundEngine.PostedEvents[0].gameObject);
			Assert.True(spark != null);
			animator.Play("Fade");
			Frames(2);
			Assert.True(spark == null);
		}

		[Fact]
		public void FX_18_GraphWaitsForANamedStateExit()
		{
			GameObject boss = new GameObject("Boss");
			boss.SetActive(false);
			boss.AddComponent<ObjectEventDispatcher>();
			Animator animator = boss.AddComponent<Animator>();
			animator.AddBehaviour<SendObjectEventForStateExit>();
			FSMOwner owner = boss.AddComponent<FSMOwner>();
			FSM fsm = new FSM();
			ActionState roaring = fsm.AddActionState("Roaring");
			WaitForAnimatorStateExitEvent wait = new WaitForAnimatorStateExitEvent { EventDispatcher = EventDispatcherType.Object };
			wait.StateName.value = "Roar";
			roaring.AddAction(wait);
			ActionState charge = fsm.AddActionState("Charge");
			charge.AddAction(new WaitForAnimatorStateExitEvent { EventDispatcher = EventDispatcherType.Object });
			roaring.AddTransition(charge);
			owner.behaviour = fsm;
			boss.SetActive(true);
			animator.Play("Idle");
			Frames(1);

			animator.Play("Roar");
			Frames(2);
			Assert.Equal("Roaring", owner.currentRootStateName);
			animator.Play("Walk");
			Frames(2);
			Assert.Equal("Charge", owner.currentRootStateName);
		}

		[Fact]
		public void FX_10_MaterialSwapListAppliedAndRemoved()
		{
			Material skin = new Material(Shader.Find("Standard")) { color = Color.red };
			Material gold = new Material(Shader.Find("Standard")) { color = Color.yellow };
			Material ghost = new Material(Shader.Find("Standard")) { color = Color.blue };
			MaterialLookupID body = ScriptableObject.CreateInstance<MaterialLookupID>();
			GameObject frog = new GameObject("Frog");
			frog.SetActive(false);
			MeshRenderer renderer = frog.AddComponent<MeshRenderer>();
			renderer.sharedMaterials = new[] { skin };
			MaterialManager materials = frog.AddComponent<MaterialManager>();
			materials.sharedMaterials = new[] { skin };
			materials.rendererMaps = new[] { new MaterialManager.RendererMap { renderer = renderer, materials = new[] { 0 } } };
			MaterialLookup lookup = frog.AddComponent<MaterialLookup>();
			lookup.MaterialDatas = new[] { new MaterialLookup.MaterialData { ID = body, MaterialReference = new RendererMaterialReference { MaterialManager = materials, MaterialIndex = 0 } } };
			MaterialSwapper swapper = frog.AddComponent<MaterialSwapper>();
			frog.SetActive(true);
			MaterialSwapList golden = ScriptableObject.CreateInstance<MaterialSwapList>();
			golden.MaterialSwaps = new[] { new MaterialSwapList.MaterialSwap(body, gold) };
			MaterialSwapList ghostly = ScriptableObject.CreateInstance<MaterialSwapList>();
			ghostly.MaterialSwaps = new[] { new MaterialSwapList.MaterialSwap(body, ghost) };

			swapper.ApplyMaterialSwap(golden);
			Assert.Equal(Color.yellow, renderer.sharedMaterial.color);
			swapper.ApplyMaterialSwap(ghostly);
			Assert.Equal(Color.yellow, renderer.sharedMaterial.color);
			swapper.RemoveMaterialSwap(ghostly);
			Assert.Same(golden, swapper.GetCurrentMaterialSwap());
			swapper.RemoveMaterialSwap(golden);
			Assert.Equal(Color.red, renderer.sharedMaterial.color);
			Assert.Null(swapper.GetCurrentMaterialSwap());
		}

		[Fact]
		public void FX_15_UnscaledTimeReachesShadersWhileSlowed()
		{
			Add<ShaderUnscaledTime>("Shader time");
			Time.timeScale = 0.25f;
			for (int i = 0; i < 10; i++)
				Engine.Tick(0.05f);
			Vector4 time = Shader.GetGlobalVector("_UnscaledTime");
			Time.timeScale = 1f;
			Assert.Equal(Time.unscaledTime, time.y, 3);
			Assert.InRange(time.y, 0.49f, 0.51f);
			Assert.Equal(time.y / 20f, time.x, 4);
			Assert.Equal(time.y * 3f, time.w, 4);
		}

		[Fact]
		public void FX_14_SceneRenderSettingsAppliedWhenItsSceneIsActive()
		{
			RenderSettings.fog = false;
			RenderSettingsData data = ScriptableObject.CreateInstance<RenderSettingsData>();
			data.Fog.IsUsed = true;
			data.Fog.Value = true;
			data.FogColor.IsUsed = true;
			data.FogColor.Value = Color.grey;
			data.AmbientIntensity.Value = 3f;
			GameObject settings = new GameObject("Render settings");
			settings.SetActive(false);
			RenderSettingsModifier modifier = settings.AddComponent<RenderSettingsModifier>();
			modifier.Scene = EScenes._Bounce_Frontend_Splash;
			modifier.Settings = data;
			settings.SetActive(true);
			float ambient = RenderSettings.ambientIntensity;

			EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Dispatch(new SceneLoaderFinishedSetActiveSceneEvent { Scene = EScenes._LoadingScreen });
			Assert.False(RenderSettings.fog);
			EventDispatcher<SceneLoaderFinishedSetActiveSceneEvent>.Dispatch(new SceneLoaderFinishedSetActiveSceneEvent { Scene = EScenes._Bounce_Frontend_Splash });
			Assert.True(RenderSettings.fog);
			Assert.Equal(Color.grey, RenderSettings.fogColor);
			Assert.Equal(ambient, RenderSettings.ambientIntensity);

			Camera main = Add<Camera>("Main Camera");
			main.tag = "MainCamera";
			main.clearFlags = CameraClearFlags.SolidColor;
			main.backgroundColor = Color.red;
			main.gameObject.AddComponent<MainCameraRenderTexture>();
			Camera composite = Add<Camera>("Composite Camera");
			composite.depth = 1f;
			composite.targetTexture = new RenderTexture(16, 9, 0);
			composite.gameObject.AddComponent<CompositeCameraRenderTexture>();
			Frames(2);
			Assert.Equal("HighResolution", main.targetTexture.name);
			RenderTexture.active = composite.targetTexture;
			Texture2D screen = new Texture2D(1, 1);
			screen.ReadPixels(new Rect(0f, 0f, 1f, 1f), 0, 0);
			Assert.Equal((Color32)Color.red, screen.GetPixels32()[0]);
		}

		[Fact]
		public void FX_12_MaterialSpecAppliedToItsGroupAndRemovedOnDestroy()
		{
			Material rock = new Material(Shader.Find("Standard")) { color = new Color(0.5f, 0.5f, 0.5f, 1f) };
			rock.SetFloat("_Glossiness", 0.4f);
			Material water = new Material(Shader.Find("Standard")) { color = new Color(0.5f, 0.5f, 0.5f, 1f) };
			MaterialModMaterialLookupInfo lookup = ScriptableObject.CreateInstance<MaterialModMaterialLookupInfo>();
			MaterialModProperty colour = ScriptableObject.CreateInstance<MaterialModProperty>();
			colour.Name = "_Color";
			colour.Type = MaterialPropertyType.ColourRGB;
			MaterialModProperty gloss = ScriptableObject.CreateInstance<MaterialModProperty>();
			gloss.Name = "_Glossiness";
			gloss.Type = MaterialPropertyType.Float;
			MaterialModSpecification dusk = ScriptableObject.CreateInstance<MaterialModSpecification>();
			dusk.MaterialLookupInfo = lookup;
			dusk.MaterialMods = new[] { new MaterialModSpecification.MaterialMod { AssetLabel = "Rock", PropertyMods = new[] {
				new MaterialModSpecification.PropertyMod { Property = colour, Scalar = 0.5f },
				new MaterialModSpecification.PropertyMod { Property = gloss, Scalar = 2f } } } };
			GameObject level = new GameObject("Material modifier");
			level.SetActive(false);
			MaterialPropertyModifier modifier = level.AddComponent<MaterialPropertyModifier>();
			modifier.MaterialLookupInfo = lookup;
			modifier.MaterialGroups = new[] {
				new MaterialPropertyModifier.MaterialGroup { Label = "Rock", Materials = new[] { rock } },
				new MaterialPropertyModifier.MaterialGroup { Label = "Water", Materials = new[] { water } } };
			level.SetActive(true);

			MaterialPropertyModifier.instance.ApplyModificationsToAllMaterials(dusk);
			Assert.Equal(0.25f, rock.color.r, 4);
			Assert.Equal(1f, rock.color.a);
			Assert.Equal(0.8f, rock.GetFloat("_Glossiness"), 4);
			Assert.Equal(0.5f, water.color.r);
			Object.Destroy(level);
			Frames(1);
			Assert.Equal(0.5f, rock.color.r, 4);
			Assert.Equal(0.4f, rock.GetFloat("_Glossiness"), 4);
		}

		[Fact]
		public void FX_13_QuillsDrawnAsBillboardsInOneMeshBeforeCulling()
		{
			Add<WorldInfo>("World info").IsScene2D = true;
			Add<PickupManager>("Pickup manager");
			GameObject rendererObject = new GameObject("Quillie renderer");
			rendererObject.SetActive(false);
			QuillieRenderer quillies = rendererObject.AddComponent<QuillieRenderer>();
			quillies.quillieShader2D = Shader.Find("Quillie2D");
			quillies.quillieShader3D = Shader.Find("Quillie3D");
			Texture2D[] frames = { new Texture2D(8, 8), new Texture2D(8, 8) };
			quillies.quillieSprite = new[] { Sprite.Create(frames[0], new Rect(0f, 0f, 8f, 8f), Vector2.zero), Sprite.Create(frames[1], new Rect(0f, 0f, 8f, 8f), Vector2.zero) };
			quillies.quillieOffset = new Vector3(0f, 0.5f, 0f);
			rendererObject.SetActive(true);
			Camera camera = Add<Camera>("Game camera");
			camera.gameObject.AddComponent<QuillieCameraUpdate>();
			QuillPickup[] quills = new QuillPickup[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject go = new GameObject("Quill");
				go.SetActive(false);
				quills[i] = go.AddComponent<QuillPickup>();
				quills[i].Dynamic = new GameObject("Dynamic");
				quills[i].Dynamic.transform.SetParent(go.transform, false);
				quills[i].Dynamic.AddComponent<Rigidbody>();
				quills[i].Static = new GameObject("Static");
				quills[i].Static.transform.SetParent(go.transform, false);
				go.transform.position = new Vector3(3f * i, 1f, 0f);
				go.SetActive(true);
			}
			Frames(1);
			Mesh mesh = (Mesh)typeof(QuillieRenderer).GetField("quillieMesh", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(quillies);
			Assert.Equal(QuillieRenderer.quillieMaxCount * 6, mesh.triangles.Length);

			Vector3[] vertices = mesh.vertices;
			List<Vector3> drawn = new List<Vector3> { vertices[0], vertices[4] };
			Assert.Contains(new Vector3(0f, 1.5f, 0f), drawn);
			Assert.Contains(new Vector3(3f, 1.5f, 0f), drawn);
			Assert.Equal(vertices[4], vertices[7]);
			Assert.Equal(new Vector3(-2000f, -2000f, -2000f), vertices[8]);

			quills[0].SetVisible(false);
			Frames(1);
			vertices = mesh.vertices;
			Assert.Equal(new Vector3(3f, 1.5f, 0f), vertices[0]);
			Assert.Equal(new Vector3(-2000f, -2000f, -2000f), vertices[4]);
		}

		// A particle system of the player's water effects, emitting from a flat disc, rotated by the shape to rise or
		// to spread sideways.
		static ParticleSystem WaterEffect(string name, Transform parent, Vector3 shapeRotation)
		{
			ParticleSystem particles = new GameObject(name).AddComponent<ParticleSystem>();
			particles.transform.SetParent(parent, false);
			ParticleSystem.ShapeModule shape = particles.shape;
			shape.angle = 0f;
			shape.radius = 0.3f;
			shape.rotation = shapeRotation;
			ParticleSystem.MainModule main = particles.main;
			main.startSpeed = 2f;
			ParticleSystem.EmissionModule emission = particles.emission;
			emission.rateOverTime = 20f;
			return particles;
		}

		[Fact]
		public void FX_08_BubblesDieAtTheWaterSurfaceAndSurfaceParticlesFollowIt()
		{
			PlayerLogic logic = TestPlayer.Spawn(Vector3.zero, true);
			BoxCollider water = Add<BoxCollider>("Water");
			water.gameObject.layer = Layers.LayerWater.ID;
			water.isTrigger = true;
			water.size = new Vector3(20f, 3f, 20f);
			water.transform.position = new Vector3(0f, -1f, 0f);
			GameObject effects = new GameObject("WaterEffects");
			effects.transform.SetParent(logic.transform, false);
			UnderwaterBubbles bubbles = effects.AddComponent<UnderwaterBubbles>();
			bubbles.UnderwaterBubblesEffect = WaterEffect("Bubbles", effects.transform, new Vector3(-90f, 0f, 0f));
			GameObject surface = new GameObject("SurfaceParticles");
			surface.transform.SetParent(effects.transform, false);
			surface.AddComponent<WaterSurfaceParticles>();
			ParticleSystem ripples = WaterEffect("Ripples", surface.transform, Vector3.zero);
			ParticleSystem splashes = WaterEffect("Splashes", surface.transform, new Vector3(0f, 90f, 0f));
			Seconds(2f);
			Assert.Equal(0.5f, logic.MyWaterStateMonitor.GetWaterSurfaceY(), 3);

			ParticleSystem.Particle[] particles = new ParticleSystem.Particle[bubbles.UnderwaterBubblesEffect.particleCount];
			Assert.True(bubbles.UnderwaterBubblesEffect.GetParticles(particles) > 0);
			Assert.All(particles, p => Assert.True(p.position.y <= 0.5f));
			ripples.Stop();
			splashes.Stop();
			Frames(1);
			foreach (ParticleSystem system in new[] { ripples, splashes })
			{
				particles = new ParticleSystem.Particle[system.particleCount];
				Assert.True(system.GetParticles(particles) > 10);
				Assert.All(particles, p => Assert.Equal(0.6f, p.position.y, 3));
			}
		}
	}
}
