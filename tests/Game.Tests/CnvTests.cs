using System.Collections.Generic;
using NodeCanvas.StateMachines;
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

		static void Press(Rewired.Player pad, int action)
		{
			pad.SetButtonState(action, true);
			Frames(2);
			pad.SetButtonState(action, false);
			Frames(1);
		}

		[Fact]
		public void CNV_02_QuestionPicksAcceptOrDeclineAfterItsSelectionDelay()
		{
			Add<SystemManager>("System");
			Rewired.Player pad = SystemManager.instance.GetInput(PlayerType.AnyInput);
			GameObject go = new GameObject("Question");
			go.SetActive(false);
			GameObject root = new GameObject("Question root");
			root.transform.SetParent(go.transform, false);
			QuestionController question = go.AddComponent<QuestionController>();
			question.root = root;
			question.canvas = go.AddComponent<Canvas>();
			question.selectionDelay = 0.5f;
			go.SetActive(true);
			Frames(1);
			Assert.False(question.IsQuestionVisible());
			List<ConversationManager.Conversation.DialogOption> picked = new List<ConversationManager.Conversation.DialogOption>();
			EventDispatcher<ConversationOptionPicked>.Subscribe(e => picked.Add(e.mOption));

			question.EnableDialog(true);
			Assert.True(question.IsQuestionVisible());
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Empty(picked);
			Seconds(0.5f);
			Press(pad, RewiredConsts.Action.MenuSubmit);
			Assert.Equal(new[] { ConversationManager.Conversation.DialogOption.Accept }, picked);
			Assert.False(question.IsQuestionVisible());

			question.EnableDialog(true);
			Seconds(0.6f);
			Press(pad, RewiredConsts.Action.MenuCancel);
			Assert.Equal(ConversationManager.Conversation.DialogOption.Decline, picked[1]);
			Assert.False(question.IsQuestionVisible());
		}
		[Fact]
		public void CNV_03_ConversationSceneWaitsForItsTransitionAndMarksMidConversation()
		{
			InteractionManager interactions = Add<InteractionManager>("InteractionManager");
			FSMOwner npc = Add<FSMOwner>("Npc");
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState begin = fsm.AddActionState("Begin");
			begin.AddAction(new SetConversationSceneActive { Active = true });
			ActionState talk = fsm.AddActionState("Talk");
			talk.AddAction(new SetConversationSceneActive { Active = false, WaitForTransitionToEnd = false });
			ActionState idle = fsm.AddActionState("Idle");
			idle.repeatStateActions = true;
			begin.AddTransition(talk);
			talk.AddTransition(idle);
			npc.behaviour = fsm;
			Frames(2);
			Assert.True(interactions.MidConversation);

			EventDispatcher<ConversationTransitionStartedEvent>.Dispatch(new ConversationTransitionStartedEvent());
			Frames(2);
			Assert.Equal("Begin", npc.currentRootStateName);

			EventDispatcher<ConversationTransitionEndedEvent>.Dispatch(new ConversationTransitionEndedEvent());
			Frames(2);
			Assert.Equal("Talk", npc.currentRootStateName);
			Assert.True(interactions.MidConversation);

			EventDispatcher<ConversationTransitionStartedEvent>.Dispatch(new ConversationTransitionStartedEvent());
			Frames(2);
			Assert.Equal("Idle", npc.currentRootStateName);
			Assert.False(interactions.MidConversation);
		}
	

		// Reads the triangles a graphic hands its canvas renderer, as a mesh effect on the object would.
		class MeshProbe : MonoBehaviour, UnityEngine.UI.IMeshModifier
		{
			public readonly List<UIVertex> Vertices = new List<UIVertex>();

			public void ModifyMesh(UnityEngine.UI.VertexHelper verts)
			{
				verts.GetUIVertexStream(Vertices);
			}
		}

		[Fact]
		public void CNV_05_SpeechBubbleMeshFitsItsRectWithATailToItsTarget()
		{
			Mesh mesh = new Mesh();
			Vector3[] vertices = new Vector3[8];
			BoneWeight[] weights = new BoneWeight[8];
			Matrix4x4[] bindposes = new Matrix4x4[8];
			for (int i = 0; i < 8; i++)
			{
				weights[i] = new BoneWeight { boneIndex0 = i, weight0 = 1f };
				bindposes[i] = Matrix4x4.identity;
			}
			mesh.vertices = vertices;
			mesh.uv = new Vector2[8];
			mesh.boneWeights = weights;
			mesh.bindposes = bindposes;
			mesh.triangles = new[] { 0, 1, 2, 2, 1, 3, 4, 5, 6, 6, 5, 7 };
			GameObject canvas = new GameObject("Canvas");
			canvas.AddComponent<Canvas>();
			GameObject bubbleObject = new GameObject("Bubble");
			bubbleObject.SetActive(false);
			bubbleObject.transform.SetParent(canvas.transform, false);
			RectTransform rect = bubbleObject.AddComponent<RectTransform>();
			rect.sizeDelta = new Vector2(400f, 200f);
			UISkinnedMesh bubble = bubbleObject.AddComponent<UISkinnedMesh>();
			bubble.m_mesh = mesh;
			bubble.m_boneTLIdx = 0;
			bubble.m_boneTRIdx = 1;
			bubble.m_boneBLIdx = 2;
			bubble.m_boneBRIdx = 3;
			bubble.m_boneTail = new[] { 4, 5, 6, 7 };
			bubble.m_boneTailIdx = new[] { 4, 5, 6, 7 };
			MeshProbe probe = bubbleObject.AddComponent<MeshProbe>();
			bubbleObject.SetActive(true);
			Frames(2);
			Assert.Equal(12, probe.Vertices.Count);
			Assert.Equal(new Vector3(-200f, 100f, 0f), probe.Vertices[0].position);
			Assert.Equal(new Vector3(200f, -100f, 0f), probe.Vertices[5].position);
			Assert.Equal(Vector3.zero, probe.Vertices[6].position);

			bubble.m_enableTail = true;
			bubble.m_tailTarget = new Vector3(250f, -300f, 0f);
			bubble.SetVerticesDirty();
			Frames(1);
			Assert.Equal(new Vector3(-50f, -100f, 0f), probe.Vertices[6].position);
			Assert.Equal(new Vector3(250f, -300f, 0f), probe.Vertices[11].position);
			bubble.m_tailTarget = new Vector3(0f, -300f, 0f);
			bubble.SetVerticesDirty();
			Frames(1);
			Assert.Equal(new Vector3(0f, -100f, 0f), probe.Vertices[6].position);
			bubble.m_enableTail = false;
			bubble.SetVerticesDirty();
			Frames(1);
			Assert.Equal(Vector3.zero, probe.Vertices[11].position);

			GameObject emptyObject = new GameObject("Empty bubble");
			emptyObject.SetActive(false);
			emptyObject.transform.SetParent(canvas.transform, false);
			emptyObject.AddComponent<RectTransform>();
			emptyObject.AddComponent<UISkinnedMesh>();
			emptyObject.SetActive(true);
			Frames(2);
		}
	

		// The speech bubble prefab: its text, choice anchors and the animator whose open and close clips report back.
		static GameObject BubblePrefab()
		{
			GameObject assets = new GameObject("Assets");
			assets.SetActive(false);
			GameObject bubble = new GameObject("Bubble");
			bubble.transform.SetParent(assets.transform, false);
			bubble.AddComponent<RectTransform>();
			bubble.AddComponent<PoolableGameObject>();
			AnimationClip open = new AnimationClip { name = "Open" };
			open.SetCurve("", typeof(Transform), "m_LocalScale.x", AnimationCurve.Linear(0f, 0f, 0.2f, 1f));
			open.AddEvent(new AnimationEvent { time = 0.2f, functionName = "SetOpen" });
			AnimationClip shown = new AnimationClip { name = "Shown" };
			shown.SetCurve("", typeof(Transform), "m_LocalScale.x", AnimationCurve.Linear(0f, 1f, 0.2f, 1f));
			shown.AddEvent(new AnimationEvent { time = 0.1f, functionName = "SetClosed" });
			RuntimeAnimatorController controller = new RuntimeAnimatorController();
			controller.AddState("Closed");
			controller.AddState("Opening", open);
			controller.AddState("Shown", shown, 0, "", 1f, true);
			controller.AddTransition("Closed", "Opening", "Open");
			controller.AddTransition("Opening", "Shown", null, 1f);
			bubble.AddComponent<Animator>().runtimeAnimatorController = controller;
			GameObject text = new GameObject("Text");
			text.transform.SetParent(bubble.transform, false);
			SpeechBubbleController speech = bubble.AddComponent<SpeechBubbleController>();
			speech.textMesh = text.AddComponent<TMPro.TextMeshProUGUI>();
			speech.textMesh.fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
			speech.choicePosLeft = new GameObject("ChoiceLeft").AddComponent<RectTransform>();
			speech.choicePosLeft.SetParent(bubble.transform, false);
			speech.choicePosRight = new GameObject("ChoiceRight").AddComponent<RectTransform>();
			speech.choicePosRight.SetParent(bubble.transform, false);
			return bubble;
		}

		[Fact]
		public void CNV_01_RandomConversationTaskShowsLocalisedLinesInBubblesByPriority()
		{
			UiTests.English("Hello there!", "Bye now!", "Psst");
			Add<GameObjectPooler>("GameObjectPooler");
			GameObject managerObject = new GameObject("ConversationManager");
			managerObject.SetActive(false);
			Canvas canvas = managerObject.AddComponent<Canvas>();
			managerObject.AddComponent<UICanvasSortOrderOverride>();
			ConversationManager conversations = managerObject.AddComponent<ConversationManager>();
			conversations.reactionSprites = ScriptableObject.CreateInstance<SpriteList>();
			conversations.reactionSprites.data = new Sprite[0];
			conversations.actorSetup = ScriptableObject.CreateInstance<ActorSetup>();
			conversations.actorSetup.data = new ActorSetup.Info[0];
			conversations.emotionSetup = ScriptableObject.CreateInstance<EmotionSetup>();
			conversations.emotionSetup.data = new EmotionSetup.Info[0];
			conversations.speechBubbleSetup = ScriptableObject.CreateInstance<BubbleSetup>();
			conversations.speechBubbleSetup.data = new[] { new BubbleSetup.Info { center = BubblePrefab() } };
			conversations.process3D.autoProgressTime = 0.5f;
			managerObject.SetActive(true);
			TextData lines = UiTests.Lines(0, 1);
			ActorControllerManager crowd = Add<ActorControllerManager>("Crowd");
			Frames(2);
			Assert.False(canvas.enabled);

			ConversationManager.Conversation mumble = conversations.StartConversation(UiTests.Lines(2), crowd, ConversationManager.Conversation.Progression.Never, ConversationManager.Conversation.Priority.Background, false);
			Seconds(0.3f);
			Assert.True(conversations.IsConversationBlocked(ConversationManager.Conversation.Priority.Background));
			Assert.False(conversations.IsMidConversation());
			GameObject npcObject = new GameObject("Npc");
			npcObject.SetActive(false);
			FSMOwner npc = npcObject.AddComponent<FSMOwner>();
			npcObject.AddComponent<ActorControllerManager>();
			FSM fsm = ScriptableObject.CreateInstance<FSM>();
			ActionState talk = fsm.AddActionState("Talk");
			talk.AddAction(new ShowRandomConversation { Data = new List<TextData> { lines }, ProgressLinesAutomatically = true, priority = ConversationManager.Conversation.Priority.Conversation });
			ActionState done = fsm.AddActionState("Done");
			done.repeatStateActions = true;
			talk.AddTransition(done);
			npc.behaviour = fsm;
			npcObject.SetActive(true);
			Seconds(0.5f);
			Assert.True(mumble.cancelled);
			Assert.True(conversations.IsMidConversation());
			Assert.True(canvas.enabled);
			SpeechBubbleController[] bubbles = managerObject.GetComponentsInChildren<SpeechBubbleController>();
			Assert.Single(bubbles);
			Assert.Equal("Hello there!", bubbles[0].textMesh.text);
			Assert.Equal("Talk", npc.currentRootStateName);
			Seconds(1.5f);
			Assert.Equal(new[] { "Hello there!", "Bye now!" }, System.Array.ConvertAll(managerObject.GetComponentsInChildren<SpeechBubbleController>(), b => b.textMesh.text));
			Seconds(2f);
			Assert.Equal("Done", npc.currentRootStateName);
			Assert.Empty(managerObject.GetComponentsInChildren<SpeechBubbleController>());
			Assert.False(conversations.IsMidConversation());
			Assert.False(canvas.enabled);

			GameObject guideObject = new GameObject("Guide");
			guideObject.SetActive(false);
			FSMOwner guide = guideObject.AddComponent<FSMOwner>();
			guideObject.AddComponent<ActorControllerManager>();
			FSM guideFsm = ScriptableObject.CreateInstance<FSM>();
			guideFsm.AddActionState("Talk").AddAction(new ShowConversation { Data = lines, ProgressLinesAutomatically = true, UseRectTransform = "Missing", priority = ConversationManager.Conversation.Priority.Conversation });
			guide.behaviour = guideFsm;
			guideObject.SetActive(true);
			Seconds(0.5f);
			Assert.Equal("Hello there!", managerObject.GetComponentInChildren<SpeechBubbleController>().textMesh.text);
		}

		[Fact]
		public void CNV_01_ChoiceRemovalLeavesAPlainChildOfItsNextChoiceAnchor()
		{
			GameObject choiceObject = new GameObject("Choice");
			choiceObject.SetActive(false);
			choiceObject.AddComponent<PoolableGameObject>();
			ChoiceItemController choice = choiceObject.AddComponent<ChoiceItemController>();
			choice.textMesh = choiceObject.AddComponent<TMPro.TextMeshProUGUI>();
			choice.textMesh.fontMaterial = new Material(Shader.Find("TextMeshPro/Distance Field"));
			choice.nextChoicePos = new GameObject("Next choice").AddComponent<RectTransform>();
			choice.nextChoicePos.SetParent(choiceObject.transform, false);
			new GameObject("Arrow").transform.SetParent(choice.nextChoicePos, false);
			choiceObject.SetActive(true);
			choice.Remove();
			Assert.Equal(1, choice.nextChoicePos.childCount);
			Assert.False(choiceObject.activeSelf);
		}
	}
}
